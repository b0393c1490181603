/*
 * Implements a text button that passes its bindable properties to the label, icon and horizontal
 * layout of its preset, and sizes the label to fit. Each public property stores its value through
 * a BindableProperty whose change callback hands it to a private setter. That setter writes into
 * buttonBasicPreset, mostly only when the target element exists. For the preset
 * C_ButtonBasicText_02, Initialize records the width taken by the icon, padding and gap, and
 * PreUpdateLayout later uses that figure to give the label the rest of the button width.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using System.ComponentModel;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    public class ButtonBasicText : ButtonBase
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ButtonBasicText), defaultValueCreator: (bindable) =>
          {
              var message = (ButtonBasicText)bindable;
              return message.privateText;
          },
          propertyChanged: (bindable, oldValue, newValue) =>
          {
              var message = (ButtonBasicText)bindable;
              message.privateText = (string)newValue;
          }
        );
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }
        /// <summary>
        /// Reads and writes the preset label directly: when the label is missing, the getter yields
        /// null and the setter drops the value. For C_ButtonBasicText_02 a text change also calls
        /// UpdateLayout, so PreUpdateLayout can resize the label to the new TextBoxWidth.
        /// </summary>
        private string privateText
        {
            get
            {
                return buttonBasicPreset?.Label?.Text;
            }
            set
            {
                if (buttonBasicPreset?.Label != null)
                {
                    buttonBasicPreset.Label.Text = value;
                    if (presetName == "C_ButtonBasicText_02")
                    {
                        UpdateLayout();
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextBoxEnableMarkupProperty = BindableProperty.Create(nameof(TextBoxEnableMarkup), typeof(bool), typeof(ButtonBasicText), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var message = (ButtonBasicText)bindable;
                message.privateTextBoxEnableMarkup = (bool)newValue;
            }
        );
        /// <summary>
        /// Has no getter, so C# code can only write it; the value reaches the label solely through
        /// the change callback of TextBoxEnableMarkupProperty.
        /// </summary>
        public bool TextBoxEnableMarkup
        {
            set
            {
                SetValue(TextBoxEnableMarkupProperty, value);
            }
        }
        private bool privateTextBoxEnableMarkup
        {
            set
            {
                if (buttonBasicPreset?.Label != null)
                {
                    buttonBasicPreset.Label.EnableMarkup = value;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty IconPropertyMapProperty = BindableProperty.Create(nameof(IconPropertyMap), typeof(Dictionary<string, object>), typeof(ButtonBasicText), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var message = (ButtonBasicText)bindable;
                message.privateIconPropertyMap = (Dictionary<string, object>)newValue;
            }
        );
        public Dictionary<string, object> IconPropertyMap
        {
            set
            {
                SetValue(IconPropertyMapProperty, value);
            }
        }
        private Dictionary<string, object> privateIconPropertyMap
        {
            set
            {
                // Hands the whole map, together with the preset icon, to SetPropertyToIcon from
                // the base class.
                SetPropertyToIcon(buttonBasicPreset.Icon, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty LabelPropertyMapProperty = BindableProperty.Create(nameof(LabelPropertyMap), typeof(Dictionary<string, object>), typeof(ButtonBasicText), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var message = (ButtonBasicText)bindable;
                message.privateLabelPropertyMap = (Dictionary<string, object>)newValue;
            }
        );
        public Dictionary<string, object> LabelPropertyMap
        {
            set
            {
                SetValue(LabelPropertyMapProperty, value);
            }
        }
        private Dictionary<string, object> privateLabelPropertyMap
        {
            set
            {
                // Hands the whole map, together with the preset label, to SetPropertyToLabel from
                // the base class.
                SetPropertyToLabel(buttonBasicPreset.Label, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty InfoAreaAlignmentProperty = BindableProperty.Create(nameof(InfoAreaAlignment), typeof(Aligns), typeof(ButtonBasicText), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var message = (ButtonBasicText)bindable;
            message.privateInfoAreaAlignment = (Aligns)newValue;
        }
        );
        public Aligns InfoAreaAlignment
        {
            set
            {
                SetValue(InfoAreaAlignmentProperty, value);
            }
        }
        private Aligns privateInfoAreaAlignment
        {
            set
            {
                // Sets the alignment on the preset's horizontal flex layout; if the preset has no
                // LayoutFlexH, the value is dropped.
                if (buttonBasicPreset.LayoutFlexH != null)
                {
                    buttonBasicPreset.LayoutFlexH.LayoutParam.Align = value;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty InfoAreaItemGapProperty = BindableProperty.Create(nameof(InfoAreaItemGap), typeof(int), typeof(ButtonBasicText), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var message = (ButtonBasicText)bindable;
            message.privateInfoAreaItemGap = (int)newValue;
        }
        );
        public int InfoAreaItemGap
        {
            set
            {
                SetValue(InfoAreaItemGapProperty, value);
            }
        }
        private int privateInfoAreaItemGap
        {
            set
            {
                // Sets the spacing between items of the horizontal flex layout; without
                // LayoutFlexH the value is dropped.
                if (buttonBasicPreset.LayoutFlexH != null)
                {
                    buttonBasicPreset.LayoutFlexH.LayoutParam.ItemGap = value;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty IconResourceURLProperty = BindableProperty.Create(nameof(IconResourceURL), typeof(string), typeof(ButtonBasicText), defaultValueCreator: (bindable) =>
          {
              var message = (ButtonBasicText)bindable;
              return message.privateIconResourceURL;
          },
          propertyChanged: (bindable, oldValue, newValue) =>
          {
              var message = (ButtonBasicText)bindable;
              message.privateIconResourceURL = (string)newValue;
          }
        );
        public string IconResourceURL
        {
            get
            {
                return (string)GetValue(IconResourceURLProperty);
            }
            set
            {
                SetValue(IconResourceURLProperty, value);
            }
        }
        private string privateIconResourceURL
        {
            get
            {
                return buttonBasicPreset.Icon?.ResourceUrl;
            }
            set
            {
                if (buttonBasicPreset.Icon != null)
                {
                    buttonBasicPreset.Icon.ResourceUrl = value;
                    // The label is looked up by the element name "Label"; if that lookup fails,
                    // the icon is still shown or hidden but the text alignment is left unchanged.
                    var textBox = GetElement("Label") as TextBox;
                    // The test reads the icon's URL after assignment. An empty or null URL hides
                    // the icon and centres the text; any other URL shows the icon and aligns the
                    // text to the start. UpdateLayout runs in both cases so PreUpdateLayout can
                    // choose the label width for the new icon state.
                    if (string.IsNullOrEmpty(buttonBasicPreset.Icon.ResourceUrl))
                    {
                        buttonBasicPreset.Icon.Hide();
                        if (textBox != null)
                        {
                            textBox.HorizontalAlign = HorizontalAlignment.Center;
                        }
                    }
                    else
                    {
                        buttonBasicPreset.Icon.Show();
                        if (textBox != null)
                        {
                            textBox.HorizontalAlign = HorizontalAlignment.Begin;
                        }
                    }
                    UpdateLayout();
                }
            }
        }
        /// <summary>
        /// Width in units reserved for everything except the label in C_ButtonBasicText_02. It
        /// stays 0 for other presets, or when the icon or the Layout element is absent, which
        /// leaves the whole button width available to the label in UpdateLabelWidth.
        /// </summary>
        private int fixWidth = 0;
        /// <summary>
        /// Initialize runs after the base constructor has received the preset name, so it can read
        /// that preset's icon and layout.
        /// </summary>
        public ButtonBasicText(string presetName = "C_ButtonBasicText_01",
            string name = null) : base(presetName, name)
        {
            Initialize();
        }
        public ButtonBasicText(string presetName, string name,
            ButtonBase.CapsuleTypes capsuleType) : base(presetName, name, capsuleType)
        {
            Initialize();
        }

        private void Initialize()
        {
            if (presetName == "C_ButtonBasicText_02")
            {
                if (buttonBasicPreset.Icon != null)
                {
                    var layout = GetElement("Layout") as Layout;
                    if (layout != null)
                    {
                        // With padding 20 left and 20 right, an icon width of 40 and an item gap
                        // of 10, fixWidth becomes 40 + 40 + 10 = 90.
                        int fixedPaddingWidth = layout.LayoutParam.Padding.Left + layout.LayoutParam.Padding.Right;
                        int iconWidth = buttonBasicPreset.Icon.UnitSizeWidth;
                        fixWidth = iconWidth + fixedPaddingWidth + layout.LayoutParam.ItemGap;
                        FluxLogger.InfoP("--- 1 ---, fixWidth =%d1", fixWidth);
                    }
                }
            }
        }
        internal override void DisposeComponent()
        {

        }
        internal override void PreUpdateLayout()
        {
            base.PreUpdateLayout();
            // Only C_ButtonBasicText_02 resizes its label here; other presets get just the base
            // step.
            if (presetName == "C_ButtonBasicText_02")
            {
                // Without an icon URL, the label takes the full width minus layout padding, e.g.
                // 300 − (20 + 20) = 260. With an icon URL, UpdateLabelWidth fits the label beside
                // the icon using fixWidth.
                if (string.IsNullOrEmpty(buttonBasicPreset.Icon?.ResourceUrl))
                {
                    if (buttonBasicPreset.Label != null)
                    {
                        var layout = GetElement("Layout") as Layout;
                        if (layout != null)
                        {
                            int fixedPaddingWidth = layout.LayoutParam.Padding.Left + layout.LayoutParam.Padding.Right;
                            buttonBasicPreset.Label.UnitSizeWidth = UnitSizeWidth - fixedPaddingWidth;
                        }
                    }
                }
                else
                {
                    UpdateLabelWidth();
                }
            }
        }
        internal override bool CanBeChanged(string key)
        {
            // Returns true for these four properties; any other key, including TextBoxEnableMarkup
            // and both property maps, is decided by the base class.
            string[] keys = { nameof(InfoAreaAlignment), nameof(InfoAreaItemGap),
                nameof(IconResourceURL),
                nameof(Text)};
            foreach (var item in keys)
            {
                if (key == item)
                {
                    return true;
                }
            }
            return base.CanBeChanged(key);
        }
        /// <summary>
        /// Gives the label its measured text width plus one unit, capped at the width fixWidth
        /// leaves. With UnitSizeWidth 300 and fixWidth 90, the cap is 210. A TextBoxWidth of 150
        /// yields 151, which fits. A TextBoxWidth of 250 yields 251, which exceeds the cap, so the
        /// label gets 210.
        /// </summary>
        private void UpdateLabelWidth()
        {
            if (buttonBasicPreset.Label != null)
            {
                int limitedTextWidth = UnitSizeWidth - fixWidth;
                int realTextWidth = buttonBasicPreset.Label.TextBoxWidth + 1;
                // When the two widths are equal, the else branch runs and the label gets the
                // measured width, which then equals the cap anyway.
                if (limitedTextWidth < realTextWidth)
                {
                    buttonBasicPreset.Label.UnitSizeWidth = limitedTextWidth;
                }
                else
                {
                    buttonBasicPreset.Label.UnitSizeWidth = realTextWidth;
                }
                FluxLogger.InfoP("--- 1 ---, message.UnitSizeWidth = %d1 realTextWidth =%d2", buttonBasicPreset.Label.UnitSizeWidth, realTextWidth);
            }
        }
    
        /// <summary>The button's background property map (kept).</summary>
        public Dictionary<string, object> BackgroundPropertyMap { get; set; }
    }
}
