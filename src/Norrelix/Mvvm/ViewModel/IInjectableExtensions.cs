/*
 * Gives any IInjectable the Navigator registered in its Ioc, or null when none is registered.
 */
namespace Norrelix.Mvvm.ViewModel
{
	public static class IInjectableExtensions
    {
        public static Navigator GetNavigationService(this IInjectable injectable)
        {
            return injectable.Ioc.GetInstance<Navigator>();
        }
    }
}
