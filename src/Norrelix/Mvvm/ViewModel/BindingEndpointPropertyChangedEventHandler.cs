/*
 * Delegate type for callbacks that receive the binding endpoint whose property changed.
 */
namespace Norrelix.Mvvm.ViewModel
{
	public delegate void BindingEndpointPropertyChangedEventHandler(BindingEndpoint bindingEndpoint);
}
