// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): a property kept by a BindableObject, with its default and change callbacks.
using System;

namespace Tizen.NUI.Binding
{
    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        private BindableProperty() { }

        public string PropertyName { get; private set; }
        public Type ReturnType { get; private set; }
        public Type DeclaringType { get; private set; }
        public object DefaultValue { get; private set; }
        public BindingMode DefaultBindingMode { get; private set; }

        internal ValidateValueDelegate ValidateValue { get; private set; }
        internal BindingPropertyChangedDelegate PropertyChanged { get; private set; }
        internal BindingPropertyChangingDelegate PropertyChanging { get; private set; }
        internal CoerceValueDelegate CoerceValue { get; private set; }
        internal CreateDefaultValueDelegate DefaultValueCreator { get; private set; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            // No argument is checked here. The toolkit throws ArgumentNullException for a null
            // name, return type or declaring type. Here a null name is kept, and a null return
            // type fails only when the default is null.
            if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
                defaultValue = Activator.CreateInstance(returnType);
            return new BindableProperty
            {
                PropertyName = propertyName,
                ReturnType = returnType,
                DeclaringType = declaringType,
                DefaultValue = defaultValue,
                DefaultBindingMode = defaultBindingMode,
                ValidateValue = validateValue,
                PropertyChanged = propertyChanged,
                PropertyChanging = propertyChanging,
                CoerceValue = coerceValue,
                DefaultValueCreator = defaultValueCreator,
            };
        }

        public override string ToString() => PropertyName;
    }
}
