/*
 * Provides a property-change base for models. Subclass setters write through SetProperty, which
 * stores the new value and, when the write counts as a change, raises the standard
 * INotifyPropertyChanged event through RaisePropertyChanged. A separate event-args class carries a
 * property name and an optional parameter.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.Flux.SAF
{
    public class PropertyChangedEventArgs : EventArgs
    {
        public PropertyChangedEventArgs(string propertyName, object obj = null)
        {
            PropertyName = propertyName;
            Parameter = obj;
        }

        public virtual string PropertyName
        {
            get;
        }

        public virtual object Parameter
        {
            get;
        }
    }

    public class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public int Type { get; set; } = 0;

        /// <summary>
        /// A null value counts as a change only if field was non-null. Equality is checked only for
        /// primitive types: SetProperty(ref count, 5) with count already 5 returns false, but an
        /// equal string or object is still stored and raised, and the call returns true.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            SAFLogger.Log("SetProperty, field = "+field?.ToString()+", value = "+value?.ToString()+",propertyName = "+propertyName);

            if (value == null)
            {
                if (field == null)
                {
                    SAFLogger.Log("field and value both null");
                    return false;
                }
                else
                {
                    SAFLogger.Log("value is null but field is not null");
                    field = value;
                    if (propertyName != null)
                    {
                        RaisePropertyChanged(propertyName, value);
                    }
                    return true;
                }

            }

            Type type = value.GetType();
            if (type.GetTypeInfo().IsPrimitive && Equals(field, value))
            {
                SAFLogger.Log("isPrim= true, and field = value");
                return false;
            }

            field = value;
            if (propertyName != null)
            {
                RaisePropertyChanged(propertyName);
            }
            return true;
        }

        public void RaisePropertyChanged(string propertyName, object parameter = null)
        {
            SAFLogger.Log("RaisePropertyChanged, propertyName = "+propertyName);
            if (PropertyChanged != null)
            {
                // Fully qualified because this namespace declares its own
                // PropertyChangedEventArgs, which the framework event delegate does not accept.
                PropertyChanged.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
