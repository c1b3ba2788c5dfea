namespace Norrelix.Mvvm.ViewModel
{
    /// <summary>
    /// Ok is answered through OkAction, YesNo through YesNoAction.
    /// </summary>
    public enum MessageBoxTypes
    {
        Ok,
        YesNo
    }
}
