/*
 * Keeps a set of binding endpoints and sends each endpoint's change notification to one
 * overridable handler. Subclasses override that handler to react when any watched property
 * changes.
 */
namespace Norrelix.Mvvm.ViewModel
{
    public class Behaviour
    {
        private BindingEndpoint[] _bindingEndpoints;
        public BindingEndpoint[] BindingEndpoints
        {
            get { return _bindingEndpoints; }
            set
            {
                // Unhooks the previous endpoints before storing the new array, so replaced
                // endpoints stop calling this behaviour. Assigning null just detaches everything.
                if (_bindingEndpoints != null)
                {
                    foreach (var bindingEndpoint in _bindingEndpoints)
                    {
                        bindingEndpoint.PropertyChanged -= BindingEndpointOnPropertyChanged;
                    }
                }

                _bindingEndpoints = value;
                if (value != null)
                {
                    foreach (var bindingEndpoint in value)
                    {
                        bindingEndpoint.PropertyChanged += BindingEndpointOnPropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing here. It receives the endpoint that fired.
        /// </summary>
        protected virtual void BindingEndpointOnPropertyChanged(BindingEndpoint bindingEndpoint)
        {

        }
    }
}
