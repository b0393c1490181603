// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): an object whose bindable properties keep their values, call their
// change callbacks and follow the bindings set on them from the binding context.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Tizen.NUI.Binding
{
    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object),
            typeof(BindableObject), null, BindingMode.OneWay, null, (bindable, oldValue, newValue) => bindable.BindingContextSet());

        private readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        private readonly Dictionary<BindableProperty, AppliedBinding> bindings = new Dictionary<BindableProperty, AppliedBinding>();
        private bool bindingContextSetExplicitly;
        private BindableProperty updatingFromBinding;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>True for an object that markup made (the loader and compiled markup set it).</summary>
        public bool IsCreateByXaml { get; set; }

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set
            {
                bindingContextSetExplicitly = true;
                SetValue(BindingContextProperty, value);
            }
        }

        public object GetValue(BindableProperty property)
        {
            if (values.TryGetValue(property, out object value)) return value;
            if (property.DefaultValueCreator != null)
            {
                value = property.DefaultValueCreator(this);
                values[property] = value;
                return value;
            }
            return property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            // A null property fails here with NullReferenceException, whereas the toolkit's
            // SetValue throws ArgumentNullException.
            if (property.ValidateValue != null && !property.ValidateValue(this, value))
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            if (property.CoerceValue != null) value = property.CoerceValue(this, value);
            object oldValue = GetValue(property);
            bool changed = !Equals(oldValue, value);
            if (changed) property.PropertyChanging?.Invoke(this, oldValue, value);
            values[property] = value;
            if (!changed) return;
            property.PropertyChanged?.Invoke(this, oldValue, value);
            OnPropertyChanged(property.PropertyName);
            if (updatingFromBinding != property && bindings.TryGetValue(property, out AppliedBinding applied)) applied.WriteBack(value);
        }

        /// <summary>
        /// A null binding survives the cast and fails later in Attach with NullReferenceException,
        /// whereas the toolkit's SetBinding throws ArgumentNullException for it.
        /// </summary>
        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (bindings.TryGetValue(targetProperty, out AppliedBinding old)) old.Detach();
            var applied = new AppliedBinding(this, targetProperty, (Binding)binding);
            bindings[targetProperty] = applied;
            applied.Attach(BindingContext);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnBindingContextChanged() { }

        /// <summary>A context handed down from a parent: taken unless this object's own context was set.</summary>
        internal void SetInheritedBindingContext(object context)
        {
            if (bindingContextSetExplicitly) return;
            SetValue(BindingContextProperty, context);
        }

        /// <summary>Called when the context changes: the bindings read from the new context.</summary>
        private protected virtual void BindingContextSet()
        {
            object context = BindingContext;
            foreach (var pair in bindings)
            {
                if (pair.Key != BindingContextProperty) pair.Value.Attach(context);
            }
            OnBindingContextChanged();
        }

        private sealed class AppliedBinding
        {
            private readonly BindableObject target;
            private readonly BindableProperty property;
            private readonly Binding binding;
            private INotifyPropertyChanged observed;
            private object owner;
            private string name;

            public AppliedBinding(BindableObject target, BindableProperty property, Binding binding)
            {
                this.target = target;
                this.property = property;
                this.binding = binding;
            }

            private BindingMode Mode => binding.Mode == BindingMode.Default ? property.DefaultBindingMode : binding.Mode;

            public void Attach(object context)
            {
                Detach();
                owner = context;
                name = null;
                string path = binding.Path;
                if (!string.IsNullOrEmpty(path) && path != ".")
                {
                    string[] names = path.Split('.');
                    for (int i = 0; i < names.Length - 1 && owner != null; i++) owner = Read(owner, names[i]);
                    name = names[names.Length - 1];
                }
                if (owner == null) return;
                if (Mode != BindingMode.OneTime && owner is INotifyPropertyChanged notifying && name != null)
                {
                    observed = notifying;
                    observed.PropertyChanged += SourceChanged;
                }
                if (Mode != BindingMode.OneWayToSource) Update();
                else WriteBack(target.GetValue(property));
            }

            public void Detach()
            {
                if (observed != null) observed.PropertyChanged -= SourceChanged;
                observed = null;
                owner = null;
            }

            private void SourceChanged(object sender, PropertyChangedEventArgs e)
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name) Update();
            }

            private void Update()
            {
                // A path the source has no member for leaves the target as it is (the toolkit logs a binding error).
                if (name != null && owner.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance) == null
                    && owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance) == null) return;
                object value = name == null ? owner : Read(owner, name);
                target.updatingFromBinding = property;
                try
                {
                    target.SetValue(property, ConvertTo(value, property.ReturnType));
                }
                finally
                {
                    target.updatingFromBinding = null;
                }
            }

            public void WriteBack(object value)
            {
                if (owner == null || name == null || (Mode != BindingMode.TwoWay && Mode != BindingMode.OneWayToSource)) return;
                PropertyInfo info = owner.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (info != null && info.CanWrite) info.SetValue(owner, ConvertTo(value, info.PropertyType));
            }

            private static object Read(object source, string member)
            {
                PropertyInfo info = source.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
                if (info != null) return info.GetValue(source);
                FieldInfo field = source.GetType().GetField(member, BindingFlags.Public | BindingFlags.Instance);
                return field?.GetValue(source);
            }

            private static object ConvertTo(object value, Type type)
            {
                if (value == null || type.IsInstanceOfType(value)) return value;
                Type underlying = Nullable.GetUnderlyingType(type) ?? type;
                if (underlying == typeof(string)) return value.ToString();
                if (underlying.IsEnum) return Enum.ToObject(underlying, value);
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(underlying))
                    return Convert.ChangeType(value, underlying, global::System.Globalization.CultureInfo.InvariantCulture);
                return value;
            }
        }
    }
}
