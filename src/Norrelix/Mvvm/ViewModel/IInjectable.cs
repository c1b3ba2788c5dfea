namespace Norrelix.Mvvm.ViewModel
{
    /// <summary>
    /// Objects built through Ioc get the container assigned and then Init called.
    /// </summary>
    public interface IInjectable
    {
        Ioc Ioc { get; set; }

        void Init();
    }
}
