/*
 * Exposes TextBox, a control built on a native text label. Most settings are bindable properties
 * whose change callbacks write to the native object and whose default creators read the native
 * value back. On top of that it implements overflow options 1 to 6. Assigning OverflowOption
 * switches ellipsis, text fit, wrap sizing or auto scroll. Later changes to text, size, point
 * size, enlarge mode, scale factor or component state run the matching update again. Point size is
 * kept in units and converted to the native size through the display scale factor, the enlarge
 * multiplier and the graphics scaling factor.
 */
using Tizen.TV.FLUX;
using System;
using System.ComponentModel;
using Tizen.System;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Text;
using Tizen.NUI.Binding;
using Tizen.NUI.Binding.Internals;
using Actor = Tizen.NUI.Interop.Actor;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A control for showing a single line of text.
    /// </summary>
    public partial class TextBox : Component
    {
        /// <summary>
        /// Bindable property of the Translatable Text in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TranslatableTextProperty =
            BindableProperty.Create(nameof(TranslatableText), typeof(string), typeof(TextBox), string.Empty, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // A Selector value is handed to TranslatableTextSelector. A plain string first
                // drops any earlier selector, then is resolved through SetTranslatableText. The
                // overflow update runs afterwards because the translated text can change the
                // natural size.
                TextBox view = (TextBox)bindable;
                Selector<string> selectorVariable = newValue as Selector<string>;
                if (selectorVariable != null)
                {
                    view.TranslatableTextSelector = selectorVariable;
                }
                else
                {
                    view.selectorData?.TranslatableText?.Reset(view);
                    view.SetTranslatableText((string)newValue);
                }
                view.UpdateBoxSizeRelatedOverflowOption();
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                // Returns the stored resource id, not the translated text currently shown.
                return view.translatableText;
            });

        /// <summary>
        /// Bindable property of the Text in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TextBox), string.Empty, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // A Selector value goes to TextSelector. A plain string resets any selector and is
                // written to the native object through SetText.
                TextBox view = (TextBox)bindable;
                Selector<string> selectorVariable = newValue as Selector<string>;
                if (selectorVariable != null)
                {
                    view.TextSelector = selectorVariable;
                }
                else
                {
                    view.selectorData?.Text?.Reset(view);
                    view.SetText((string)newValue);
                }

                view.NotifyPropertyChanged("TextProperty");

                // The order matters: the overflow update first resizes for wrap or restarts
                // scrolling against the new natural width. SetHorizontalAlignment then reapplies
                // forced left or right alignment, because the new text may have a different
                // direction.
                view.UpdateBoxSizeRelatedOverflowOption();
                view.SetHorizontalAlignment();
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                // Without a stored value, the text is read from the native object.
                return Actor.InternalGetPropertyString(view.SwigCPtr, TextBox.Property.TEXT);
            });

        /// <summary>
        /// Bindable property of the Font Family in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create("TextWeight", typeof(string), typeof(TextBox), string.Empty, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Registered under the name "TextWeight", the same name the public TextWeight
                // wrapper uses and the key ApplyWeight looks for in the focused state. Plain
                // strings reset any selector and go to SetFontFamily.
                TextBox view = (TextBox)bindable;
                Selector<string> selectorVariable = newValue as Selector<string>;
                if (selectorVariable != null)
                {
                    view.FontFamilySelector = selectorVariable;
                }
                else
                {
                    view.selectorData?.FontFamily?.Reset(view);
                    view.SetFontFamily((string)newValue);
                }

                view.NotifyPropertyChanged("FontFamilyProperty");
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyString(view.SwigCPtr, TextBox.Property.FontFamily);
            });

        /// <summary>
        /// Bindable property of the PointSize in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PointSizeProperty =
            BindableProperty.Create("PointSize", typeof(float), typeof(TextBox), 0.0f, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Writes the float directly to the native object. The public PointSize property
                // does not use this property: it keeps its own userPointSize and calls
                // UpdatePointSize instead.
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    Actor.InternalSetPropertyFloat(view.SwigCPtr, TextBox.Property.PointSize, (float)newValue);
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyFloat(view.SwigCPtr, TextBox.Property.PointSize);
            });

        /// <summary>
        /// Bindable property of the MultiLine in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MultiLineProperty =
            BindableProperty.Create("MultiLine", typeof(bool), typeof(TextBox), false, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    Actor.InternalSetPropertyBool(view.SwigCPtr, TextBox.Property.MultiLine, (bool)newValue);
                    view.NotifyPropertyChanged("MultiLineProperty");
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyBool(view.SwigCPtr, TextBox.Property.MultiLine);
            });

        /// <summary>
        /// Bindable property of the Horizontal Alignment in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty HorizontalAlignmentProperty =
            BindableProperty.Create("HorizontalAlignment", typeof(HorizontalAlignment), typeof(TextBox), HorizontalAlignment.Begin, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // The alignment is sent to the native object as the enum's description string, not
                // its number. The default creator reads that string back and maps it to the enum
                // by description.
                TextBox view = (TextBox)bindable;
                string stringValue = "";
                if (newValue != null)
                {
                    //set value of old version for backward compatibility
                    stringValue = EnumHelper.GetDescription<HorizontalAlignment>((HorizontalAlignment)newValue);
                    Actor.InternalSetPropertyString(view.SwigCPtr, TextBox.Property.HorizontalAlignment, stringValue);
                    view.NotifyPropertyChanged("HorizontalAlignmentProperty");
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                string horizontalAlignment = Actor.InternalGetPropertyString(view.SwigCPtr, TextBox.Property.HorizontalAlignment);
                return EnumHelper.GetValueByDescription<HorizontalAlignment>(horizontalAlignment);
            });

        /// <summary>
        /// Bindable property of the Vertical Alignment in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty VerticalAlignmentProperty =
            BindableProperty.Create("VerticalAlignment", typeof(VerticalAlignment), typeof(TextBox), VerticalAlignment.Bottom, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Uses the same description-string mapping as horizontal alignment, in both
                // directions.
                TextBox view = (TextBox)bindable;
                string stringValue = "";
                if (newValue != null)
                {
                    //set value of old version for backward compatibility
                    stringValue = EnumHelper.GetDescription<VerticalAlignment>((VerticalAlignment)newValue);
                    Actor.InternalSetPropertyString(view.SwigCPtr, TextBox.Property.VerticalAlignment, stringValue);
                    view.NotifyPropertyChanged("VerticalAlignmentProperty");
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                string verticalAlignment = Actor.InternalGetPropertyString(view.SwigCPtr, TextBox.Property.VerticalAlignment);
                return EnumHelper.GetValueByDescription<VerticalAlignment>(verticalAlignment);
            });

        /// <summary>
        /// The theme color name of the element. "TextColor"
        /// </summary>
        public const string TextThemeColor = "TextColor";

        /// <summary>
        /// The theme color name of the outstroke.
        /// </summary>
        public const string OutStrokeThemeColor = "OutStrokeColorInternal";

        /// <summary>
        /// Overflow option: ellipsis.
        /// </summary>
        public const int OverFlowOption1 = 1;

        /// <summary>
        /// Overflow option: fit text.
        /// </summary>
        public const int OverFlowOption2 = 2;

        /// <summary>
        /// Overflow option: wrap.
        /// </summary>
        public const int OverFlowOption3 = 3;

        /// <summary>
        /// Overflow option: scroll on focus.
        /// </summary>
        public const int OverFlowOption4 = 4;

        /// <summary>
        /// Overflow option: always scroll.
        /// </summary>
        public const int OverFlowOption5 = 5;

        /// <summary>
        /// Overflow option: fit text with larger steps.
        /// </summary>
        public const int OverFlowOption6 = 6;

        /// <summary>
        /// Bindable property of the Color in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(TextThemeColor, typeof(Color), typeof(TextBox), null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Registered under TextThemeColor, the same name that SetColorByPropertyInternal
                // matches, so theme color updates for "TextColor" and this property share one key.
                TextBox view = (TextBox)bindable;

                if (newValue is Selector<Color> selectorVariable)
                {
                    view.TextColorSelector = selectorVariable;
                }
                else
                {
                    view.selectorData?.TextColor?.Reset(view);
                    view.SetTextColor((Color)newValue);
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                // Reuses one cached Color and refills it from the native value on every read.
                // Repeated reads therefore return the same instance with current values.
                if (view.internalTextColor == null)
                {
                    view.internalTextColor = new Tizen.NUI.Color(0.0f, 0.0f, 0.0f, 0.0f);
                }

                Tizen.NUI.Interop.Actor.InternalRetrievingPropertyVector4(view.SwigCPtr, TextBox.Property.TextColor, view.internalTextColor.SwigCPtr);
                return view.internalTextColor;
            });
        /// <summary>
        /// Bindable property of the EnableMarkup in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty EnableMarkupProperty =
            BindableProperty.Create("EnableMarkup", typeof(bool), typeof(TextBox), false, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    Actor.InternalSetPropertyBool(view.SwigCPtr, TextBox.Property.EnableMarkup, (bool)newValue);
                    view.NotifyPropertyChanged("EnableMarkupProperty");
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyBool(view.SwigCPtr, TextBox.Property.EnableMarkup);
            });

        /// <summary>
        /// Bindable property of the EnableAutoScroll in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty EnableAutoScrollProperty =
            BindableProperty.Create("EnableAutoScroll", typeof(bool), typeof(TextBox), false, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // StartTextScroll and StopTextScroll toggle this property. Its callback writes the
                // native flag and notifies under "EnableAutoScrollProperty".
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    Actor.InternalSetPropertyBool(view.SwigCPtr, TextBox.Property.EnableAutoScroll, (bool)newValue);
                    view.NotifyPropertyChanged("EnableAutoScrollProperty");
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyBool(view.SwigCPtr, TextBox.Property.EnableAutoScroll);
            });

        /// <summary>
        /// Bindable property of the AutoScrollSpeed in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AutoScrollSpeedProperty =
            BindableProperty.Create("AutoScrollSpeed", typeof(int), typeof(TextBox), 0, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    Actor.InternalSetPropertyInt(view.SwigCPtr, TextBox.Property.AutoScrollSpeed, (int)newValue);
                    view.NotifyPropertyChanged("AutoScrollSpeedProperty");
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyInt(view.SwigCPtr, TextBox.Property.AutoScrollSpeed);
            });

        /// <summary>
        /// Bindable property of the AutoScrollLoopCount in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AutoScrollLoopCountProperty =
            BindableProperty.Create("AutoScrollLoopCount", typeof(int), typeof(TextBox), 0, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // StartTextScroll sets this to 0 each time it turns scrolling on.
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    Actor.InternalSetPropertyInt(view.SwigCPtr, TextBox.Property.AutoScrollLoopCount, (int)newValue);
                    view.NotifyPropertyChanged("AutoScrollLoopCountProperty");
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyInt(view.SwigCPtr, TextBox.Property.AutoScrollLoopCount);
            });

        /// <summary>
        /// Bindable property of the AutoScrollGap in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AutoScrollGapProperty =
            BindableProperty.Create("AutoScrollGap", typeof(float), typeof(TextBox), 0.0f, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    Actor.InternalSetPropertyFloat(view.SwigCPtr, TextBox.Property.AutoScrollGap, (float)newValue);
                    view.NotifyPropertyChanged("AutoScrollGapProperty");
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyFloat(view.SwigCPtr, TextBox.Property.AutoScrollGap);
            });

        /// <summary>
        /// Bindable property of the AutoScrollLoopDelay in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AutoScrollLoopDelayProperty =
            BindableProperty.Create("AutoScrollLoopDelay", typeof(float), typeof(TextBox), 0.0f, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    Actor.InternalSetPropertyFloat(view.SwigCPtr, TextBox.Property.AutoScrollLoopDelay, (float)newValue);
                    view.NotifyPropertyChanged("AutoScrollLoopDelayProperty");
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyFloat(view.SwigCPtr, TextBox.Property.AutoScrollLoopDelay);
            });

        /// <summary>
        /// Bindable property of the LineWrapMode in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty LineWrapModeProperty =
            BindableProperty.Create("LineWrapMode", typeof(LineWrapModes), typeof(TextBox), LineWrapModes.Word, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // Sends the position of the LineWrapModes member as an int (Word 0, Character
                    // 1, Hyphenation 2, Mixed 3). The default creator casts the native int back
                    // the same way.
                    Actor.InternalSetPropertyInt(view.SwigCPtr, TextBox.Property.LineWrapMode, (int)newValue);
                    view.NotifyPropertyChanged("LineWrapModeProperty");
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return (LineWrapModes)(Actor.InternalGetPropertyInt(view.SwigCPtr, TextBox.Property.LineWrapMode));
            });

        /// <summary>
        /// Bindable property of the Shadow offset in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ShadowOffsetProperty =
            BindableProperty.Create("ShadowOffset", typeof(Vector2), typeof(TextBox), null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // Hands the vector to InternalShadowOffset, which merges it into the native
                    // shadow map.
                    view.InternalShadowOffset = (Vector2)newValue;
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return view.InternalShadowOffset;
            });

        /// <summary>
        /// The theme color name of the element including markup.
        /// </summary>
        public const string TextShadowThemeColor = "ShadowColor";

        /// <summary>
        /// Bindable property of the Shadow color in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ShadowColorProperty =
            BindableProperty.Create(TextShadowThemeColor, typeof(Vector4), typeof(TextBox), null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Registered under TextShadowThemeColor ("ShadowColor"). Non-null values go to
                // InternalShadowColor, which merges the color into the native shadow map.
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    view.InternalShadowColor = (Vector4)newValue;
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return view.InternalShadowColor;
            });

        /// <summary>
        /// Bindable property of the Enable underline in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty UnderlineEnabledProperty =
            BindableProperty.Create("UnderlineEnabled", typeof(bool), typeof(TextBox), false, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // Merged into the native underline map as its "enable" key.
                    view.InternalUnderlineEnabled = (bool)newValue;
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return view.InternalUnderlineEnabled;
            });

        /// <summary>
        /// Bindable property of the FontStyle in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty FontStyleProperty =
            BindableProperty.Create("FontStyle", typeof(PropertyMap), typeof(TextBox), null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    view.SetProperty(TextBox.Property.FontStyle, new PropertyValue((PropertyMap)newValue));
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                PropertyMap propertyMap = new PropertyMap();

                // Each default read builds a new map and fills it from the native FontStyle index.
                view.GetProperty(TextBox.Property.FontStyle).Get(propertyMap);
                return propertyMap;
            });

        /// <summary>
        /// Bindable property of the LineSpacing in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty LineSpacingProperty =
            BindableProperty.Create("LineSpacing", typeof(int), typeof(TextBox), 0, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    Actor.InternalSetPropertyInt(view.SwigCPtr, TextBox.Property.LineSpacing, (int)newValue);
                    view.NotifyPropertyChanged("LineSpacingProperty");
                    // Line spacing changes the text height, so under wrap option 3 the box size is
                    // recalculated right away.
                    if (view.overflowOption == 3)
                    {
                        view.UpdateSizeForWrap();
                    }
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyInt(view.SwigCPtr, TextBox.Property.LineSpacing);
            });

        /// <summary>
        /// Bindable property of the Underline in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty UnderlineProperty =
            BindableProperty.Create("Underline", typeof(PropertyMap), typeof(TextBox), null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // The whole map replaces the native underline value. The Internal underline
                    // setters rely on this after merging.
                    view.SetProperty(TextBox.Property.UNDERLINE, new PropertyValue((PropertyMap)newValue));
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                PropertyMap propertyMap = new PropertyMap();

                view.GetProperty(TextBox.Property.UNDERLINE).Get(propertyMap);
                return propertyMap;
            });

        /// <summary>
        /// Bindable property of the Shadow in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty ShadowProperty =
            BindableProperty.Create("Shadow", typeof(PropertyMap), typeof(TextBox), null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // Receives merged shadow maps from the InternalShadow setters and from the
                    // Shadow wrapper.
                    view.SetProperty(TextBox.Property.SHADOW, new PropertyValue((PropertyMap)newValue));
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                PropertyMap propertyMap = new PropertyMap();

                view.GetProperty(TextBox.Property.SHADOW).Get(propertyMap);
                return propertyMap;
            });

        /// <summary>
        /// Bindable property of the TextShadow in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty TextShadowProperty =
            BindableProperty.Create("TextShadow", typeof(TextShadow), typeof(TextBox), null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // A Selector goes to TextShadowSelector. Anything else resets that selector and
                // goes to SetTextShadow.
                TextBox view = (TextBox)bindable;
                Selector<TextShadow> selectorVariable = newValue as Selector<TextShadow>;
                if (selectorVariable != null)
                {
                    view.TextShadowSelector = selectorVariable;
                }
                else
                {
                    view.selectorData?.TextShadow?.Reset(view);
                    view.SetTextShadow((TextShadow)newValue);
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                PropertyMap propertyMap = new PropertyMap();
                view.GetProperty(TextBox.Property.SHADOW).Get(propertyMap);
                // An empty native shadow map is reported as null rather than as an empty
                // TextShadow.
                return propertyMap.Empty() ? null : new TextShadow(propertyMap);
            });

        /// <summary>
        /// Bindable property of the Emboss in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty EmbossProperty =
            BindableProperty.Create("Emboss", typeof(string), typeof(TextBox), string.Empty, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    Actor.InternalSetPropertyString(view.SwigCPtr, TextBox.Property.EMBOSS, (string)newValue);
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyString(view.SwigCPtr, TextBox.Property.EMBOSS);
            });

        /// <summary>
        /// Bindable property of the Outline in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty OutlineProperty =
            BindableProperty.Create("Outline", typeof(PropertyMap), typeof(TextBox), null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // UpdateOutStroke is the writer here: it sends color, width and offset
                    // together as one map.
                    view.SetProperty(TextBox.Property.OUTLINE, new PropertyValue((PropertyMap)newValue));
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                PropertyMap propertyMap = new PropertyMap();

                view.GetProperty(TextBox.Property.OUTLINE).Get(propertyMap);
                return propertyMap;
            });

        /// <summary>
        /// Bindable property of the PixelSize in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty PixelSizeProperty =
            BindableProperty.Create("PixelSize", typeof(float), typeof(TextBox), 0.0f, propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Pixel size follows the selector pattern: a selector goes to PixelSizeSelector,
                // while a plain float resets it and is written through SetPixelSize.
                TextBox view = (TextBox)bindable;
                Selector<float?> selectorVariable = newValue as Selector<float?>;
                if (selectorVariable != null)
                {
                    view.PixelSizeSelector = selectorVariable;
                }
                else
                {
                    view.selectorData?.PixelSize?.Reset(view);
                    view.SetPixelSize((float?)newValue);
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyFloat(view.SwigCPtr, TextBox.Property.PixelSize);
            });

        /// <summary>
        /// Bindable property of the Ellipsis in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty EllipsisProperty =
            BindableProperty.Create("Ellipsis", typeof(bool), typeof(TextBox), false, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // Overflow option 1 sets this to true through the Ellipsis wrapper.
                    Actor.InternalSetPropertyBool(view.SwigCPtr, TextBox.Property.ELLIPSIS, (bool)newValue);
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyBool(view.SwigCPtr, TextBox.Property.ELLIPSIS);
            });

        /// <summary>
        /// Bindable property of the EllipsisPosition in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty EllipsisPositionProperty =
            BindableProperty.Create("EllipsisPosition", typeof(EllipsisPosition), typeof(TextBox), EllipsisPosition.End, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    Actor.InternalSetPropertyInt(view.SwigCPtr, TextBox.Property.EllipsisPosition, (int)newValue);
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return (EllipsisPosition)(Actor.InternalGetPropertyInt(view.SwigCPtr, TextBox.Property.EllipsisPosition));
            });

        /// <summary>
        /// Bindable property of the AutoScrollStopMode in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty AutoScrollStopModeProperty =
            BindableProperty.Create("AutoScrollStopMode", typeof(AutoScrollStopMode), typeof(TextBox), AutoScrollStopMode.FinishLoop, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // StopTextScroll sets this to Immediate just before turning auto scroll off.
                    Actor.InternalSetPropertyInt(view.SwigCPtr, TextBox.Property.AutoScrollStopMode, (int)newValue);
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                // Reads the native value as a string and maps it to the enum by description.
                string autoScrollStopMode = Actor.InternalGetPropertyString(view.SwigCPtr, TextBox.Property.AutoScrollStopMode);
                return EnumHelper.GetValueByDescription<AutoScrollStopMode>(autoScrollStopMode);
            });

        /// <summary>
        /// Bindable property of the VerticalLineAlignment in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty VerticalLineAlignmentProperty =
            BindableProperty.Create("VerticalLineAlignment", typeof(VerticalLineAlignment), typeof(TextBox), VerticalLineAlignment.Bottom, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    Actor.InternalSetPropertyInt(view.SwigCPtr, TextBox.Property.VerticalLineAlignment, (int)newValue);
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return (VerticalLineAlignment)(Actor.InternalGetPropertyInt(view.SwigCPtr, TextBox.Property.VerticalLineAlignment));
            });

        /// <summary>
        /// Bindable property of the MatchSystemLanguageDirection in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty MatchSystemLanguageDirectionProperty =
            BindableProperty.Create("MatchSystemLanguageDirection", typeof(bool), typeof(TextBox), false, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // SetTextAlwaysAlignLeft, SetTextAlwaysAlignRight and SetHorizontalAlignment
                    // turn this off so the alignment they choose is kept. Initialize turns it on.
                    Actor.InternalSetPropertyBool(view.SwigCPtr, TextBox.Property.MatchSystemLanguageDirection, (bool)newValue);
                    view.NotifyPropertyChanged("MatchSystemLanguageDirectionProperty");
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyBool(view.SwigCPtr, TextBox.Property.MatchSystemLanguageDirection);
            });

        /// <summary>
        /// Bindable property of the TextFit in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty TextFitProperty =
            BindableProperty.Create("TextFit", typeof(PropertyMap), typeof(TextBox), null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // TextFitPropertyMap and TextFitDisablePropertyMap send complete maps here.
                    view.SetProperty(TextBox.Property.TextFit, new PropertyValue((PropertyMap)newValue));
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                PropertyMap propertyMap = new PropertyMap();

                view.GetProperty(TextBox.Property.TextFit).Get(propertyMap);
                return propertyMap;
            });

        /// <summary>
        /// Bindable property of the MinLineSize in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty MinLineSizeProperty =
            BindableProperty.Create("MinLineSize", typeof(float), typeof(TextBox), 0f, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // Receives the pixel height computed by MinLineSize from its unit table.
                    Actor.InternalSetPropertyFloat(view.SwigCPtr, TextBox.Property.MinLineSize, (float)newValue);
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyFloat(view.SwigCPtr, TextBox.Property.MinLineSize);
            });

        /// <summary>
        /// Bindable property of the FontSizeScale in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty FontSizeScaleProperty =
            BindableProperty.Create("FontSizeScale", typeof(float), typeof(TextBox), 0f, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // Receives the resolved scale from the FontSizeScale setter or from the system
                    // font-size handler, never the -1 marker.
                    Actor.InternalSetPropertyFloat(view.SwigCPtr, TextBox.Property.FontSizeScale, (float)newValue);
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return Actor.InternalGetPropertyFloat(view.SwigCPtr, TextBox.Property.FontSizeScale);
            });

        /// <summary>
        /// Bindable property of the Underline color in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty UnderlineColorProperty =
            BindableProperty.Create("UnderlineColor", typeof(Vector4), typeof(TextBox), null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // Non-null values are merged into the native underline map as its "color" key
                    // by InternalUnderlineColor.
                    view.InternalUnderlineColor = (Vector4)newValue;
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return view.InternalUnderlineColor;
            });

        /// <summary>
        /// Bindable property of the Underline height in the text box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty UnderlineHeightProperty =
            BindableProperty.Create("UnderlineHeight", typeof(int), typeof(TextBox), 0, propertyChanged: (bindable, oldValue, newValue) =>
            {
                TextBox view = (TextBox)bindable;
                if (newValue != null)
                {
                    // UnderlineThickness writes an int here, and InternalUnderlineHeight merges it
                    // into the underline map as "height".
                    view.InternalUnderlineHeight = (int)newValue;
                }
            }, defaultValueCreator: (bindable) =>
            {
                TextBox view = (TextBox)bindable;
                return view.InternalUnderlineHeight;
            });

        /// <summary>
        /// Constructor of the TextBox class.
        /// </summary>
        /// <param name="preset">Preset name</param>
        public TextBox(string preset = "C_TextBoxSingleLine_01") : base(preset, Tizen.NUI.Interop.TextLabel.New(), true)
        {
            // The base receives the preset name and a newly created native text label. Initialize
            // then applies the defaults, so they take effect after the base setup has finished.
            Initialize();
        }

        /// <summary>
        /// Null until the first state-dependent selector is applied. Dispose resets it on explicit
        /// disposal.
        /// </summary>
        private TextLabelSelectorData selectorData;

        /// <summary>
        /// The combined managed handlers for TextFitChanged. The native signal is connected while
        /// this is non-null.
        /// </summary>
        private EventHandler textFitChangedEventHandler;
        /// <summary>
        /// Holds the callback delegate passed to the native signal, so the same instance can later
        /// be disconnected in the event remover and in Dispose.
        /// </summary>
        private TextFitChangedCallbackDelegate textFitChangedCallbackDelegate;

        /// <summary>
        /// Padding in units as the caller gave it. The setter converts it to pixel padding, and
        /// GetUnitPaddingWidthOffset reads Start plus End from it.
        /// </summary>
        private Extents unitPadding;
        /// <summary>
        /// Cached Color reused by the TextColor getter and by TextColorProperty's default creator.
        /// </summary>
        private Color internalTextColor;

        /// <summary>
        /// The enumeration of TextBox LineWrapMode.
        /// </summary>
        public enum LineWrapModes
        {
            /// <summary>
            /// Each line is wrapped between words.
            /// </summary>
            Word,
            /// <summary>
            /// Each line is wrapped between characters.
            /// </summary>
            Character,
            /// <summary>
            /// Each line is wrapped using hyphenation rules.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            Hyphenation,
            /// <summary>
            /// Two-pass line wrapping. First wrap between words but if there is text which exceeds a line then this text is wrapped between characters.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            Mixed,
        }
        /// <summary>
        /// Override on disposing the component.
        /// </summary>
        /// <param name="type"> Current dispose type.</param>
        protected override void Dispose(DisposeTypes type)
        {
            // A second Dispose call returns at once, so no handler is detached twice.
            if (disposed)
            {
                return;
            }

            // The locale handler is detached for every dispose type, but only when it was
            // attached.
            if (systemlangTextFlag == true)
            {
                SystemSettings.LocaleLanguageChanged -= SystemSettings_LocaleLanguageChanged;
            }

            // Only explicit disposal releases managed links: it resets the selectors, removes the
            // state and size handlers, turns off automatic alignment and removes the text-fit
            // handler.
            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                selectorData?.Reset(this);
                State.PostStateAction -= FocusChangedAction;
                State.PostStateAction -= PressChangedAction;
                State.PostStateAction -= HoverChangedAction;
                SizeChanged -= TextBoxSizeChanged;
                AutoHorizontalAlignmentEnabled = false;
                if (isAddTextFitChanged == true)
                {
                    TextFitChanged -= TextBoxFitChanged;
                }
            }

            // The native signal is disconnected only while the native object still exists and a
            // delegate has been created.
            if (HasBody())
            {
                if (textFitChangedCallbackDelegate != null)
                {
                    TextFitChangedSignal().Disconnect(textFitChangedCallbackDelegate);
                }
            }

            //You must call base.Dispose(type) just before exit.
            base.Dispose(type);
        }

        /// <summary>
        /// Override handler for focus lost event.
        /// </summary>
        public override void OnFocusLost()
        {
            // Routes to the same LostFocus used by FocusChangedAction, which updates the
            // auto-scroll state.
            LostFocus();
        }

        /// <summary>
        /// Override handler for focus gained event.
        /// </summary>
        public override void OnFocusGained()
        {
            // Routes to GainFocus, which only acts under overflow option 4.
            GainFocus();
        }

        /// <summary>
        /// Override on key event.
        /// </summary>
        /// <param name="key">Keyboard input event info.</param>
        /// <returns>True if the keyboard input event to be processed.</returns>
        public override bool OnKey(Key key)
        {
            // Key events are never consumed by the text box.
            return false;
        }

        /// <summary>
        /// Override handler for update layout.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();

            // Assigning userPointSize back to PointSize recomputes the native size with the
            // current scale factor and enlarge setting. The overflow state is refreshed after
            // that.
            PointSize = userPointSize;
            UpdateBoxSizeRelatedOverflowOption();
        }

        /// <summary>
        /// Sets a new color to a view by color name(color property).
        /// </summary>
        /// <param name="property">Color name</param>
        /// <param name="color">A new color to be set in a view</param>
        public override bool SetColorByPropertyInternal(string property, Color color)
        {
            // "TextColor" is applied directly through TextColor. Any other name goes to the base
            // class, and the method returns false when the base does not handle it either.
            switch (property)
            {
                case TextBox.TextThemeColor:
                    TextColor = color;
                    return true;
                default:
                    if (base.SetColorByPropertyInternal(property, color))
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Bindable property of the HorizontalAlignment in the text box.
        /// </summary>
        public HorizontalAlignment HorizontalAlign
        {
            get
            {
                return (HorizontalAlignment)GetValue(HorizontalAlignmentProperty);
            }
            set
            {
                SetValue(HorizontalAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Bindable property of the VerticalAlignment in the text box.
        /// </summary>
        public VerticalAlignment VerticalAlign
        {
            get
            {
                return (VerticalAlignment)GetValue(VerticalAlignmentProperty);
            }
            set
            {
                SetValue(VerticalAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Text Color of text label. 
        /// </summary>
        /// <remarks>
        /// This is deprecated since Tizen 6.0 and will be removed from API9.0.0. 
        /// UX doesn't allow to set ColorTheme in textbox. Therefore, if you set this, this will be not applied. 
        /// </remarks>
        [Obsolete("@Deprecated TextColor is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color TextColor
        {
            get
            {
                // Lazily creates the cached color with OnTextColorChanged as its change callback.
                // It then refreshes the color from the native value on every get.
                if (internalTextColor == null)
                {
                    internalTextColor = new Tizen.NUI.Color(OnTextColorChanged, 0.0f, 0.0f, 0.0f, 0.0f);
                }

                Tizen.NUI.Interop.Actor.InternalRetrievingPropertyVector4(SwigCPtr, TextBox.Property.TextColor, internalTextColor.SwigCPtr);
                return internalTextColor;
            }
            set
            {
                // A null value skips the native write but still raises the change notification.
                if (value != null)
                {
                    Tizen.NUI.Interop.Actor.InternalSetPropertyVector4(SwigCPtr, TextBox.Property.TextColor, value.SwigCPtr);
                }
                NotifyPropertyChanged(TextThemeColor);
            }
        }

        /// <summary>
        /// Shadow color of text label.
        /// </summary>
        /// <remarks>
        /// This is deprecated since Tizen 6.0 and will be removed from API9.0.0. 
        /// UX doesn't allow to set ColorTheme in textbox. Therefore, if you set this, this will be not applied. 
        /// </remarks>
        [Obsolete("@Deprecated ShadowColor is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Tizen.NUI.Color ShadowColor
        {
            get
            {
                // Converts between the Vector4 stored by ShadowColorProperty and Color.
                return (Tizen.NUI.Color)(GetValue(ShadowColorProperty) as Vector4);
            }
            set
            {
                SetValue(ShadowColorProperty, (Vector4)value);
            }
        }

        /// <summary>
        /// Shadow offset of text label.
        /// </summary>
        public Vector2 ShadowOffset
        {
            get
            {
                return GetValue(ShadowOffsetProperty) as Vector2;
            }
            set
            {
                SetValue(ShadowOffsetProperty, value);
            }
        }

        /// <summary>
        /// Outstroke color of text
        /// </summary>
        /// <remarks>
        /// [Deprecation Notice]
        /// Deprecated since API version 8, and It will be removed from API version 11.
        /// </remarks>
        [Obsolete("OutStrokeColor is deprecated, please use ThemeOutStrokeColorPreset or ThemeOutStrokeColorChip instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color OutStrokeColor { get; set; }
        /// <summary>
        /// Its name matches OutStrokeThemeColor. Like the width and offset setters, it stores one
        /// part and rebuilds the whole outline through UpdateOutStroke, so changing any one part
        /// reapplies all three.
        /// </summary>
        internal Color OutStrokeColorInternal
        {
            get
            {
                return outstrokeColor;
            }
            set
            {
                outstrokeColor = value;
                UpdateOutStroke();
            }
        }

        /// <summary>
        /// Outstroke width of text
        /// </summary>
        public float OutStrokeWidth
        {
            get
            {
                return outstrokeWidth;
            }
            set
            {
                outstrokeWidth = value;
                UpdateOutStroke();
            }
        }

        /// <summary>
        /// Outstroke offset of text which represents the direction for outline-effect
        /// </summary>
        public Vector2 OutStrokeOffset
        {
            get
            {
                return outstrokeOffset;
            }
            set
            {
                outstrokeOffset = value;
                UpdateOutStroke();
            }
        }

        /// <summary>
        /// Theme color preset of OutStrokeColor
        /// </summary>
        /// <remarks>
        /// This is deprecated since Tizen 6.0 and will be removed from API9.0.0. 
        /// </remarks>
        [Obsolete("@Deprecated ThemeOutStrokeColorPreset is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeOutStrokeColorPreset
        {
            get
            {
                // Reads and writes the theme entry named by OutStrokeThemeColor.
                return this.ThemeColor[TextBox.OutStrokeThemeColor].ColorPreset;
            }
            set
            {
                this.ThemeColor[TextBox.OutStrokeThemeColor].ColorPreset = value;
            }
        }
        /// <summary>
        /// Theme color chip of OutStrokeColor
        /// </summary>
        /// <remarks>
        /// This is deprecated since Tizen 6.0 and will be removed from API9.0.0. 
        /// </remarks>
        [Obsolete("@Deprecated ThemeOutStrokeColorChip is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeOutStrokeColorChip
        {
            get
            {
                return this.ThemeColor[TextBox.OutStrokeThemeColor].ColorChip;
            }
            set
            {
                this.ThemeColor[TextBox.OutStrokeThemeColor].ColorChip = value;
            }
        }

        /// <summary>
        /// The Delay in seconds between each loop starting.
        /// </summary>
        public float AutoScrollLoopDelay
        {
            get
            {
                return (float)(GetValue(AutoScrollLoopDelayProperty));
            }
            set
            {
                SetValue(AutoScrollLoopDelayProperty, value);
            }
        }

        /// <summary>
        /// Gets the line count of the text label.
        /// </summary>
        public int LineCount
        {
            // Read from the native object on each access. It returns 0 when no value comes back.
            // AdjustHorizontalAlignment and TextBoxHeight use it.
            get
            {
                int lineCount = 0;
                using (PropertyValue propertyValue = GetProperty(TextBox.Property.LineCount))
                {
                    propertyValue?.Get(out lineCount);
                }

                return lineCount;
            }
        }

        /// <summary>
        /// Overflow option
        /// </summary>
        public int OverflowOption
        {
            get
            {
                return overflowOption;
            }
            set
            {
                // The field is stored before SetOverflowOption runs. Helpers such as GainFocus and
                // UpdateAutoTextScroll read the current option during that call. Assigning the
                // same value again reapplies the option.
                overflowOption = value;
                SetOverflowOption(overflowOption);
            }
        }
        /// <summary>
        /// Auto scroll loop count of text label
        /// </summary>
        public int AutoScrollLoopCount
        {
            get
            {
                return (int)(GetValue(AutoScrollLoopCountProperty));
            }
            set
            {
                SetValue(AutoScrollLoopCountProperty, value);
            }
        }

        /// <summary>
        /// Auto scroll enabled for text label
        /// </summary>
        public bool EnableAutoScroll
        {
            get
            {
                return (bool)(GetValue(EnableAutoScrollProperty));
            }
            set
            {
                SetValue(EnableAutoScrollProperty, value);
            }
        }

        /// <summary>
        /// Enable/Disable markup processing.
        /// </summary>
        public bool EnableMarkup
        {
            get
            {
                return (bool)(GetValue(EnableMarkupProperty));
            }
            set
            {
                SetValue(EnableMarkupProperty, value);
            }
        }

        /// <summary>
        /// Multi Line
        /// </summary>
        public bool MultiLine
        {
            get
            {
                return (bool)(GetValue(MultiLineProperty));
            }
            set
            {
                SetValue(MultiLineProperty, value);
            }
        }

        /// <summary>
        /// Bindable property of the translatable text of text box
        /// </summary>
        public string TranslatableText
        {
            get
            {
                return (string)(GetValue(TranslatableTextProperty));
            }
            set
            {
                SetValue(TranslatableTextProperty, value);
            }
        }
        /// <summary>
        /// Bindable property of the text of text box
        /// </summary>
        public string Text
        {
            get
            {
                return (string)(GetValue(TextProperty));
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// Line wrap mode to use when text box exceeds horizontal boundary.
        /// </summary>
        public LineWrapModes LineWrapMode
        {
            get
            {
                return (LineWrapModes)(GetValue(LineWrapModeProperty));
            }
            set
            {
                SetValue(LineWrapModeProperty, value);
            }
        }

        /// <summary>
        /// Point size of text label.
        /// </summary>
        public int PointSize
        {
            get
            {
                // Returns the unit size the caller set, not the scaled size written to the native
                // object.
                return userPointSize;
            }
            set
            {
                userPointSize = value;
                // Converts userPointSize to the native size. For example, 32 at scale factor 1.5
                // gives 48, and a graphics scaling factor of 2 then gives 96. The size-dependent
                // fit and minimum line settings are refreshed as well.
                UpdatePointSize(DisplayMetrics.Instance.ScaleFactor);
            }
        }

        /// <summary>
        /// Sets set ColorTheme in textbox
        /// </summary>
        /// <since_tizen> 6.0 </since_tizen>
        /// <remarks>
        /// Deprecated since Tizen6.0
        /// UX doesn't allow to set ColorTheme in textbox.
        /// Therefore, if you set this, this will be not applied.
        /// But this method works before only 6.0(API 8.8.0)
        /// </remarks>
        /// <privilege>platform</privilege>
        /// <version>1.1.8</version>
        [Obsolete("Deprecated Deprecated since Tizen6.0 UX doesn't allow to set ColorTheme in textbox.Therefore, if you set this, this will be not applied.But this method works before only 6.0(API 8.8.0)\\ningroup Tizen.TV.FLUX.Component\\nbrief Sets set ColorTheme in textbox\\nsince_tizen 6.0\\nversion 1.1.8\\nprivlevel platform\\nprivilege")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ColorTheme { get; set; }

        /// <summary>
        /// Text weight of text label
        /// </summary>
        public string TextWeight
        {
            set
            {
                // Font family stored under the "TextWeight" bindable name. ApplyWeight assigns the
                // focused state's weight through this setter.
                SetValue(FontFamilyProperty, value);
            }
            get
            {
                return (string)(GetValue(FontFamilyProperty));
            }
        }

        /// <summary>
        /// Theme color preset of text color
        /// </summary>
        /// <remarks>
        /// This is deprecated since Tizen 6.0 and will be removed from API9.0.0. 
        /// UX doesn't allow to set ColorTheme in textbox. Therefore, if you set this, this will be not applied. 
        /// </remarks>
        [Obsolete("@Deprecated ThemeTextColorPreset is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeTextColorPreset
        {
            get
            {
                // Reads and writes the theme entry named by TextThemeColor. Initialize fills in
                // defaultTextColorPreset when neither the preset nor the chip is set.
                return this.ThemeColor[TextBox.TextThemeColor].ColorPreset;
            }
            set
            {
                this.ThemeColor[TextBox.TextThemeColor].ColorPreset = value;
            }
        }

        /// <summary>
        /// Theme color chip of text color
        /// </summary>
        /// <remarks>
        /// This is deprecated since Tizen 6.0 and will be removed from API9.0.0. 
        /// UX doesn't allow to set ColorTheme in textbox. Therefore, if you set this, this will be not applied. 
        /// </remarks>
        [Obsolete("@Deprecated ThemeTextColorChip is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeTextColorChip
        {
            get
            {
                return this.ThemeColor[TextBox.TextThemeColor].ColorChip;
            }
            set
            {
                this.ThemeColor[TextBox.TextThemeColor].ColorChip = value;
            }
        }

        /// <summary>
        /// The gap to add between text labels when scrolling.
        /// </summary>
        public int LineGap
        {
            get
            {
                // Uses the same bindable property as the private LineSpacing, so writing it also
                // triggers wrap resizing under option 3.
                return (int)(GetValue(LineSpacingProperty));
            }
            set
            {
                SetValue(LineSpacingProperty, value);
            }
        }

        /// <summary>
        /// Auto scroll gap of textbox
        /// </summary>
        public float AutoScrollGap
        {
            get
            {
                return (float)(GetValue(AutoScrollGapProperty));
            }
            set
            {
                SetValue(AutoScrollGapProperty, value);
            }
        }

        /// <summary>
        /// Auto scroll speed of textbox
        /// </summary>
        public int AutoScrollSpeed
        {
            get
            {
                return (int)(GetValue(AutoScrollSpeedProperty));
            }
            set
            {
                SetValue(AutoScrollSpeedProperty, value);
            }
        }


        /// <summary>
        /// User defiend padding(Unit Dependent Value). / Please Use Padding if not need UXGuide like Scrollbar and Scrolllist.
        /// </summary>
        public Extents UnitPadding
        {
            get
            {
                // Returns a zero-padding object when none was set. A null value assigned to the
                // setter is ignored.
                if (unitPadding == null)
                {
                    unitPadding = new Extents(0, 0, 0, 0);
                }
                return unitPadding;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                unitPadding = value;

                // Each side is converted from units to pixels and cast to ushort, in the order
                // Start, End, Top, Bottom.
                base.Padding = new Tizen.NUI.Extents((ushort)DisplayMetrics.Instance.UnitToPixel(unitPadding.Start),
                                                     (ushort)DisplayMetrics.Instance.UnitToPixel(unitPadding.End),
                                                     (ushort)DisplayMetrics.Instance.UnitToPixel(unitPadding.Top),
                                                     (ushort)DisplayMetrics.Instance.UnitToPixel(unitPadding.Bottom));
            }
        }

        /// <summary>
        /// Underline status.
        /// </summary>
        public bool UnderlineEnabled
        {
            set
            {
                // The getter returns this cached field, not the value read back from the native
                // underline map.
                underlineEnabled = value;
                SetValue(UnderlineEnabledProperty, value);
            }
            get
            {
                return underlineEnabled;
            }
        }

        /// <summary>
        /// Underline thickness.
        /// </summary>
        public int UnderlineThickness
        {
            set
            {
                // Stored as a float and sent to UnderlineHeightProperty as an int. The getter
                // truncates the stored value back to int.
                underlineThickness = value;
                SetValue(UnderlineHeightProperty, value);
            }
            get
            {
                return (int)underlineThickness;
            }
        }



        /// <summary>
        /// Point size in units before scale factor, enlarge and graphics scaling are applied.
        /// UpdateLayout, OnEnlargeChanged and IsTextEnlarge reapply it.
        /// </summary>
        private int userPointSize = Constant.T32;
        /// <summary>
        /// Starts at 1, but option 1 is only applied once the OverflowOption setter calls
        /// SetOverflowOption.
        /// </summary>
        private int overflowOption = 1;
        private bool userSetflag = false;

        /// <summary>
        /// Height in units recorded by MeasureHeightPixel. Single-line presets keep the first
        /// value, and multi-line presets overwrite it on every measure.
        /// </summary>
        private int userDefaultHeight = 0;
        private int userDefaultWidth = 0;

        /// <summary>
        /// When false, GetEnlargeSize returns the size unchanged whatever the system enlarge
        /// setting is.
        /// </summary>
        private bool isTextEnlarge = true;
        private bool underlineEnabled = false;
        private float underlineThickness = 1;
        /// <summary>
        /// Set by SetTextAlwaysAlignRight so SetHorizontalAlignment keeps right alignment after
        /// later text changes. The left flag below takes priority when both are set.
        /// </summary>
        private bool isTextAlwaysAlignRight = false;
        private bool isTextAlwaysAlignLeft = false;
        /// <summary>
        /// Records whether TextBoxFitChanged is attached to TextFitChanged, so enabling and
        /// disabling text fit attach and detach it only once.
        /// </summary>
        private bool isAddTextFitChanged = false;

        /// <summary>
        /// Default theme color preset that Initialize applies when no text color preset or chip is
        /// configured.
        /// </summary>
        private readonly string defaultTextColorPreset = "CP_Info1100";

        /// <summary>
        /// Whether match system language direction or not
        /// </summary>
        public bool MatchSystemLanguageDirection
        {
            set
            {
                SetValue(MatchSystemLanguageDirectionProperty, value);
            }
            get
            {
                return (bool)(GetValue(MatchSystemLanguageDirectionProperty));
            }
        }
        /// <summary>
        /// Handles a change of the enlarge setting.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnEnlargeChanged(object sender, EventArgs e)
        {
            // Recomputes the native point size with the new enlarge setting and refreshes the
            // overflow state. It then tells EnlargeChangedEvent listeners, so they see the resized
            // text.
            PointSize = userPointSize;
            UpdateBoxSizeRelatedOverflowOption();

            SendEnlargeChangedEvent();
        }

        /// <summary>
        /// The outline starts transparent, with the width from Constant.OutStrokeWidth and a zero
        /// offset, until a setter calls UpdateOutStroke.
        /// </summary>
        private Color outstrokeColor = Color.Transparent;
        private float outstrokeWidth = Constant.OutStrokeWidth;
        private Vector2 outstrokeOffset = new Vector2(0.0f, 0.0f);
        /// <summary>
        /// Backing delegate for EnlargeChangedEvent, invoked by SendEnlargeChangedEvent.
        /// </summary>
        private EventHandler enlargeChangedHandler = null;
        internal event EventHandler EnlargeChangedEvent
        {
            add
            {
                enlargeChangedHandler += value;
            }
            remove
            {
                enlargeChangedHandler -= value;
            }
        }

        internal int TextBoxHeight
        {
            get
            {
                // Natural height multiplied by the line count, in pixels.
                return (int)(NaturalSize.Height * LineCount);
            }
        }

        /// <summary>
        /// Example: a natural width of 301 pixels at 3 pixels per unit gives 100 units after
        /// truncation.
        /// </summary>
        internal int TextBoxWidth
        {
            get
            {
                // 'NaturalSize' is PixelUnit, so it should be converted to UnitUnit.
                return (int)(NaturalSize.Width / DisplayMetrics.Instance.FloatPPU);
            }
        }

        /// <summary>
        /// Natural width in pixels. StartTextScroll compares it with SizeWidth, and
        /// UpdateBoxUnitSize converts it to units.
        /// </summary>
        internal int TextBoxNaturalWidth
        {
            get
            {
                return (int)NaturalSize.Width;
            }
        }

        internal int TextBoxNaturalHeight
        {
            get
            {
                return (int)NaturalSize.Height;
            }
        }

        internal event global::System.EventHandler SizeChangedEvent;


        internal bool IsTextEnlarge
        {
            get
            {
                return isTextEnlarge;
            }
            set
            {
                isTextEnlarge = value;
                // Reassigning the point size applies or removes the enlarge multiplier at once.
                PointSize = userPointSize;
            }
        }


        internal override void OnScaleFactorChanged(float scaleFactor)
        {
            base.OnScaleFactorChanged(scaleFactor);
            // Uses the scale factor passed in, whereas the PointSize setter reads
            // DisplayMetrics.Instance.ScaleFactor.
            UpdatePointSize(scaleFactor);
        }

        /// <summary>
        /// Attaches the focus, press and hover handlers to state transitions only for a
        /// TextBoxPreset. Explicit disposal removes them.
        /// </summary>
        internal override void InitializeComponent(PresetBase preset)
        {
            TextBoxPreset textBoxPreset = preset as TextBoxPreset;
            if (textBoxPreset != null)
            {
                State.PostStateAction += FocusChangedAction;
                State.PostStateAction += PressChangedAction;
                State.PostStateAction += HoverChangedAction;
            }
        }

        /// <summary>
        /// Accepts the property names listed below for dynamic changes and defers every other name
        /// to the base class.
        /// </summary>
        internal override bool CanBeChanged(string key)
        {
            // This is support key list for adding dynamically with property
            string[] array = new string[]{
                "ThemeOutStrokeColorPreset",
                "ThemeOutStrokeColorChip",
                "AutoScrollLoopDelay",
                "LineCount",
                "AutoScrollLoopCount",
                "EnableAutoScroll",
                "EnableMarkup",
                "MultiLine",
                "TranslatableText",
                "Text",
                "LineWrapMode",
                "PointSize",
                "ColorTheme",
                "TextWeight",
                "ThemeTextColorPreset",
                "ThemeTextColorChip",
                "LineGap",
                "AutoScrollGap",
                "AutoScrollSpeed",
                "UnitPadding",
                "UnderlineEnabled",
                "UnderlineThickness",
                "ShadowOffset",
            };
            // A plain case-sensitive comparison against each name in turn.
            for (int i = 0; i < array.Length; i++)
            {
                if (key == array[i])
                {
                    return true;
                }
            }

            return base.CanBeChanged(key);
        }

        internal float GetMinLineSize()
        {
            return MinLineSizeImpl;
        }

        /// <summary>
        /// Only matters under overflow option 4. The scroll state is updated only when the pressed
        /// flag differs between the old and the new state strings.
        /// </summary>
        internal void PressChangedAction(string from, string to)
        {
            if (OverflowOption != 4)
            {
                return;
            }

            bool wasPressed = from.Contains(StateUtility.Pressed);
            bool isPressed = to.Contains(StateUtility.Pressed);
            if (wasPressed != isPressed)
            {
                UpdateAutoTextScroll();
            }
        }

        /// <summary>
        /// A transition into focus calls GainFocus and a transition out of focus calls LostFocus.
        /// Transitions that keep the focus flag unchanged do nothing.
        /// </summary>
        internal void FocusChangedAction(string from, string to)
        {
            bool wasFocused = from.Contains(StateUtility.Focused);
            bool isFocused = to.Contains(StateUtility.Focused);
            if (wasFocused == false && isFocused == true)
            {
                GainFocus();
            }
            else if (wasFocused == true && isFocused == false)
            {
                LostFocus();
            }
        }

        /// <summary>
        /// Ignored when the target state is focused, because focus already keeps option 4
        /// scrolling. Otherwise a change in the hover flag re-evaluates scrolling.
        /// </summary>
        internal void HoverChangedAction(string from, string to)
        {
            if (to.Contains(StateUtility.Focused))
            {
                return;
            }

            bool wasHovered = from.Contains(StateUtility.Hovered);
            bool isHovered = to.Contains(StateUtility.Hovered);
            if (wasHovered != isHovered)
            {
                UpdateAutoTextScroll();
            }
        }

        /// <summary>
        /// Height for the current width minus the horizontal unit padding converted to pixels,
        /// truncated to int.
        /// </summary>
        internal int GetHeightForWidth()
        {
            return (int)GetHeightForWidth(SizeWidth - DisplayMetrics.Instance.UnitToPixel(GetUnitPaddingWidthOffset()));
        }
        /// <summary>
        /// Turns off system direction matching and picks Begin for LTR text or End for RTL text.
        /// The text therefore sits on the left either way, and the flag makes
        /// SetHorizontalAlignment repeat this after text changes.
        /// </summary>
        internal void SetTextAlwaysAlignLeft()
        {
            isTextAlwaysAlignLeft = true;
            MatchSystemLanguageDirection = false;
            if (TextDirection == TextDirection.LTR)
            {
                HorizontalAlign = HorizontalAlignment.Begin;
            }
            else
            {
                HorizontalAlign = HorizontalAlignment.End;
            }
        }
        /// <summary>
        /// Mirror of SetTextAlwaysAlignLeft: End for LTR text and Begin for RTL text keep the text
        /// on the right.
        /// </summary>
        internal void SetTextAlwaysAlignRight()
        {
            isTextAlwaysAlignRight = true;
            MatchSystemLanguageDirection = false;
            if (TextDirection == TextDirection.LTR)
            {
                HorizontalAlign = HorizontalAlignment.End;
            }
            else
            {
                HorizontalAlign = HorizontalAlignment.Begin;
            }
        }

        /// <summary>
        /// Returns a non-zero pixel height only under wrap option 3 and only for preset names
        /// containing "SingleLine" or "MultiLine". In every other case the result is 0.
        /// </summary>
        internal override int MeasureHeightPixel(int Size2DWidth)
        {
            int heightPixel = 0;
            if (overflowOption == 3)
            {
                // Single-line: recomputes the unit size, records the first measured height and
                // returns the current unit height in pixels.
                if (presetName.Contains("SingleLine"))
                {
                    UpdateBoxUnitSize();
                    if (userDefaultHeight == 0)
                    {
                        userDefaultHeight = UnitSizeHeight;
                    }
                    heightPixel = DisplayMetrics.Instance.UnitToPixel(UnitSizeHeight);
                }
                else if (presetName.Contains("MultiLine"))
                {
                    // Example: a height for width of 95 pixels at 3 pixels per unit rounds up to
                    // 32 units. A maximum of 30 lowers it to 30, and the result is
                    // UnitToPixel(30).
                    int TextBoxHeightValue = (int)(global::System.Math.Ceiling((float)GetHeightForWidth((float)(Size2DWidth - DisplayMetrics.Instance.UnitToPixel(GetUnitPaddingWidthOffset()))) / (float)DisplayMetrics.Instance.FloatPPU));
                    // A zero minimum or maximum means no bound on that side.
                    if (MinimumUnitSize.Height != 0 && TextBoxHeightValue < MinimumUnitSize.Height)
                    {
                        TextBoxHeightValue = MinimumUnitSize.Height;
                    }
                    if (MaximumUnitSize.Height != 0 && TextBoxHeightValue > MaximumUnitSize.Height)
                    {
                        TextBoxHeightValue = MaximumUnitSize.Height;
                    }
                    userDefaultHeight = TextBoxHeightValue;

                    heightPixel = DisplayMetrics.Instance.UnitToPixel(TextBoxHeightValue);
                }
            }
            return heightPixel;
        }

        /// <summary>
        /// UpdateAutoTextScroll stops scrolling and returns early while high contrast is on, so
        /// toggling it starts or stops scrolling.
        /// </summary>
        internal override void HandleHighcontrast(bool isHighContrast)
        {
            UpdateAutoTextScroll();
        }

        /// <summary>
        /// Reapplies forced alignment after text changes. When both flags are set, left alignment
        /// wins because it is checked first.
        /// </summary>
        private void SetHorizontalAlignment()
        {
            if (isTextAlwaysAlignLeft)
            {
                MatchSystemLanguageDirection = false;
                if (TextDirection == TextDirection.LTR)
                {
                    HorizontalAlign = HorizontalAlignment.Begin;
                }
                else
                {
                    HorizontalAlign = HorizontalAlignment.End;
                }
            }
            else if (isTextAlwaysAlignRight)
            {
                MatchSystemLanguageDirection = false;
                if (TextDirection == TextDirection.LTR)
                {
                    HorizontalAlign = HorizontalAlignment.End;
                }
                else
                {
                    HorizontalAlign = HorizontalAlignment.Begin;
                }
            }
        }


        private void TextBoxSizeChanged(object sender, FluxView.SizeChangedEventArgs e)
        {
            UpdateBoxSizeRelatedOverflowOption();

            // The overflow update runs before SizeChangedEvent listeners are called, so they see
            // the adjusted state.
            SizeChangedEvent?.Invoke(this, null);
        }

        /// <summary>
        /// Reads the font size the native fit chose, or uses PointSize if no value is found. It
        /// divides by the scale factor to get units, then updates the minimum line height. Example:
        /// 56 at scale 1.75 gives 32.
        /// </summary>
        private void TextBoxFitChanged(object sender, EventArgs e)
        {
            float setFontSize = PointSize;
            using (PropertyValue propertyValue = TextFit.Find(0, "fontSize"))
            {
                if (propertyValue != null)
                {
                    propertyValue.Get(out setFontSize);
                }
            }

            int fontSizePixel = (int)(setFontSize / DisplayMetrics.Instance.ScaleFactor);
            FluxLogger.DebugP("ID: [%d1], textFitFontSize: [%d2], PointSize: [%d3]", (int)ID, fontSizePixel, PointSize);
            MinLineSize(fontSizePixel);
        }

        /// <summary>
        /// Chooses the lowest size the fit may shrink to. Above Constant.T52 it subtracts 8.
        /// Exactly Constant.T48 stays unchanged. Other sizes above Constant.T28 subtract 4, and
        /// smaller sizes stay as they are. The check for Constant.T48 comes before the check for
        /// Constant.T28 so that this size is kept. A PointSize of 0 skips text fit.
        /// </summary>
        private void Fittext()
        {
            if (PointSize != 0)
            {
                int minPointSize = PointSize;
                if (PointSize > Constant.T52)
                {
                    minPointSize = PointSize - 8;
                }
                else if (PointSize == Constant.T48)
                {
                    minPointSize = PointSize;
                }
                else if (PointSize > Constant.T28)
                {
                    minPointSize = PointSize - 4;
                }
                TextFitPropertyMap(minPointSize);
            }
        }

        /// <summary>
        /// Same idea with larger reductions and inclusive limits. Subtract 32 from Constant.T144
        /// up, 16 from Constant.T120, 12 from Constant.T52 and 4 from Constant.T28. Smaller sizes
        /// keep their own size.
        /// </summary>
        private void FitTextOverFlowOption6()
        {
            if (PointSize != 0)
            {
                int minPointSize = PointSize;

                if (PointSize >= Constant.T144)
                {
                    minPointSize = PointSize - 32;
                }
                else if (PointSize >= Constant.T120)
                {
                    minPointSize = PointSize - 16;
                }
                else if (PointSize >= Constant.T52)
                {
                    minPointSize = PointSize - 12;
                }
                else if (PointSize >= Constant.T28)
                {
                    minPointSize = PointSize - 4;
                }
                FluxLogger.DebugP("PointSize: [%d1], minPointSize: [%d2]", PointSize, minPointSize);
                TextFitPropertyMap(minPointSize);
            }
        }

        /// <summary>
        /// Attaches the fit handler once, then enables fit between the minimum and the current
        /// size, both scaled, with a step of 4 scaled units. Example: PointSize 40, minimum 36 and
        /// scale 1.5 give minSize 54, maxSize 60 and stepSize 6.
        /// </summary>
        private void TextFitPropertyMap(int minPointSize)
        {
            if (isAddTextFitChanged == false)
            {
                TextFitChanged += TextBoxFitChanged;
                isAddTextFitChanged = true;
            }

            TextFit = new PropertyMap()
                .Add("enable", new PropertyValue(1))
                .Add("minSize", new PropertyValue(minPointSize * DisplayMetrics.Instance.ScaleFactor))
                .Add("maxSize", new PropertyValue(PointSize * DisplayMetrics.Instance.ScaleFactor))
                .Add("stepSize", new PropertyValue(4.0f * DisplayMetrics.Instance.ScaleFactor));
        }

        /// <summary>
        /// Detaches the fit handler if it is attached and replaces the native fit map with one that
        /// only sets enable to 0.
        /// </summary>
        private void TextFitDisablePropertyMap()
        {
            if (isAddTextFitChanged == true)
            {
                TextFitChanged -= TextBoxFitChanged;
                isAddTextFitChanged = false;
            }

            TextFit = new PropertyMap()
                .Add("enable", new PropertyValue(0));
        }

        private void MinLineSize(int pointSize)
        {
            int minLineHeight = 0;

            // Only point sizes from Constant.T12 to Constant.T144 inclusive update the minimum
            // line size. Other sizes leave the native value unchanged.
            if (Constant.T144 >= pointSize && pointSize >= Constant.T12)
            {
                // The unit height from the table is converted to pixels by FloatPPU and truncated.
                // For example, 7 units at 3 pixels per unit give 21.
                minLineHeight = (int)(GetMinUnitHeight(pointSize) * DisplayMetrics.Instance.FloatPPU);
                MinLineSizeImpl = minLineHeight;
            }
        }

        /// <summary>
        /// Lookup table from point size to minimum line height in units, checked from the largest
        /// band down. Every limit is strict except Constant.T16, which is inclusive, and anything
        /// smaller returns 3.
        /// </summary>
        private int GetMinUnitHeight(int pointSize)
        {
            if (pointSize > Constant.T120)
            {
                return 22;
            }
            else if (pointSize > Constant.T72)
            {
                return 20;
            }
            else if (pointSize > Constant.T68)
            {
                return 13;
            }
            else if (pointSize > Constant.T64)
            {
                return 12;
            }
            else if (pointSize > Constant.T56)
            {
                return 11;
            }
            else if (pointSize > Constant.T52)
            {
                return 10;
            }
            else if (pointSize > Constant.T44)
            {
                return 9;
            }
            else if (pointSize > Constant.T40)
            {
                return 8;
            }
            else if (pointSize > Constant.T28)
            {
                return 7;
            }
            else if (pointSize > Constant.T24)
            {
                return 6;
            }
            else if (pointSize > Constant.T20)
            {
                return 5;
            }
            else if (pointSize >= Constant.T16)
            {
                return 4;
            }
            else
            {
                return 3;
            }
        }

        /// <summary>
        /// A single-line preset grows its width to the natural text width and marks width resizing
        /// Reserved. A multi-line preset computes its height for the current width and marks height
        /// resizing Reserved.
        /// </summary>
        private void UpdateSizeForWrap()
        {
            if (presetName.Contains("SingleLine"))
            {
                UpdateBoxUnitSize();
                LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
            }
            else if (presetName.Contains("MultiLine"))
            {
                // Same calculation as in MeasureHeightPixel: pixels for the padded width, divided
                // by pixels per unit and rounded up.
                int heightForWidth = (int)(global::System.Math.Ceiling((float)GetHeightForWidth(SizeWidth - DisplayMetrics.Instance.UnitToPixel(GetUnitPaddingWidthOffset())) / DisplayMetrics.Instance.FloatPPU));
                int naturalSize = ClampNaturalSize(heightForWidth, MinimumUnitSize.Height, MaximumUnitSize.Height);

                // A calculated height of zero or less leaves the current unit height unchanged.
                if (naturalSize > 0)
                {
                    UnitSizeHeight = naturalSize;
                }

                LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
            }
        }

        /// <summary>
        /// Width is the natural width rounded up to units and then clamped, so 301 pixels at 3
        /// pixels per unit becomes 101 units. Height is filled in, truncated, only while it is
        /// still 0.
        /// </summary>
        private void UpdateBoxUnitSize()
        {
            int naturalSize = (int)(global::System.Math.Ceiling((float)TextBoxNaturalWidth / DisplayMetrics.Instance.FloatPPU));

            UnitSizeWidth = ClampNaturalSize(naturalSize, MinimumUnitSize.Width, MaximumUnitSize.Width);
            if (UnitSizeHeight == 0)
            {
                UnitSizeHeight = (int)(TextBoxNaturalHeight / DisplayMetrics.Instance.FloatPPU);
            }
        }

        /// <summary>
        /// A zero bound means unbounded. The maximum is applied before the minimum, so when the
        /// minimum exceeds the maximum the result is the minimum.
        /// </summary>
        private int ClampNaturalSize(int naturalSize, int minimumUnitSize, int maximumUnitSize)
        {
            if (maximumUnitSize != 0 && naturalSize > maximumUnitSize)
            {
                naturalSize = maximumUnitSize;
            }
            if (minimumUnitSize != 0 && naturalSize < minimumUnitSize)
            {
                naturalSize = minimumUnitSize;
            }
            return naturalSize;
        }
        /// <summary>
        /// Rebuilds the complete outline map from the three stored fields each time, since Outline
        /// replaces the whole native value.
        /// </summary>
        private void UpdateOutStroke()
        {
            Outline = new PropertyMap()
                        .Add("color", new PropertyValue(outstrokeColor))
                        .Add("width", new PropertyValue(outstrokeWidth))
                        .Add("offset", new PropertyValue(outstrokeOffset));
        }

        private void SetOverflowOption(int overflowOption)
        {
            // Clears the height ratio and stops any scroll before every switch. Only option 3
            // turns the ratio back on, so nothing from the previous option carries over.
            KeepHeightByRatio = false;
            StopTextScroll();
            switch (overflowOption)
            {
                case OverFlowOption1:
                    // Options 1, 3, 4 and 5 disable text fit. Options 2 and 6 set up their own fit
                    // ranges instead.
                    TextFitDisablePropertyMap();
                    Ellipsis = true;
                    break;
                case OverFlowOption2:
                    Fittext();
                    break;
                case OverFlowOption3:
                    TextFitDisablePropertyMap();
                    UpdateSizeForWrap();
                    KeepHeightByRatio = true;
                    break;
                case OverFlowOption4:
                    TextFitDisablePropertyMap();
                    // Applies option 4 for the current state at once rather than waiting for the
                    // next state transition.
                    if (State.CurrentState.Contains(StateUtility.Focused))
                    {
                        GainFocus();
                    }
                    else
                    {
                        LostFocus();
                    }
                    break;
                case OverFlowOption5:
                    TextFitDisablePropertyMap();
                    UpdateAutoTextScroll();
                    break;
                case OverFlowOption6:
                    FitTextOverFlowOption6();
                    break;
                // An unknown number only logs an error. The value already stored in the field
                // stays, and the alignment is still adjusted.
                default:
                    FluxLogger.ErrorP("Wrong option number, [%d1] isn't in UX Option", overflowOption);
                    break;
            }
            AdjustHorizontalAlignment();
        }

        /// <summary>
        /// Always stops scrolling first, then does nothing more while enlarge or high contrast is
        /// on. Option 5 starts scrolling unconditionally. Option 4 starts it on focus or hover when
        /// the pointing mode is not touch, and on press in any mode.
        /// </summary>
        internal void UpdateAutoTextScroll()
        {
            StopTextScroll();

            if (SystemProperty.Instance.Enlarge || SystemProperty.Instance.HighContrast)
            {
                return;
            }

            if (overflowOption == OverFlowOption5)
            {
                StartTextScroll();
            }
            else if (overflowOption == OverFlowOption4)
            {
                if (Tizen.TV.UIFW.UIConfig.UIConfig.SupportPointingMode != Tizen.TV.UIFW.UIConfig.UIConfig.PointingMode.Touch)
                {
                    if (State.CurrentState.Contains(StateUtility.Focused) || State.CurrentState.Contains(StateUtility.Hovered))
                    {
                        StartTextScroll();
                        return;
                    }
                }
                if (State.CurrentState.Contains(StateUtility.Pressed))
                {
                    StartTextScroll();
                }
            }
        }

        /// <summary>
        /// Wrap option 3 resizes the box. Every other option re-evaluates scrolling. The alignment
        /// is adjusted afterwards because the line count may have changed.
        /// </summary>
        private void UpdateBoxSizeRelatedOverflowOption()
        {
            if (overflowOption == OverFlowOption3)
            {
                UpdateSizeForWrap();
            }
            else
            {
                UpdateAutoTextScroll();
            }
            AdjustHorizontalAlignment();
        }

        private void UpdatePointSize(float scale)
        {
            // Example: a user size equal to Constant.T20, with enlarge on and scale 1.5, becomes
            // (int)(30 × 1.5) = 45 and then (int)(45 × 1.18) = 53.
            int size = GetEnlargeSize((int)(userPointSize * scale));

            // A graphics scaling factor of 0 is treated as no scaling instead of making the size
            // 0.
            if (Tizen.NUI.GraphicsTypeManager.Instance.ScalingFactor != 0)
            {
                size = (int)(size * Tizen.NUI.GraphicsTypeManager.Instance.ScalingFactor);
            }

            Tizen.NUI.Interop.Actor.InternalSetPropertyFloat(SwigCPtr, TextBox.Property.PointSize, size);
            UpdatePointSizeRelatedOverflowOption();
            NotifyPropertyChanged();
        }

        private void UpdatePointSizeRelatedOverflowOption()
        {
            // Passes the unit size, matching the units that TextBoxFitChanged passes after
            // dividing out the scale factor.
            MinLineSize(PointSize);
            if (overflowOption == OverFlowOption2)
            {
                Fittext();
            }
            else if (overflowOption == OverFlowOption6)
            {
                FitTextOverFlowOption6();
            }
        }

        /// <summary>
        /// With automatic alignment on, a single line is centered and anything else, including 0
        /// lines, aligns to Begin. The line count is read from the native object.
        /// </summary>
        private void AdjustHorizontalAlignment()
        {
            if (AutoHorizontalAlignmentEnabled)
            {
                if (LineCount == 1)
                {
                    HorizontalAlign = HorizontalAlignment.Center;
                }
                else
                {
                    HorizontalAlign = HorizontalAlignment.Begin;
                }
            }
        }
        /// <summary>
        /// Under option 4 it applies the focused font weight before updating the scroll. Other
        /// options ignore focus gain.
        /// </summary>
        private void GainFocus()
        {
            if (OverflowOption == OverFlowOption4)
            {
                ApplyWeight();
                UpdateAutoTextScroll();
            }
        }

        /// <summary>
        /// Looks up a string "TextWeight" in the focused state's unanimatable values. When one is
        /// present it becomes the font family through TextWeight.
        /// </summary>
        private void ApplyWeight()
        {
            StateProperty state = State[StateUtility.Focused];
            if (state != null && state.unanimatable != null)
            {
                if (state.unanimatable.TryGetValue("TextWeight", out object weight))
                {
                    if (weight is string textWeight)
                    {
                        TextWeight = textWeight;
                    }
                }
            }
        }

        private void LostFocus()
        {
            UpdateAutoTextScroll();
        }

        /// <summary>
        /// Starts only when the width is known and the text is wider than the box. It sets loop
        /// count 0 each time.
        /// </summary>
        private void StartTextScroll()
        {
            if (SizeWidth != 0 && TextBoxNaturalWidth > SizeWidth)
            {
                EnableAutoScroll = true;
                AutoScrollLoopCount = 0;
            }
        }

        /// <summary>
        /// Does nothing when scrolling is already off. Otherwise the stop mode is set to Immediate
        /// before the flag is turned off, so the stop takes effect at once.
        /// </summary>
        private void StopTextScroll()
        {
            if (!EnableAutoScroll)
            {
                return;
            }
            AutoScrollStopMode = AutoScrollStopMode.Immediate;
            EnableAutoScroll = false;
        }

        /// <summary>
        /// Applies the enlarge multiplier only when enlarge is allowed here, the system enlarge
        /// setting is on and the user size is at most Constant.T36. The multiplier is 1.18 at
        /// Constant.T20, 1.16 at Constant.T36 and 1.2 otherwise, with the result truncated.
        /// </summary>
        private int GetEnlargeSize(int size)
        {
            float calcSize = size;
            if (isTextEnlarge)
            {
                if (SystemProperty.Instance.Enlarge && userPointSize <= Constant.T36)
                {
                    if (userPointSize == Constant.T20)
                    {
                        calcSize = size * 1.18f;
                    }
                    else if (userPointSize == Constant.T36)
                    {
                        calcSize = size * 1.16f;
                    }
                    else
                    {
                        calcSize = size * 1.2f;
                    }
                }
            }

            return (int)calcSize;
        }

        /// <summary>
        /// The first subscriber connects the native signal with the stored delegate. Removing the
        /// last subscriber disconnects it if the signal still has connections.
        /// </summary>
        private event EventHandler TextFitChanged
        {
            add
            {
                if (textFitChangedEventHandler == null)
                {
                    textFitChangedCallbackDelegate = OnTextFitChanged;
                    this.TextFitChangedSignal().Connect(textFitChangedCallbackDelegate);
                }

                textFitChangedEventHandler += value;
            }
            remove
            {
                textFitChangedEventHandler -= value;

                if (textFitChangedEventHandler == null && this.TextFitChangedSignal().Empty() == false)
                {
                    this.TextFitChangedSignal().Disconnect(textFitChangedCallbackDelegate);
                }
            }
        }

        private TextLabelSignal TextFitChangedSignal()
        {
            // Builds a new managed wrapper around the native text-fit signal on every call. Any
            // pending SWIG exception is rethrown.
            TextLabelSignal ret = new TextLabelSignal(Tizen.NUI.Interop.TextLabel.TextFitChangedSignal(SwigCPtr), false);
            if (NDalicPINVOKE.SWIGPendingException.Pending) throw NDalicPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Forwards the native callback to the managed subscribers and drops the native pointer
        /// argument.
        /// </summary>
        private void OnTextFitChanged(global::System.IntPtr textLabel)
        {
            textFitChangedEventHandler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Signature of the native text-fit callback, which receives the native label pointer.
        /// </summary>
        private delegate void TextFitChangedCallbackDelegate(global::System.IntPtr textLabel);

        /// <summary>
        /// Change callback of the vector returned by InternalShadowColor. It writes the edited
        /// components back through ShadowColor.
        /// </summary>
        private void OnShadowColorChanged(float x, float y, float z, float w)
        {
            ShadowColor = (Color)new Vector4(x, y, z, w);
        }

        /// <summary>
        /// Change callback of the vector returned by InternalShadowOffset. It writes the edited
        /// offset back through ShadowOffset.
        /// </summary>
        private void OnShadowOffsetChanged(float x, float y)
        {
            ShadowOffset = new Vector2(x, y);
        }

        /// <summary>
        /// Change callback of the cached text color. It writes the edited color back through
        /// TextColor.
        /// </summary>
        private void OnTextColorChanged(float r, float g, float b, float a)
        {
            TextColor = new Tizen.NUI.Color(r, g, b, a);
        }

        /// <summary>
        /// Change callback of the vector returned by InternalUnderlineColor. It writes back through
        /// UnderlineColor.
        /// </summary>
        private void OnUnderlineColorChanged(float x, float y, float z, float w)
        {
            UnderlineColor = new Vector4(x, y, z, w);
        }

        /// <summary>
        /// Called from OnEnlargeChanged after the point size and overflow state have been updated.
        /// </summary>
        private void SendEnlargeChangedEvent()
        {
            enlargeChangedHandler?.Invoke(this, null);
        }

        /// <summary>
        /// Horizontal padding in units, or 0 when no unit padding was ever set. Callers subtract
        /// its pixel value from the width before measuring height.
        /// </summary>
        private int GetUnitPaddingWidthOffset()
        {
            if (unitPadding == null)
            {
                return 0;
            }
            return unitPadding.Start + unitPadding.End;
        }

        private void Initialize()
        {
            // A text shows; it takes no focus.
            Focusable = false;
            // Zero minimum and maximum sizes mean no bounds in ClampNaturalSize.
            MinimumUnitSize = new UnitSize(0, 0);
            MaximumUnitSize = new UnitSize(0, 0);

            TextWeight = "QuavilorOneUI_500";

            MatchSystemLanguageDirection = true;
            // Goes through UpdatePointSize, so the native size and minimum line height are set
            // with the current scale factor.
            PointSize = Constant.T32;

            AutoScrollLoopDelay = 1.0f;
            // Gap and speed scale with the display. At scale 2 the gap is 100 and the speed 160.
            AutoScrollGap = 50.0f * DisplayMetrics.Instance.ScaleFactor;
            AutoScrollSpeed = (int)(80.0f * DisplayMetrics.Instance.ScaleFactor);

            HorizontalAlign = HorizontalAlignment.Begin;
            VerticalAlign = VerticalAlignment.Center;
            VerticalLineAlignment = VerticalLineAlignment.Middle;

            LineWrapMode = LineWrapModes.Word;

            WidthResizePolicy = ResizePolicyType.Fixed;
            HeightResizePolicy = ResizePolicyType.Fixed;

            // Attached here and removed only on explicit disposal.
            SizeChanged += TextBoxSizeChanged;

            // The default preset is applied only when neither a preset nor a chip is configured,
            // so theme values set earlier are kept.
            if (this.ThemeColor[TextThemeColor].ColorPreset == null && this.ThemeColor[TextThemeColor].ColorChip == null)
            {
                this.ThemeColor[TextThemeColor].ColorPreset = this.defaultTextColorPreset;
            }
        }
    }
}
