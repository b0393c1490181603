/*
 * Wires the private side of TextBox to a native text label. Bindable properties write to the
 * native object and read back from it, while selector properties apply state-dependent values
 * through setter methods that write by property index. Shadow and underline values sit inside
 * native maps, so each single-field setter reads the current map, merges a one-key map into it and
 * writes the whole map back. Translatable text is looked up in the application's multilingual
 * resource manager and looked up again on each system locale change. The font size scale can
 * either be fixed or follow the system font size. All native property indices come from the nested
 * Property class, which reads them once from the native layer.
 */
using Tizen.TV.FLUX;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using Tizen.System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Text;
using Tizen.NUI.Binding;
using Tizen.NUI.Binding.Internals;
using Tizen.TV.Application.Utility;
using Actor = Tizen.NUI.Interop.Actor;

namespace Tizen.TV.FLUX.Component
{
    public partial class TextBox : Component
    {
        /// <summary>
        /// Resource id last assigned through translatableText. The locale-change handler keeps it
        /// so it can look the id up again in the new language.
        /// </summary>
        private string textLabelSid = null;
        /// <summary>
        /// Set once the locale-change handler has been subscribed. Later assignments of
        /// translatable text then skip subscribing again, and Dispose uses it to decide whether to
        /// unsubscribe.
        /// </summary>
        private bool systemlangTextFlag = false;
        /// <summary>
        /// Last value given to FontSizeScale, where -1 means follow the system font size setting.
        /// Because it starts at 1, setting 1 on a new box returns early and writes nothing to the
        /// native object.
        /// </summary>
        private float fontSizeScale = 1f;
        /// <summary>
        /// Tracks whether SystemSettingsFontSizeChanged is attached to
        /// SystemSettings.FontSizeChanged. The add and remove helpers use it so each one acts only
        /// when the state actually needs changing.
        /// </summary>
        private bool hasFontSizeChangedCallback = false;
        /// <summary>
        /// Flag that indicates whether to automatically configure horizontal alignment, applied according to specification requirements.
        /// </summary>
        public bool AutoHorizontalAlignmentEnabled { get; set; } = false;

        /// <summary>
        /// Wraps an existing native pointer without going through Initialize. The viewStyle
        /// argument is not used here. Passing shown as false hides the view right after the base
        /// constructor has run.
        /// </summary>
        internal TextBox(global::System.IntPtr cPtr, bool cMemoryOwn, ViewStyle viewStyle, bool shown = true) : base(cPtr, cMemoryOwn)
        {
            if (!shown) SetVisible(false);
        }

