/*
 * Keeps a named property on one INotifyPropertyChanged object in step with a named property on
 * another, finding both properties by reflection. Setting Source or Target swaps event
 * subscriptions according to BindingMode, and setting either object or property name re-resolves
 * the matching PropertyInfo. Any PropertyChanged event from the source copies source to target; in
 * TwoWay mode any event from the target also copies back. SetValue does the copying: it uses the
 * converter if there is one, copies directly when the types match, and otherwise parses the
 * value's string form into a few primitive types. Dispose removes both handlers.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using Norrelix.Mvvm.ViewModel;
using ViewModel.Annotations;

namespace ViewModel
{
    public class NorrelixBinding
    {
        /// <summary>
        /// Backing fields for the Source, SourcePropertyName, Target and TargetPropertyName
        /// properties, whose setters also manage event subscriptions and property lookups.
        /// </summary>
        private System.ComponentModel.INotifyPropertyChanged _source;
        private string _sourcePropertyName;
        private System.ComponentModel.INotifyPropertyChanged _target;
        private string _targetPropertyName;

        public NorrelixBinding([NotNull] System.ComponentModel.INotifyPropertyChanged source,
            [NotNull] string sourcePropertyName, [NotNull] System.ComponentModel.INotifyPropertyChanged target,
            [NotNull] string targetPropertyName, NorrelixBindingMode bindingMode = NorrelixBindingMode.TwoWay, INorrelixValueConverter converter = null)
        {
            // The mode must be set first, because the Source and Target setters read it to decide
            // whether to subscribe.
            BindingMode = bindingMode;
            // Source is set before its property name, so its PropertyInfo is resolved by the
            // SourcePropertyName setter a line later; the same holds for Target.
            Source = source;
            SourcePropertyName = sourcePropertyName;
            Target = target;
            TargetPropertyName = targetPropertyName;
            Converter = converter;
            // Converter is already assigned here, so this first copy uses it.
            CopySourceToTarget();
        }

        /// <summary>
        /// This is read on every copy, so a replacement takes effect on the next copy.
        /// </summary>
        public INorrelixValueConverter Converter { get; set; }


        /// <summary>
        /// Only the Source and Target setters read this, so changing it later does not change
        /// existing subscriptions until an object is assigned again.
        /// </summary>
        public NorrelixBindingMode BindingMode { get; set; }


        public System.ComponentModel.INotifyPropertyChanged Source
        {
            get { return _source; }
            set
            {

                // The handler is removed from the old object before replacing it, so a discarded
                // source no longer drives this binding.
                if (_source != null)
                    Source.PropertyChanged -= Source_PropertyChanged;

                _source = value;

                // Only SourceToTarget and TwoWay listen to the source; in other modes the target
                // is updated only by Trigger or an explicit copy.
                if (BindingMode == NorrelixBindingMode.SourceToTarget || BindingMode == NorrelixBindingMode.TwoWay)
                    _source.PropertyChanged += Source_PropertyChanged;

                if (!string.IsNullOrEmpty(SourcePropertyName) && Source != null)
                    SourcePropertyInfo = Source.GetType().GetRuntimeProperty(SourcePropertyName);
            }

        }


        /// <summary>
        /// This is refreshed whenever Source or SourcePropertyName is set; GetRuntimeProperty
        /// yields null when no property of that name is found.
        /// </summary>
        public System.Reflection.PropertyInfo SourcePropertyInfo { get; set; }

        public System.ComponentModel.INotifyPropertyChanged Target
        {
            get { return _target; }
            set
            {
                if (_target != null)
                    Target.PropertyChanged -= Target_PropertyChanged;

                _target = value;

                // Only TwoWay listens to the target.
                if (BindingMode == NorrelixBindingMode.TwoWay)
                    _target.PropertyChanged += Target_PropertyChanged;

                if (!string.IsNullOrEmpty(TargetPropertyName) && Target != null)
                    TargetPropertyInfo = Target.GetType().GetRuntimeProperty(TargetPropertyName);

            }
        }

        public string TargetPropertyName
        {
            get { return _targetPropertyName; }
            set
            {
                _targetPropertyName = value;
                if (!string.IsNullOrEmpty(TargetPropertyName) && Target != null)
                    TargetPropertyInfo = Target.GetType().GetRuntimeProperty(TargetPropertyName);
            }
        }


        public System.Reflection.PropertyInfo TargetPropertyInfo { get; set; }


        public string SourcePropertyName
        {
            get { return _sourcePropertyName; }
            set
            {
                _sourcePropertyName = value;
                if (!string.IsNullOrEmpty(SourcePropertyName) && Source != null)
                    SourcePropertyInfo = Source.GetType().GetRuntimeProperty(SourcePropertyName);
            }
        }


        /// <summary>
        /// The event's property name is ignored, so a change to any property of the target copies
        /// the bound value back.
        /// </summary>
        private void Target_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CopyTargetToSource();
        }

        /// <summary>
        /// Like the target handler, this reacts to every property change on the source, not just
        /// the bound one.
        /// </summary>
        private void Source_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CopySourceToTarget();
        }

        /// <summary>
        /// This gives a manual refresh, which is useful when the mode does not subscribe to the
        /// source.
        /// </summary>
        public void Trigger()
        {
            CopySourceToTarget();
        }

        public void CopySourceToTarget()
        {
            if (Converter != null)
                SetValue(Source, SourcePropertyInfo, Target, TargetPropertyInfo, Converter.Convert);
            else
                SetValue(Source, SourcePropertyInfo, Target, TargetPropertyInfo, null);
        }

        /// <summary>
        /// This copies in the reverse direction and uses ConvertBack rather than Convert.
        /// </summary>
        public void CopyTargetToSource()
        {
            if (Converter != null)
                SetValue(Target, TargetPropertyInfo, Source, SourcePropertyInfo, Converter.ConvertBack);
            else
                SetValue(Target, TargetPropertyInfo, Source, SourcePropertyInfo, null);

        }

        /// <summary>
        /// The guard checks this binding's own property names, not the PropertyInfo arguments, and
        /// does nothing if either object or name is missing. In TwoWay mode a round trip stops only
        /// when a write is skipped here or an object's setter raises no event.
        /// </summary>
        public void SetValue(System.ComponentModel.INotifyPropertyChanged source,
            System.Reflection.PropertyInfo sourceProperty, System.ComponentModel.INotifyPropertyChanged target,
            System.Reflection.PropertyInfo targetProperty, ConvDelegate converter)
        {
            if (source != null && !string.IsNullOrEmpty(SourcePropertyName) && target != null &&
                !string.IsNullOrEmpty(TargetPropertyName))
            {
                var castsuccesfull = true;
                var sourceValue = sourceProperty.GetValue(source);

                var valueUnchanged = false;
                object valueToUpdate = null;
                var workingType = targetProperty.PropertyType;


                // Whatever the converter returns is written as it is, without a type check; a
                // wrong type surfaces as the exception caught below.
                if (converter != null)
                {
                    valueToUpdate = converter(sourceValue, workingType, CultureInfo.CurrentCulture);
                }
                else if (targetProperty.PropertyType != sourceProperty.PropertyType)
                {
                    // When the source value is null, valueToUpdate stays null and castsuccesfull
                    // stays true, so null is written to the target.
                    if (sourceValue != null)
                    {
                        // For example, a double? target becomes double here, and "2.5" is parsed
                        // to 2.5, which can be assigned to the nullable property.
                        if (workingType.GetTypeInfo().IsGenericType && workingType.GetGenericTypeDefinition() == typeof(Nullable<>))
                        {
                            // Nullable type.
                            workingType = workingType.GenericTypeArguments[0];
                        }

                        if (workingType == typeof(int))
                        {
                            int result;
                            // The text is parsed with the current culture; "42" gives 42, while
                            // "4.2" fails and leaves the target untouched.
                            if (int.TryParse(sourceValue.ToString(), out result))
                                valueToUpdate = result;
                            else
                                castsuccesfull = false;
                        }
                        else if (workingType == typeof(float))
                        {
                            float result;
                            if (float.TryParse(sourceValue.ToString(), out result))
                                valueToUpdate = result;
                            else
                                castsuccesfull = false;
                        }
                        else if (workingType == typeof(double))
                        {
                            double result;
                            if (double.TryParse(sourceValue.ToString(), out result))
                                valueToUpdate = result;
                            else
                                castsuccesfull = false;
                        }
                        else if (workingType == typeof(bool))
                        {
                            bool result;
                            if (bool.TryParse(sourceValue.ToString(), out result))
                                valueToUpdate = result;
                            else
                                castsuccesfull = false;
                        }
                        else if (workingType == typeof(DateTime))
                        {
                            DateTime result;
                            if (DateTime.TryParse(sourceValue.ToString(), out result))
                                valueToUpdate = result;
                            else
                                castsuccesfull = false;
                        }
                        else if (workingType == typeof(string))
                        {

                            if (sourceValue != null)
                                valueToUpdate = sourceValue.ToString();
                            else
                                castsuccesfull = false;
                        }
                        else
                        {
                            // Any other target type, such as decimal, long or an enum, counts as a
                            // failed cast and the target is left unchanged.
                            castsuccesfull = false;
                        }
                    }
                }
                else
                {
                    // With matching types the value is passed on directly, so reference-type
                    // values end up shared by both objects.
                    valueToUpdate = sourceValue;

                }


                var curentvalue = targetProperty.GetValue(target);
                // This compares object references, so the write is skipped only when both values
                // are null or are the same object; two boxed equal numbers are separate objects,
                // so they are still written.
                if (curentvalue == valueToUpdate)
                {
                    valueUnchanged = true;
                }

                if ((castsuccesfull) && (!valueUnchanged))
                {
                    // A failed set, for example a read-only property or a converter result of the
                    // wrong type, is logged and not rethrown.
                    try
                    {
                        targetProperty.SetValue(target, valueToUpdate);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(
                            $"NorrelixBinding - SetValue - Could not set value {valueToUpdate} to {targetProperty.PropertyType}! Exception: {ex.ToStringRecursive()}");
                    }

                }
                else if (!castsuccesfull)
                    Debug.WriteLine(
                        $"NorrelixBinding - SetValue - Could not cast {sourceValue} to {targetProperty.PropertyType}! Value has not been Changed");

            }
        }

        /// <summary>
        /// Removing a handler that was never added has no effect, so this works whatever the mode
        /// was.
        /// </summary>
        public void Dispose()
        {
            if (Target != null) Target.PropertyChanged -= Target_PropertyChanged;
            if (Source != null) Source.PropertyChanged -= Source_PropertyChanged;
        }
    }
}
