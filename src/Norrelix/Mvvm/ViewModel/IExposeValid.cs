/*
 * Contract for objects exposing a settable validity flag together with property-change
 * notification.
 */
using System.ComponentModel;

namespace Norrelix.Mvvm.ViewModel
{
    public interface IExposeValid : INotifyPropertyChanged
    {
        bool IsValid
        {
            get; set;
        }
    }
}
