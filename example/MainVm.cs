/*
 * Empty view model for the Main and Menu pages; its constructor ignores the data.
 */
using Norrelix.Mvvm.ViewModel;

namespace Example
{
    public class MainVm : VmBase
    {
        public MainVm(object data)
        {
        }
    }
}
