/*
 * Asynchronous event-handler shape whose handler returns a task carrying a boolean result.
 */
using System.Threading.Tasks;

namespace Norrelix.Mvvm.ViewModel.Helpers
{
	public delegate Task<bool> AsyncEventHandlerRetBool<TEventArgs>( object sender, TEventArgs e );
}
