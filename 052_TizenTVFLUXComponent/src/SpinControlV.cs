using System.ComponentModel;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// SpinControl class that text are aligned vertically.
    ///
    /// @code
    ///        SpinControlV spinControlV = new SpinControlV();
    ///        //--- Set Property ---//
    ///        spinControlV.CurrentValuePropertyMap = new Dictionary<string, object>()
    ///        {
    ///            {"text", new StringValue("10")}
    ///        };
    /// @endcode
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    public class SpinControlV : SpinControlBase
    {
        /// <summary>
		/// Create SpinControlV.
		/// </summary>
        /// <param name="preset">A preset name.</param>
        /// <since_tizen> 9 </since_tizen>
        public SpinControlV(string preset = "C_SpinControlV_01") : base(preset)
        {
        }

        /// <summary> Dispose for SpinControlV class. </summary>
        /// <param name="type">Whether the function is called from Dispose or destructor.</param>
        /// <since_tizen> 9 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            // A second Dispose call returns here, so the base class is disposed only once.
            if (disposed)
                return;

            if (type == DisposeTypes.Explicit)
            {
            }

            // The base class releases the preset elements, so this call must stay last.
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

        /// <summary>
        /// A function for setting the gap value between items in the CurrentValuePrev and CurrentValueNext layout.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public int ValueItemGap
        {
            // The value goes through the bindable property, so the change callback applies it only
            // when it differs from the stored one.
            set
            {
                SetValue(ValueItemGapProperty, value);
            }
        }
        #endregion Properties

        #region PrivateProperties
        /// <summary>
        /// This is write-only. One map styles both stacked value texts, so the previous and next
        /// values always look alike.
        /// </summary>
        private Dictionary<string, object> privateCurrentValuePropertyMap
        {
            set
            {
                // A null map, including the bindable default, leaves both text boxes as they are.
                if (value == null)
                    return;

                value = new Dictionary<string, object>(value);

                // The element is looked up by its preset id, which differs from the horizontal
                // variant. If the preset lacks it, that text box is skipped.
                var CurrentValuePrev = GetElement("1-2-1-1") as TextBox;
                if (CurrentValuePrev != null)
                {
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        if (CurrentValuePrev.CanBeChanged(item.Key) == false)
                            value.Remove(item.Key);
                    }
                    CurrentValuePrev.SetProperty(value);
                }

                // This is the same dictionary already filtered for the first text box, so a key
                // removed there never reaches this one either.
                var CurrentValueNext = GetElement("1-2-1-2") as TextBox;
                if (CurrentValueNext != null)
                {
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        if (CurrentValueNext.CanBeChanged(item.Key) == false)
                            value.Remove(item.Key);
                    }
                    CurrentValueNext.SetProperty(value);
                }
            }
        }

        private int privateValueItemGap
        {
            set
            {
                // The gap belongs to the layout holding both value texts. If the preset has no
                // "Value" layout, the gap is silently ignored.
                var ValueLayout = GetElement("Value") as Layout;
                if (ValueLayout != null)
                {
                    // The gap is set directly on the layout parameters. The bindable default of 0
                    // is never pushed here, so the preset's own gap stays until a value is set.
                    ValueLayout.LayoutParam.ItemGap = value;
                }
            }
        }
        #endregion PrivateProperties

        #region BindableProperty
        /// <summary>
        /// Identifies the CurrentValuePropertyMap bindable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentValuePropertyMapProperty = BindableProperty.Create(nameof(CurrentValuePropertyMap), typeof(Dictionary<string, object>), typeof(SpinControlV), null, BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            SpinControlV to = (bindable as SpinControlV);
            // This forwards each new map to the private setter, which does the actual work.
            to.privateCurrentValuePropertyMap = (Dictionary<string, object>)newValue;
        }, null);
        /// <summary>
        /// Identifies the ValueItemGap bindable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ValueItemGapProperty = BindableProperty.Create(nameof(ValueItemGap), typeof(int), typeof(SpinControlV), 0, BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            SpinControlV to = (bindable as SpinControlV);
            // The gap arrives boxed, so it is unboxed to int before it reaches the layout.
            to.privateValueItemGap = (int)newValue;
        }, null);
        #endregion BindableProperty
    }
}