        /// <summary>
        /// The getter returns the stored resource id, not the translated string. The setter looks
        /// up the id for the current system language, writes the result to Text, and on the first
        /// successful lookup starts listening for locale changes.
        /// </summary>
        private string translatableText
        {
            get
            {
                return textLabelSid;
            }
            set
            {
                // Throws before anything is stored, so textLabelSid keeps its previous id when no
                // resource manager exists.
                if (NUIApplication.MultilingualResourceManager == null)
                {
                    throw new ArgumentNullException(null, "ResourceManager about multilingual is null");
                }

                string splString = null;
                textLabelSid = value;
                // The Tizen locale string becomes a CultureInfo so GetString selects the resource
                // for the current system language.
                CultureInfo cultureInfo = LanguageUtil.ConvertTizenLocaleToCultureInfo(SystemSettings.LocaleLanguage);
                splString = NUIApplication.MultilingualResourceManager?.GetString(textLabelSid, cultureInfo);

                if (splString != null)
                {
                    Text = splString;

                    // The locale handler is attached only after a lookup succeeds. An id that
                    // never resolves therefore never registers it, and the flag ensures a second
                    // resolved id does not register it twice.
                    if (systemlangTextFlag == false)
                    {
                        SystemSettings.LocaleLanguageChanged += SystemSettings_LocaleLanguageChanged;
                        systemlangTextFlag = true;
                    }
                }
                else
                {
                    // A missing resource clears the visible text instead of showing the raw id.
                    Text = "";
                }
                // Notifies even when the lookup failed and Text was cleared to empty.
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Backed by FontStyleProperty, whose change callback sends the whole map to the native
        /// FontStyle index.
        /// </summary>
        private PropertyMap FontStyle
        {
            get
            {
                return (PropertyMap)GetValue(FontStyleProperty);
            }
            set
            {
                SetValue(FontStyleProperty, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The getter reads the "offset" entry of the shadow map and returns (0, 0) when that entry
        /// is absent. The returned vector is built with OnShadowOffsetChanged as its change
        /// callback, so component edits made through it are sent back through ShadowOffset.
        /// </summary>
        private Vector2 InternalShadowOffset
        {
            get
            {
                float x = 0;
                float y = 0;

                // Find looks up the SHADOW index or the "offset" key. A null result leaves x and y
                // at zero.
                using (PropertyValue propertyValue = Shadow.Find(TextLabel.Property.SHADOW, "offset"))
                {
                    using (Vector2 value = new Vector2())
                    {
                        if (propertyValue != null)
                        {
                            propertyValue.Get(value);

                            x = (float)value.X;
                            y = (float)value.Y;
                        }
                    }
                }
                return new Vector2(OnShadowOffsetChanged, x, y);
            }
            // Builds a one-entry map and merges it into the current shadow map so the existing
            // color survives. It then writes the merged map through ShadowProperty, whose callback
            // sends it to the native object.
            set
            {
                using (PropertyMap propertyMap = new PropertyMap())
                {
                    PropertyMapSetterHelper.Add(propertyMap, "offset", value);
                    PropertyMap shadowProperty = Shadow;
                    shadowProperty.Merge(propertyMap);

                    SetValue(ShadowProperty, shadowProperty);

                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Reads the "color" entry of the shadow map into a four-component vector and returns all
        /// zeros when the entry is absent. The returned vector carries OnShadowColorChanged, so
        /// edits to it are written back through ShadowColor.
        /// </summary>
        private Vector4 InternalShadowColor
        {
            get
            {
                float x = 0;
                float y = 0;
                float z = 0;
                float w = 0;

                using (PropertyValue propertyValue = Shadow.Find(TextLabel.Property.SHADOW, "color"))
                {
                    using (Vector4 value = new Vector4())
                    {
                        if (propertyValue != null)
                        {
                            propertyValue.Get(value);

                            x = value.X;
                            y = value.Y;
                            z = value.Z;
                            w = value.W;
                        }
                    }
                }
                return new Vector4(OnShadowColorChanged, x, y, z, w);
            }
            // Same merge pattern as the offset setter: only the color key changes, and the other
            // shadow keys are written back unchanged.
            set
            {
                using (PropertyMap propertyMap = new PropertyMap())
                {
                    PropertyMapSetterHelper.Add(propertyMap, "color", value);
                    PropertyMap shadowProperty = Shadow;
                    shadowProperty.Merge(propertyMap);

                    SetValue(ShadowProperty, shadowProperty);

                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Reads the "enable" entry of the underline map and returns false when the map has no such
        /// key.
        /// </summary>
        private bool InternalUnderlineEnabled
        {
            get
            {
                bool enable = false;
                using (PropertyValue propertyValue = Underline.Find(TextLabel.Property.UNDERLINE, "enable"))
                {
                    if (propertyValue != null)
                    {
                        propertyValue.Get(out enable);
                    }
                }
                return enable;
            }
            // Merges just the enable flag into the underline map, so color and height keep their
            // current values.
            set
            {
                using (PropertyMap propertyMap = new PropertyMap())
                {
                    PropertyMapSetterHelper.Add(propertyMap, "enable", value);
                    PropertyMap underlineProperty = Underline;
                    underlineProperty.Merge(propertyMap);

                    SetValue(UnderlineProperty, underlineProperty);

                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Writing goes through UnderlineColorProperty, whose change callback calls the
        /// InternalUnderlineColor setter, which merges the color into the underline map.
        /// </summary>
        private Vector4 UnderlineColor
        {
            get
            {
                return GetValue(UnderlineColorProperty) as Vector4;
            }
            set
            {
                SetValue(UnderlineColorProperty, value);
            }
        }
        /// <summary>
        /// Reads the "color" entry of the underline map and falls back to four zeros when it is
        /// missing. The returned vector reports component edits through OnUnderlineColorChanged.
        /// </summary>
        private Vector4 InternalUnderlineColor
        {
            get
            {
                float x = 0;
                float y = 0;
                float z = 0;
                float w = 0;

                using (PropertyValue propertyValue = Underline.Find(TextLabel.Property.UNDERLINE, "color"))
                {
                    using (Vector4 value = new Vector4())
                    {
                        if (propertyValue != null)
                        {
                            propertyValue.Get(value);

                            x = value.X;
                            y = value.Y;
                            z = value.Z;
                            w = value.W;
                        }
                    }
                }
                return new Vector4(OnUnderlineColorChanged, x, y, z, w);
            }
            // Merges the color into the existing underline map so the enable and height keys are
            // kept.
            set
            {
                using (PropertyMap propertyMap = new PropertyMap())
                {
                    PropertyMapSetterHelper.Add(propertyMap, "color", value);
                    PropertyMap underlineProperty = Underline;
                    underlineProperty.Merge(propertyMap);

                    SetValue(UnderlineProperty, underlineProperty);

                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Reads and writes through UnderlineHeightProperty, whose change callback hands the value
        /// to InternalUnderlineHeight for merging into the underline map.
        /// </summary>
        private float UnderlineHeight
        {
            get
            {
                return (float)GetValue(UnderlineHeightProperty);
            }
            set
            {
                SetValue(UnderlineHeightProperty, value);
            }
        }

        /// <summary>
        /// The getter returns the "height" entry of the underline map, or 0 when it is absent. The
        /// setter merges only that key back into the map.
        /// </summary>
        private float InternalUnderlineHeight
        {
            get
            {
                float height = 0;
                using (PropertyValue propertyValue = Underline.Find(TextLabel.Property.UNDERLINE, "height"))
                {
                    if (propertyValue != null)
                    {
                        propertyValue.Get(out height);
                    }
                }
                return height;
            }
            set
            {
                using (PropertyMap propertyMap = new PropertyMap())
                {
                    PropertyMapSetterHelper.Add(propertyMap, "height", value);
                    PropertyMap underlineProperty = Underline;
                    underlineProperty.Merge(propertyMap);

                    SetValue(UnderlineProperty, underlineProperty);

                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Backed by LineSpacingProperty. Under overflow option 3, the change callback of that
        /// property also recalculates the wrapped size.
        /// </summary>
        private float LineSpacing
        {
            get
            {
                return (float)GetValue(LineSpacingProperty);
            }
            set
            {
                SetValue(LineSpacingProperty, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The whole native underline map. The Internal underline members read from it and merge
        /// single keys into it.
        /// </summary>
        private PropertyMap Underline
        {
            get
            {
                return (PropertyMap)GetValue(UnderlineProperty);
            }
            set
            {
                SetValue(UnderlineProperty, value);
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// The whole native shadow map. InternalShadowOffset and InternalShadowColor read from it
        /// and merge into it, and SetTextShadow writes to the same native index.
        /// </summary>
        private PropertyMap Shadow
        {
            get
            {
                return (PropertyMap)GetValue(ShadowProperty);
            }
            set
            {
                SetValue(ShadowProperty, value);
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Typed view of the shadow. Its bindable callback sends selectors to TextShadowSelector
        /// and plain values to SetTextShadow.
        /// </summary>
        private TextShadow TextShadow
        {
            get
            {
                return (TextShadow)GetValue(TextShadowProperty);
            }
            set
            {
                SetValue(TextShadowProperty, value);
                NotifyPropertyChanged();
            }
        }
        private string Emboss
        {
            get
            {
                return (string)GetValue(EmbossProperty);
            }
            set
            {
                SetValue(EmbossProperty, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Whole native outline map. UpdateOutStroke in the other part replaces it with color,
        /// width and offset together.
        /// </summary>
        private PropertyMap Outline
        {
            get
            {
                return (PropertyMap)GetValue(OutlineProperty);
            }
            set
            {
                SetValue(OutlineProperty, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Pixel font size. The bindable callback also accepts a Selector and then routes it
        /// through PixelSizeSelector.
        /// </summary>
        private float PixelSize
        {
            get
            {
                return (float)GetValue(PixelSizeProperty);
            }
            set
            {
                SetValue(PixelSizeProperty, value);
                NotifyPropertyChanged();
            }
        }

        private bool Ellipsis
        {
            get
            {
                return (bool)GetValue(EllipsisProperty);
            }
            set
            {
                SetValue(EllipsisProperty, value);
                NotifyPropertyChanged();
            }
        }
        private EllipsisPosition EllipsisPosition
        {
            get
            {
                return (EllipsisPosition)GetValue(EllipsisPositionProperty);
            }
            set
            {
                SetValue(EllipsisPositionProperty, value);
                NotifyPropertyChanged();
            }
        }
        private AutoScrollStopMode AutoScrollStopMode
        {
            get
            {
                return (AutoScrollStopMode)GetValue(AutoScrollStopModeProperty);
            }
            set
            {
                SetValue(AutoScrollStopModeProperty, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Read-only and fetched from the native object on every get, defaulting to LTR when no
        /// value comes back. The forced left and right alignment helpers use it to choose between
        /// Begin and End.
        /// </summary>
        private TextDirection TextDirection
        {
            get
            {
                int textDirection = (int)TextDirection.LTR;
                using (PropertyValue propertyValue = GetProperty(TextLabel.Property.TextDirection))
                {
                    if (propertyValue != null)
                    {
                        propertyValue.Get(out textDirection);
                    }
                }

                return (TextDirection)textDirection;
            }
        }
        private VerticalLineAlignment VerticalLineAlignment
        {
            get
            {
                return (VerticalLineAlignment)GetValue(VerticalLineAlignmentProperty);
            }
            set
            {
                SetValue(VerticalLineAlignmentProperty, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Native text-fit map. TextFitPropertyMap and TextFitDisablePropertyMap in TextBox.cs
        /// replace the whole map rather than merging into it.
        /// </summary>
        private PropertyMap TextFit
        {
            get
            {
                return (PropertyMap)GetValue(TextFitProperty);
            }
            set
            {
                SetValue(TextFitProperty, value);
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Converts the native text-fit map into a TextFit object and returns a TextFit with
        /// default values when the map is null. It reads enable, minSize, maxSize, stepSize and
        /// fontSize, then parses fontSizeType from its string form. The map is disposed as soon as
        /// it has been read.
        /// </summary>
        private TextFit GetTextFit()
        {
            TextFit textFit = new TextFit();
            using (PropertyMap map = (PropertyMap)GetValue(TextFitProperty))
            {
                if (map != null)
                {
                    bool enable;
                    float size;

                    map.Find(0, "enable").Get(out enable);
                    textFit.Enable = enable;

                    map.Find(0, "minSize").Get(out size);
                    textFit.MinSize = size;

                    map.Find(0, "maxSize").Get(out size);
                    textFit.MaxSize = size;

                    map.Find(0, "stepSize").Get(out size);
                    textFit.StepSize = size;

                    map.Find(0, "fontSize").Get(out size);
                    textFit.FontSize = size;

                    string temp;
                    map.Find(0, "fontSizeType").Get(out temp);
                    FontSizeType fontSizeType;
                    // Parsing ignores case, so "pointsize" matches PointSize. A string that does
                    // not parse, or that parses to a number outside the defined members, falls
                    // back to PointSize.
                    if (!Enum.TryParse(temp, true, out fontSizeType) || !Enum.IsDefined(typeof(FontSizeType), fontSizeType))
                    {
                        fontSizeType = FontSizeType.PointSize;
                    }
                    textFit.FontSizeType = fontSizeType;
                }
            }
            return textFit;
        }

        /// <summary>
        /// Minimum line height in pixels. MinLineSize in TextBox.cs writes it from a table of unit
        /// heights, and GetMinLineSize exposes it.
        /// </summary>
        private float MinLineSizeImpl
        {
            get
            {
                return (float)GetValue(MinLineSizeProperty);
            }
            set
            {
                SetValue(MinLineSizeProperty, value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Setting the current value again returns at once. The value -1 means follow the system:
        /// the setter reads the system font size, turns it into a scale through TextUtils and
        /// attaches the change listener. Any other value is written as given and detaches the
        /// listener. For example, 1.5 writes 1.5 and stops following the system, and a later -1
        /// writes the scale for the current system size.
        /// </summary>
        private float FontSizeScale
        {
            get
            {
                return fontSizeScale;
            }
            set
            {
                if (fontSizeScale == value)
                {
                    return;
                }
                fontSizeScale = value;
                float currentValue;
                if (fontSizeScale == -1f)
                {
                    SystemSettingsFontSize fontSize;
                    try
                    {
                        // Reading the system setting can throw. The error is logged and Normal is
                        // used instead, so the scale is still written.
                        fontSize = SystemSettings.FontSize;
                    }
                    catch (Exception e)
                    {
                        FluxLogger.ErrorP("%s1", s1: e.Message);
                        fontSize = SystemSettingsFontSize.Normal;
                    }
                    currentValue = TextUtils.GetFontSizeScale(fontSize);
                    addFontSizeChangedCallback();
                }
                else
                {
                    currentValue = fontSizeScale;
                    removeFontSizeChangedCallback();
                }
                // The native property always receives the resolved scale. The -1 marker stays in
                // the field and is never sent.
                SetValue(FontSizeScaleProperty, currentValue);
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Creates the selector store on first use. The getters use null-conditional access so they
        /// never allocate it.
        /// </summary>
        private TextLabelSelectorData EnsureSelectorData()
        {
            return selectorData ?? (selectorData = new TextLabelSelectorData());
        }

        /// <summary>
        /// The setter resets any earlier selector first, so it stops overriding the new value, and
        /// a null value just clears it. A selector with one value for all states is applied once
        /// through SetTranslatableText. Any other selector is kept in a TriggerableSelector that
        /// calls SetTranslatableText as the state changes. The selector properties below follow the
        /// same sequence.
        /// </summary>
        internal Selector<string> TranslatableTextSelector
        {
            get
            {
                return GetSelector(selectorData?.TranslatableText, TranslatableTextProperty);
            }
            set
            {
                selectorData?.TranslatableText?.Reset(this);

                if (value == null)
                {
                    return;
                }

                if (value.HasAll())
                {
                    SetTranslatableText(value.All);
                }
                else
                {
                    EnsureSelectorData().TranslatableText = new TriggerableSelector<string>(this, value, SetTranslatableText, throwAway: true);
                }
            }
        }

        /// <summary>
        /// Same pattern as the translatable-text selector. Each state value goes through SetText
        /// straight to the native TEXT index.
        /// </summary>
        internal Selector<string> TextSelector
        {
            get
            {
                return GetSelector(selectorData?.Text, TextProperty);
            }
            set
            {
                selectorData?.Text?.Reset(this);

                if (value == null)
                {
                    return;
                }

                if (value.HasAll())
                {
                    SetText(value.All);
                }
                else
                {
                    EnsureSelectorData().Text = new TriggerableSelector<string>(this, value, SetText, throwAway: true);
                }
            }
        }

        /// <summary>
        /// State-dependent font family. SetFontFamily writes the native FontFamily index for each
        /// state.
        /// </summary>
        internal Selector<string> FontFamilySelector
        {
            get
            {
                return GetSelector(selectorData?.FontFamily, FontFamilyProperty);
            }
            set
            {
                selectorData?.FontFamily?.Reset(this);

                if (value == null)
                {
                    return;
                }

                if (value.HasAll())
                {
                    SetFontFamily(value.All);
                }
                else
                {
                    EnsureSelectorData().FontFamily = new TriggerableSelector<string>(this, value, SetFontFamily, throwAway: true);
                }
            }
        }

        /// <summary>
        /// State-dependent point size. SetPointSize writes the raw float natively, skipping the
        /// userPointSize, enlarge and scale-factor handling that the public PointSize setter
        /// applies.
        /// </summary>
        internal Selector<float?> PointSizeSelector
        {
            get
            {
                return GetSelector(selectorData?.PointSize, PointSizeProperty);
            }
            set
            {
                selectorData?.PointSize?.Reset(this);

                if (value == null)
                {
                    return;
                }

                if (value.HasAll())
                {
                    SetPointSize(value.All);
                }
                else
                {
                    EnsureSelectorData().PointSize = new TriggerableSelector<float?>(this, value, SetPointSize, throwAway: true);
                }
            }
        }

        /// <summary>
        /// Returns the stored selector when one exists. Otherwise it reads the current native text
        /// color into a new Color and wraps it, and returns null when the native read fails.
        /// </summary>
        internal Selector<Color> TextColorSelector
        {
            get
            {
                Selector<Color> selectorData = this.selectorData?.TextColor?.Get();
                if (selectorData != null)
                {
                    return selectorData;
                }

                Color color = new Color();
                // A null result from GetProperty falls through to false and is handled like a
                // failed read.
                bool success = GetProperty(TextLabel.Property.TextColor)?.Get(color) ?? false;

                if (!success)
                {
                    return null;
                }

                return new Selector<Color>(color);
            }
            set
            {
                selectorData?.TextColor?.Reset(this);

                if (value == null)
                {
                    return;
                }

                if (value.HasAll())
                {
                    SetTextColor(value.All);
                }
                else
                {
                    EnsureSelectorData().TextColor = new TriggerableSelector<Color>(this, value, SetTextColor, throwAway: true);
                }
            }
        }

        internal Selector<float?> PixelSizeSelector
        {
            get
            {
                return GetSelector(selectorData?.PixelSize, PixelSizeProperty);
            }
            set
            {
                selectorData?.PixelSize?.Reset(this);

                if (value == null)
                {
                    return;
                }

                if (value.HasAll())
                {
                    SetPixelSize(value.All);
                }
                else
                {
                    EnsureSelectorData().PixelSize = new TriggerableSelector<float?>(this, value, SetPixelSize, throwAway: true);
                }
            }
        }

        /// <summary>
        /// Same reset-then-apply sequence as the other selectors. This is the only selector here
        /// created with throwAway set to false.
        /// </summary>
        internal Selector<TextShadow> TextShadowSelector
        {
            get
            {
                return GetSelector(selectorData?.TextShadow, TextShadowProperty);
            }
            set
            {
                selectorData?.TextShadow?.Reset(this);

                if (value == null)
                {
                    return;
                }

                if (value.HasAll())
                {
                    SetTextShadow(value.All);
                }
                else
                {
                    EnsureSelectorData().TextShadow = new TriggerableSelector<TextShadow>(this, value, SetTextShadow, throwAway: false);
                }
            }
        }

        /// <summary>
        /// Null values are skipped, so a state without a value leaves the current text in place.
        /// Other values go through the translatableText setter and its resource lookup.
        /// </summary>
        private void SetTranslatableText(string value)
        {
            if (value != null)
            {
                translatableText = value;
            }
        }

        /// <summary>
        /// Writes straight to the native TEXT index without going through TextProperty, so the
        /// alignment and overflow updates in that property's callback do not run.
        /// </summary>
        private void SetText(string value)
        {
            if (value != null)
            {
                Actor.InternalSetPropertyString(SwigCPtr, TextBox.Property.TEXT, value);
            }
        }

        private void SetFontFamily(string value)
        {
            if (value != null)
            {
                Actor.InternalSetPropertyString(SwigCPtr, TextBox.Property.FontFamily, value);
            }
        }

        private void SetTextColor(Color value)
        {
            if (value != null)
            {
                Actor.InternalSetPropertyVector4(SwigCPtr, TextBox.Property.TextColor, value.SwigCPtr);
            }
        }

        /// <summary>
        /// An empty nullable is ignored. Only a real value reaches the native PointSize index, in
        /// native units and without scaling.
        /// </summary>
        private void SetPointSize(float? value)
        {
            if (value.HasValue)
            {
                Actor.InternalSetPropertyFloat(SwigCPtr, TextBox.Property.PointSize, value.Value);
            }
        }

        private void SetPixelSize(float? value)
        {
            if (value.HasValue)
            {
                Actor.InternalSetPropertyFloat(SwigCPtr, TextBox.Property.PixelSize, value.Value);
            }
        }

        /// <summary>
        /// Converts the TextShadow to a PropertyValue and writes it to the same native SHADOW index
        /// that the Shadow map uses.
        /// </summary>
        private void SetTextShadow(TextShadow value)
        {
            if (value != null)
            {
                SetProperty(TextBox.Property.SHADOW, TextShadow.ToPropertyValue(value));
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null handle. Otherwise it looks up the managed object
        /// registered for the handle's native pointer and returns it as a TextLabel, or null when
        /// it is some other type. A pending SWIG exception is rethrown before returning.
        /// </summary>
        private static TextLabel DownCast(BaseHandle handle)
        {
            if (null == handle)
            {
                throw new global::System.ArgumentNullException("handle");
            }

            TextLabel ret = Registry.GetManagedBaseHandleFromNativePtr(handle) as TextLabel;
            if (NDalicPINVOKE.SWIGPendingException.Pending) throw NDalicPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <debug>
        /// description : Release the swigcptr of the object of the Tizen.NUI.BaseComponents.TextLabel
        /// </debug>
        protected override void ReleaseSwigCPtr(global::System.Runtime.InteropServices.HandleRef swigCPtr)
        {
            // Deletes the native text label, the same kind of object the public constructor
            // creates with TextLabel.New.
            Tizen.NUI.Interop.TextLabel.DeleteTextLabel(swigCPtr);
        }

        protected override Tizen.NUI.BaseComponents.ViewStyle CreateViewStyle()
        {
            return new TextLabelStyle();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }

        /// <summary>
        /// Runs on each system locale change. It looks up the stored resource id again for the new
        /// language and passes the result straight to Text, without the empty-string substitution
        /// used by the translatableText setter.
        /// </summary>
        private void SystemSettings_LocaleLanguageChanged(object sender, Tizen.System.LocaleLanguageChangedEventArgs e)
        {
            CultureInfo cultureInfo = LanguageUtil.ConvertTizenLocaleToCultureInfo(SystemSettings.LocaleLanguage);
            Text = NUIApplication.MultilingualResourceManager?.GetString(textLabelSid, cultureInfo);
        }

        /// <summary>
        /// Runs when the system font size changes while FontSizeScale is -1. It converts the new
        /// size to a scale and writes only the bindable value, so the fontSizeScale field keeps -1.
        /// </summary>
        private void SystemSettingsFontSizeChanged(object sender, FontSizeChangedEventArgs e)
        {
            float scaleValue = TextUtils.GetFontSizeScale(e.Value);
            SetValue(FontSizeScaleProperty, scaleValue);
        }
        /// <summary>
        /// Subscribes at most once. If subscribing throws, the error is logged and the flag stays
        /// false, so a later call to FontSizeScale = -1 tries again.
        /// </summary>
        private void addFontSizeChangedCallback()
        {
            if (hasFontSizeChangedCallback == false)
            {
                try
                {
                    SystemSettings.FontSizeChanged += SystemSettingsFontSizeChanged;
                    hasFontSizeChangedCallback = true;
                }
                catch (Exception e)
                {
                   FluxLogger.ErrorP("%s1", s1: e.Message);
                   hasFontSizeChangedCallback = false;
                }
            }
        }
        /// <summary>
        /// Unsubscribes only when the flag says the handler is attached. If that throws, the flag
        /// stays true.
        /// </summary>
        private void removeFontSizeChangedCallback()
        {
            if (hasFontSizeChangedCallback == true)
            {
                try
                {
                    SystemSettings.FontSizeChanged -= SystemSettingsFontSizeChanged;
                    hasFontSizeChangedCallback = false;
                }
                catch (Exception e)
                {
                   FluxLogger.ErrorP("%s1", s1: e.Message);
                   hasFontSizeChangedCallback = true;
                }
            }
        }

        /// <summary>
        /// Native property indices, each read once from the native text-label interop when the type
        /// is initialized. Every direct native read and write in TextBox addresses properties
        /// through these fields, so TextBox shares the text label's property set.
        /// </summary>
        internal class Property
        {
            internal static readonly int TEXT = Tizen.NUI.Interop.TextLabel.TextGet();
            internal static readonly int FontFamily = Tizen.NUI.Interop.TextLabel.FontFamilyGet();
            internal static readonly int FontStyle = Tizen.NUI.Interop.TextLabel.FontStyleGet();
            internal static readonly int PointSize = Tizen.NUI.Interop.TextLabel.PointSizeGet();
            internal static readonly int MultiLine = Tizen.NUI.Interop.TextLabel.MultiLineGet();
            internal static readonly int HorizontalAlignment = Tizen.NUI.Interop.TextLabel.HorizontalAlignmentGet();
            internal static readonly int VerticalAlignment = Tizen.NUI.Interop.TextLabel.VerticalAlignmentGet();
            internal static readonly int TextColor = Tizen.NUI.Interop.TextLabel.TextColorGet();
            internal static readonly int EnableMarkup = Tizen.NUI.Interop.TextLabel.EnableMarkupGet();
            internal static readonly int EnableAutoScroll = Tizen.NUI.Interop.TextLabel.EnableAutoScrollGet();
            internal static readonly int AutoScrollSpeed = Tizen.NUI.Interop.TextLabel.AutoScrollSpeedGet();
            internal static readonly int AutoScrollLoopCount = Tizen.NUI.Interop.TextLabel.AutoScrollLoopCountGet();
            internal static readonly int AutoScrollGap = Tizen.NUI.Interop.TextLabel.AutoScrollGapGet();
            internal static readonly int LineSpacing = Tizen.NUI.Interop.TextLabel.LineSpacingGet();
            internal static readonly int UNDERLINE = Tizen.NUI.Interop.TextLabel.UnderlineGet();
            internal static readonly int SHADOW = Tizen.NUI.Interop.TextLabel.ShadowGet();
            internal static readonly int EMBOSS = Tizen.NUI.Interop.TextLabel.EmbossGet();
            internal static readonly int OUTLINE = Tizen.NUI.Interop.TextLabel.OutlineGet();
            internal static readonly int PixelSize = Tizen.NUI.Interop.TextLabel.PixelSizeGet();
            internal static readonly int ELLIPSIS = Tizen.NUI.Interop.TextLabel.EllipsisGet();
            internal static readonly int AutoScrollStopMode = Tizen.NUI.Interop.TextLabel.AutoScrollStopModeGet();
            internal static readonly int AutoScrollLoopDelay = Tizen.NUI.Interop.TextLabel.AutoScrollLoopDelayGet();
            internal static readonly int LineCount = Tizen.NUI.Interop.TextLabel.LineCountGet();
            internal static readonly int LineWrapMode = Tizen.NUI.Interop.TextLabel.LineWrapModeGet();
            internal static readonly int TextDirection = Tizen.NUI.Interop.TextLabel.TextDirectionGet();
            internal static readonly int VerticalLineAlignment = Tizen.NUI.Interop.TextLabel.VerticalLineAlignmentGet();
            internal static readonly int MatchSystemLanguageDirection = Tizen.NUI.Interop.TextLabel.MatchSystemLanguageDirectionGet();
            internal static readonly int TextFit = Tizen.NUI.Interop.TextLabel.TextFitGet();
            internal static readonly int MinLineSize = Tizen.NUI.Interop.TextLabel.MinLineSizeGet();
            internal static readonly int FontSizeScale = Tizen.NUI.Interop.TextLabel.FontSizeScaleGet();
            internal static readonly int EllipsisPosition = Tizen.NUI.Interop.TextLabel.EllipsisPositionGet();
        }
    }
}
