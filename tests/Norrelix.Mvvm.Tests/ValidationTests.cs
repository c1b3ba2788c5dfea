/*
 * Checks that CommandEnabler turns commands on and off as email validations on a view model pass
 * or fail. One test covers a single command with one validation, and the other covers a command
 * array gated by two validations.
 */
using Norrelix.Mvvm.ViewModel;
using Norrelix.Mvvm.ViewModel.Helpers;
using Xunit;

namespace Norrelix.Mvvm.Tests
{
    public class ValidationTests
    {
        /// <summary>
        /// Setters raise a change notification on every assignment, without comparing the old and
        /// new values.
        /// </summary>
        public class SignUpVm : VmBase
        {
            private string _email;
            private string _backupEmail;

            public string Email
            {
                get { return _email; }
                set { _email = value; OnPropertyChanged(); }
            }

            public string BackupEmail
            {
                get { return _backupEmail; }
                set { _backupEmail = value; OnPropertyChanged(); }
            }
        }

        /// <summary>
        /// Builds a validation whose predicate reads Email when property is "Email" and BackupEmail
        /// for any other name, and watches that property through a BindingEndpoint.
        /// </summary>
        private static Validation<SignUpVm> EmailValidation(SignUpVm vm, string property)
        {
            return new Validation<SignUpVm>(vm,
                v => RegexUtilities.IsValidEMail(property == "Email" ? v.Email : v.BackupEmail),
                new[] { new BindingEndpoint(vm, property) });
        }

        [Fact]
        public void InvalidAddressDisablesCommandAndValidOneEnablesIt()
        {
            var vm = new SignUpVm();
            var command = new VmCommand(p => { });
            new CommandEnabler(new IExposeValid[] { EmailValidation(vm, "Email") }, command);
            var changes = 0;
            command.CanExecuteChanged += (s, e) => changes++;

            vm.Email = "not an address";
            Assert.False(command.CanExecute(null));
            // The handler is expected to have run exactly once by now, and once more after the
            // valid address below.
            Assert.Equal(1, changes);

            vm.Email = "ann@example.com";
            Assert.True(command.CanExecute(null));
            Assert.Equal(2, changes);
        }

        [Fact]
        public void CommandIsEnabledOnlyWhenAllValidationsAreValid()
        {
            var vm = new SignUpVm();
            var command = new VmCommand(p => { });
            new CommandEnabler(new IExposeValid[] { EmailValidation(vm, "Email"), EmailValidation(vm, "BackupEmail") },
                new[] { command });

            vm.Email = "ann@example.com";
            // Only Email is valid so far and BackupEmail is still unset, so the command stays
            // disabled until both pass.
            Assert.False(command.IsEnabled);

            vm.BackupEmail = "ann@example.org";
            Assert.True(command.IsEnabled);

            vm.Email = "ann@";
            Assert.False(command.IsEnabled);
        }
    }
}
