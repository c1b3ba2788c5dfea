namespace Exchange
{
    /// <summary>
    /// The app's settings, registered in Ioc before InitializeNorrelixMvvm.Initialize runs.
    /// </summary>
    public interface ISettings
    {
        string MobileServiceClientEndPoint { get; }
        string MobileServiceSecretToken { get; }
    }
}
