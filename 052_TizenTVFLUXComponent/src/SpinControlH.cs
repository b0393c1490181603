/*
 * A horizontal spin control hands one text property map to two text boxes of its preset. Setting
 * CurrentValuePropertyMap stores the map through the bindable property, and its change callback
 * casts the map and passes it to the private setter. That setter copies the map, drops the keys
 * each box reports it cannot change, and applies what remains to the boxes found at element paths
 * 1-2-2-1 and 1-2-2-2.
 */
using System.ComponentModel;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.Binding;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// SpinControl class that text are aligned horizontally.
    /// </summary>
    public class SpinControlH : SpinControlBase
    {
        /// <summary>
		/// Create SpinControlH.
		/// </summary>
        /// <param name="preset">A preset name.</param>
		/// <since_tizen> 9 </since_tizen>
        public SpinControlH(string preset = "C_SpinControlH_01") : base(preset)
        {
        }

        /// <summary> Dispose for SpinControlH class. </summary>
        /// <param name="type">Whether the function is called from Dispose or destructor.</param>
        /// <since_tizen> 9 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            // Returns early, so a second Dispose call does nothing.
            if (disposed)
                return;

            if (type == DisposeTypes.Explicit)
            {
            }

            base.Dispose(type);
        }

        #region Properties
        /// <summary>
        /// A function for setting the current value text through the CurrentValuePropertyMap.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> CurrentValuePropertyMap
        {
            set
            {
                SetValue(CurrentValuePropertyMapProperty, value);
            }
        }
        #endregion Properties

        #region PrivateProperties
        private Dictionary<string, object> privateCurrentValuePropertyMap
        {
            set
            {
                // A null map changes nothing.
                if (value == null)
                    return;
                // Keys are removed from this copy below, so the caller's dictionary keeps all its
                // entries.
                value = new Dictionary<string, object>(value);

                // If the element is missing or is not a TextBox, it is skipped without error.
                var CurrentValuePrev = GetElement("1-2-2-1") as TextBox;
                if (CurrentValuePrev != null)
                {
                    // The loop walks a snapshot list because removing keys from a Dictionary while
                    // enumerating it throws.
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        if (CurrentValuePrev.CanBeChanged(item.Key) == false)
                            value.Remove(item.Key);
                    }
                    CurrentValuePrev.SetProperty(value);
                }

                var CurrentValueNext = GetElement("1-2-2-2") as TextBox;
                if (CurrentValueNext != null)
                {
                    // value is the copy the first box has already filtered, so a key the first box
                    // rejects is not offered to the second box either; for example, keys {text, x}
                    // with x rejected by the first box reach the second box as {text}.
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        if (CurrentValueNext.CanBeChanged(item.Key) == false)
                            value.Remove(item.Key);
                    }
                    CurrentValueNext.SetProperty(value);
                }
            }
        }
        #endregion PrivateProperties
        #region BindableProperty
        /// <summary>
        /// Identifies the CurrentValuePropertyMap bindable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValuePropertyMapProperty = BindableProperty.Create(nameof(CurrentValuePropertyMap), typeof(Dictionary<string, object>), typeof(SpinControlH), null, BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            var to = (bindable as SpinControlH);
            to.privateCurrentValuePropertyMap = (Dictionary<string, object>)newValue;
        }, null);
        #endregion BindableProperty
    }
}
