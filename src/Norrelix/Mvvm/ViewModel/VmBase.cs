using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ViewModel.Annotations;

namespace Norrelix.Mvvm.ViewModel
{
    /// <summary>
    /// Base of all view models. Subclasses take their data as one constructor argument; the
    /// navigator sets CurrentPage and hands itself in through SetNavigator.
    /// </summary>
    public class VmBase : IInjectable, INotifyPropertyChanged
    {
        public Ioc Ioc { get; set; }

        public virtual void Init()
        {
        }

        public string CurrentPage { get; set; }

        protected Navigator Navigator { get; private set; }

        public void SetNavigator(Navigator navigator)
        {
            Navigator = navigator;
        }

        public event EventHandler<NavigateEventArgs> NavigateTo;

        /// <summary>
        /// Asks the navigator to move from CurrentPage to nextPage with the given data.
        /// </summary>
        protected void OnNavigateTo(string nextPage, object data = null)
        {
            NavigateTo?.Invoke(this, new NavigateEventArgs(CurrentPage, nextPage, data));
        }

        /// <summary>
        /// Awaited by the navigator when it reuses this view model for a page.
        /// </summary>
        public virtual Task ReInitialize(string lastPage, object data)
        {
            return Task.FromResult<object>(null);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
