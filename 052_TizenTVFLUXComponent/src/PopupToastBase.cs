/*
 * Toast popup base component that stores its message text in a bindable property and mirrors each
 * value into a private backing field; its layout update does nothing and disposal defers to the
 * base class.
 */
using Tizen.NUI.Binding;
using System.ComponentModel;
using Tizen.NUI;


namespace Tizen.TV.FLUX.Component {
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    public class PopupToastBase : Component
    {
        public PopupToastBase(string preset) : base(preset, null) { }
        /// <summary>
        /// Left empty, so a layout pass changes nothing at this level.
        /// </summary>
        public override void UpdateLayout() { }

        protected override void Dispose(DisposeTypes type)
        {
            base.Dispose(type);
        }

        private string privateMessageText { get; set; }
        public virtual string MessageText
        {
            get { return (string)GetValue(MessageTextProperty); }
            set { SetValue(MessageTextProperty, value); }
        }
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty MessageTextProperty = BindableProperty.Create("MessageText", typeof(string), typeof(PopupToastBase), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var control = (PopupToastBase)bindable;
            // Copies every new value into the backing field so the default value creator can
            // return it.
            control.privateMessageText = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var control = (PopupToastBase)bindable;
            // Before any set this yields null, the field's initial value.
            return control.privateMessageText;
        });
    }
}
