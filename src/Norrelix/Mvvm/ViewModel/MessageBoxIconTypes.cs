/*
 * Enumerates three message box icon kinds: Info, Warning and Error.
 */
namespace Norrelix.Mvvm.ViewModel
{
    public enum MessageBoxIconTypes
    {
        Info,
        Warning,
        Error
    }
}
