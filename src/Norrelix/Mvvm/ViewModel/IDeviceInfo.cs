namespace Norrelix.Mvvm.ViewModel
{
    /// <summary>
    /// Implemented by the platform app and registered in Ioc.
    /// </summary>
    public interface IDeviceInfo
    {
        string DeviceId { get; }
    }
}
