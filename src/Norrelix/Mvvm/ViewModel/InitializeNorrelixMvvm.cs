/*
 * Registers default services at startup. It maps ApiMobileModel to itself unless a mapping exists.
 * It registers a MobileServiceClient built from the settings endpoint and token, unless one is
 * already registered or the endpoint is empty.
 */
using Norrelix.Mvvm.ViewModel.Model;
using Exchange;
using Microsoft.WindowsAzure.MobileServices;

namespace Norrelix.Mvvm.ViewModel
{
	public class InitializeNorrelixMvvm
    {
        public static void Initialize(Ioc ioc)
        {
            ISettings settings = ioc.GetInstance<ISettings>();
            // CreateNewInstance returns null only when no type mapping exists, so this call acts
            // as a probe.
            ApiMobileModel mobileModel = Ioc.CreateNewInstance<ApiMobileModel>();
            if (mobileModel == null) Ioc.RegisterType(typeof(ApiMobileModel), typeof(ApiMobileModel));

            MobileServiceClient serviceClient = ioc.GetInstance<MobileServiceClient>();
            // Settings are read only when no client is registered, because && short-circuits.
            if (serviceClient == null && !string.IsNullOrEmpty(settings.MobileServiceClientEndPoint))
                ioc.RegisterInstance(typeof(MobileServiceClient),
                    new MobileServiceClient(settings.MobileServiceClientEndPoint, settings.MobileServiceSecretToken));
        }
    }
}
