/*
 * View model for the Start page. SignUpCommand navigates to Main, passing the entered Email. A
 * validation that watches the Email property is handed, together with that command, to a
 * CommandEnabler.
 */
using Norrelix.Mvvm.ViewModel;
using Norrelix.Mvvm.ViewModel.Helpers;

namespace Example
{
    public class StartVm : VmBase
    {
        private string _email;

        public StartVm(object data)
        {
            SignUpCommand = new VmCommand(p => OnNavigateTo("Main", Email));
            var emailValidation = new Validation<StartVm>(this, vm => RegexUtilities.IsValidEMail(vm.Email),
                new[] { new BindingEndpoint(this, nameof(Email)) });
            new CommandEnabler(new IExposeValid[] { emailValidation }, SignUpCommand);
        }

        public VmCommand SignUpCommand { get; }

        public string Email
        {
            get { return _email; }
            set { _email = value; OnPropertyChanged(); }
        }
    }
}
