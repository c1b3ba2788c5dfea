/*
 * Watches one named property on an INotifyPropertyChanged object and raises its own event, passing
 * itself, only when that property changes.
 */
using System;
using System.ComponentModel;

namespace Norrelix.Mvvm.ViewModel
{
	public class BindingEndpoint : IDisposable
	{
		public BindingEndpoint(INotifyPropertyChanged obj, string propertyName)
		{
			Object = obj;
			PropertyName = propertyName;

			Object.PropertyChanged += Object_PropertyChanged;
		}

		private void Object_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Uses an exact, case-sensitive string comparison, so changes to other properties are
			// ignored.
			if (e.PropertyName == PropertyName)
			{
				PropertyChanged?.Invoke(this);
			}
		}

		public event BindingEndpointPropertyChangedEventHandler PropertyChanged;

		public INotifyPropertyChanged Object { get; set; }
		public string PropertyName { get; set; }

		public void Dispose()
		{
			Object.PropertyChanged -= Object_PropertyChanged;
		}
	}
}
