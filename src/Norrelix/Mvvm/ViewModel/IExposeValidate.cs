/*
 * Contract for objects that can run their validation on demand and report success.
 */
using System.ComponentModel;

namespace Norrelix.Mvvm.ViewModel
{
    public interface IExposeValidate : INotifyPropertyChanged
    {
        bool Validate();
    }
}
