/*
 * Pairs a target object with a predicate so its validity can be recomputed on demand, or again
 * whenever a watched binding endpoint reports a change. Validate runs the predicate on the stored
 * object and writes the outcome to IsValid. IsValid raises PropertyChanged on every set, even when
 * the value is unchanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ViewModel.Annotations;

namespace Norrelix.Mvvm.ViewModel
{
	public class Validation<T> : Behaviour, IExposeValid, INotifyPropertyChanged, IExposeValidate
	{
		protected T Obj
		{
			get; set;
		}

		protected Func<T, bool> ValidationFunction
		{
			get; set;
		}

		public Validation(T obj, Func<T, bool> validationFunction, BindingEndpoint[] updateOnPropertyChange = null, EventHandler commandExecuteChanged = null)
		{
			Obj = obj;
			ValidationFunction = validationFunction;
			// The endpoints given here are the ones whose changes trigger revalidation through the
			// overridden handler below.
			BindingEndpoints = updateOnPropertyChange;
		}

		private bool _isValid;
		public bool IsValid
		{
			get { return _isValid; }
			set
			{
				_isValid = value;
				OnPropertyChanged();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public bool Validate()
		{
			IsValid = ValidationFunction.Invoke( Obj );
			return IsValid;
		}

		protected override void BindingEndpointOnPropertyChanged(BindingEndpoint bindingEndpoint)
		{
			base.BindingEndpointOnPropertyChanged( bindingEndpoint );
			// Revalidation runs only after the base class has handled the endpoint change.
			Validate();
		}

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged( [CallerMemberName] string propertyName = null )
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
		}
	}
}
