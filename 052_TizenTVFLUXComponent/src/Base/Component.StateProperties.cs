/*
 * Bindable properties for the Disabled, Selected and Checked flags. Each change callback assigns
 * the new value to the matching CLR property. Each default-value creator reads that property, so
 * the default a binding sees is the component's current flag rather than the declared false.
 */
using System;
using Tizen.NUI.Binding;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The bindable forms of the state flags (<see cref="Disabled"/>, <see cref="Selected"/>,
    /// <see cref="Checked"/>): a value bound or set through them moves the component's state.</summary>
    public partial class Component
    {
        /// <summary>
        /// A bound value reaches Disabled through the same setter as a direct assignment, so both
        /// change the state the same way.
        /// </summary>
        public static readonly BindableProperty DisabledProperty = BindableProperty.Create(nameof(Disabled), typeof(bool), typeof(Component), false,
            propertyChanged: (bindable, oldValue, newValue) => ((Component)bindable).Disabled = (bool)newValue,
            defaultValueCreator: (bindable) => ((Component)bindable).Disabled);

        public static readonly BindableProperty SelectedProperty = BindableProperty.Create(nameof(Selected), typeof(bool), typeof(Component), false,
            propertyChanged: (bindable, oldValue, newValue) => ((Component)bindable).Selected = (bool)newValue,
            defaultValueCreator: (bindable) => ((Component)bindable).Selected);

        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(nameof(Checked), typeof(bool), typeof(Component), false,
            propertyChanged: (bindable, oldValue, newValue) => ((Component)bindable).Checked = (bool)newValue,
            defaultValueCreator: (bindable) => ((Component)bindable).Checked);
    }
}
