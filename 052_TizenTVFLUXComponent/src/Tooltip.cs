/*
 * Builds a pop-up tooltip from a TooltipPreset, sizing and styling its label, optional sub-label,
 * icon, background shape and layouts. Public properties store values through bindable properties,
 * whose change callbacks forward to private properties; these write into the preset's views and
 * call UpdateComponent where the size can change. UpdateComponent measures the text's natural
 * width and adds padding, icon and gaps, then clamps the result against
 * MaximumUnitSize/MinimumUnitSize. It then sets the root layout size, copies that size onto the
 * component and redraws the background with its arrow. tooltipPreset must be assigned through
 * InitializeComponent before Initialize or any property callback runs, since they dereference it.
 * UpdateLayout re-measures the labels only when the component size has changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI.Binding;

namespace  Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Tooltip  component is a graphical user interface element wherein text, images or both are displayed within a pop up.
    /// </summary>
    public class Tooltip : Component
    {
        /// <summary>
        /// Bindable Property of ArrowPosition
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ArrowPositionProperty = BindableProperty.Create("ArrowPosition", typeof(ArrowImagePosition?), typeof(Tooltip), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Every bindable property here follows this shape: the change callback casts the
            // bindable back to Tooltip and forwards the new value to a private property, which
            // does the real work on the preset's views. For the arrow, that setter also recomputes
            // padding and lays the tooltip out again.
            Tooltip v = (Tooltip)bindable;
            v.privateArrowPosition = (ArrowImagePosition?)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // The default is read from the live instance, so before any value is set ArrowPosition
            // reports the arrowPosition field, which starts as BottomCenter, even though the
            // declared default is null.
            Tooltip view = ((Tooltip)bindable);
            return view.privateArrowPosition;
        });

        /// <summary>
        /// Bindable Property of ImageResourceUrl
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ImageResourceUrlProperty = BindableProperty.Create("ImageResourceUrl", typeof(string), typeof(Tooltip), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // The new URL goes to privateImageResourceUrl, which ignores null and otherwise routes
            // through privateResourceUrl.
            Tooltip v = (Tooltip)bindable;
            v.privateImageResourceUrl = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // The default comes from the icon view's current ResourceUrl, or null when the preset
            // has no icon.
            Tooltip view = ((Tooltip)bindable);
            return view.privateImageResourceUrl;
        });

        /// <summary>
        /// Bindable Property of Label
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty LabelPropertyAlone = BindableProperty.Create("Label", typeof(string), typeof(Tooltip), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Setting Label writes the text into the preset's label, and the tooltip is laid out
            // again only when the measured natural size of the text changes.
            Tooltip v = (Tooltip)bindable;
            v.privateLabel = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // The default reads the label's current text, so text given to a constructor shows
            // through the getter.
            Tooltip view = ((Tooltip)bindable);
            return view.privateLabel;
        });

        /// <summary>
        /// Bindable Property of SubLabel
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubLabelPropertyAlone = BindableProperty.Create("SubLabel", typeof(string), typeof(Tooltip), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Same as Label, but for the sub-label view and its own stored natural size.
            Tooltip v = (Tooltip)bindable;
            v.privateSubLabel = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            Tooltip view = ((Tooltip)bindable);
            return view.privateSubLabel;
        });

        /// <summary>
        /// Bindable Property of PointSize
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PointSizeProperty = BindableProperty.Create("PointSize", typeof(int), typeof(Tooltip), defaultValue: 0, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Setting a point size equal to the label's current size returns early without a new
            // layout pass.
            Tooltip v = (Tooltip)bindable;
            v.privatePointSize = (int)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // The default reads the preset label's point size, so it reflects what the preset was
            // built with.
            Tooltip view = ((Tooltip)bindable);
            return view.privatePointSize;
        });

        /// <summary>
        /// Bindable Property of SubLabelPointSize
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubLabelPointSizeProperty = BindableProperty.Create("SubLabelPointSize", typeof(int), typeof(Tooltip), defaultValue: 0, propertyChanged: (bindable, oldValue, newValue) =>
        {
            Tooltip v = (Tooltip)bindable;
            v.privateSubLabelPointSize = (int)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // The default is 0 when the preset has no sub-label.
            Tooltip view = ((Tooltip)bindable);
            return view.privateSubLabelPointSize;
        });

        /// <summary>
        /// Bindable Property of TextColorChip
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextColorChipProperty = BindableProperty.Create("TextColorChip", typeof(string), typeof(Tooltip), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Color chips only restyle the text; no size recalculation follows.
            Tooltip v = (Tooltip)bindable;
            v.privateTextColorChip = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            Tooltip view = ((Tooltip)bindable);
            return view.privateTextColorChip;
        });

        /// <summary>
        /// Bindable Property of SubLabelTextColorChip
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubLabelTextColorChipProperty = BindableProperty.Create("SubLabelTextColorChip", typeof(string), typeof(Tooltip), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            Tooltip v = (Tooltip)bindable;
            v.privateSubLabelTextColorChip = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            Tooltip view = ((Tooltip)bindable);
            return view.privateSubLabelTextColorChip;
        });

        /// <summary>
        /// Bindable Property of BackgroundColorChip
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty BackgroundColorChipProperty = BindableProperty.Create("BackgroundColorChip", typeof(string), typeof(Tooltip), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Changing the background chip redraws the background shape right away.
            Tooltip v = (Tooltip)bindable;
            v.privateBackgroundColorChip = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            Tooltip view = ((Tooltip)bindable);
            return view.privateBackgroundColorChip;
        });

        /// <summary>
        /// Bindable Property of MultiLineMaxWidth
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MultiLineMaxWidthProperty = BindableProperty.Create("MultiLineMaxWidth", typeof(int), typeof(Tooltip), defaultValue: 0, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // MultiLineMaxWidth edits the width of the component's MaximumUnitSize in place; with
            // no MaximumUnitSize the value is dropped.
            Tooltip v = (Tooltip)bindable;
            v.privateMultiLineMaxWidth = (int)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // The default is that maximum width, or 0 when none is set.
            Tooltip view = ((Tooltip)bindable);
            return view.privateMultiLineMaxWidth;
        });

        /// <summary>
        /// Bindable Property of IconSize
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty IconSizeProperty = BindableProperty.Create("IconSize", typeof(UnitSize), typeof(Tooltip), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // The size is stored in iconWidth/iconHeight and applied to the icon view during the
            // next layout pass.
            Tooltip v = (Tooltip)bindable;
            v.privateIconSize = (UnitSize)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // The default is the icon view's UnitSize, or null without an icon.
            Tooltip view = ((Tooltip)bindable);
            return view.privateIconSize;
        });

        /// <summary>
        /// Bindable Property of ResourceUrl
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ResourceUrlProperty = BindableProperty.Create("ResourceUrl", typeof(string), typeof(Tooltip), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // A new URL is applied to the icon view and makes the icon visible.
            Tooltip v = (Tooltip)bindable;
            v.privateResourceUrl = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            Tooltip view = ((Tooltip)bindable);
            return view.privateResourceUrl;
        });

        /// <summary>
        /// Bindable Property of ArrowPadding
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ArrowPaddingProperty = BindableProperty.Create("ArrowPadding", typeof(int), typeof(Tooltip), defaultValue: 0, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Padding is given in units here and stored on the background shape in pixels.
            Tooltip v = (Tooltip)bindable;
            v.privateArrowPadding = (int)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            // The default converts the shape's pixel padding back to units, or is 0 without a
            // background shape.
            Tooltip view = ((Tooltip)bindable);
            return view.privateArrowPadding;
        }
        );

        /// <summary>
        /// Bindable Property of ItemGap
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ItemGapProperty = BindableProperty.Create("ItemGap", typeof(int), typeof(Tooltip), defaultValue: 0, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // ItemGap has no default-value creator and no getter, so its stored value starts at 0
            // whatever gap the preset uses; the callback writes the gap into the tooltip layout.
            Tooltip v = (Tooltip)bindable;
            v.privateItemGap = (int)newValue;
        });

        /// <summary>
        /// Bindable Property of RootLayoutAlign
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutAlignProperty = BindableProperty.Create("RootLayoutAlign", typeof(Aligns), typeof(Tooltip), defaultValue: default(Aligns), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Alignment goes straight to the root layout's parameters; no new layout pass is
            // triggered here.
            Tooltip v = (Tooltip)bindable;
            v.privateRootLayoutAlign = (Aligns)newValue;
        });

        /// <summary>
        /// Bindable Property of LabelProperty
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty LabelPropertyProperty = BindableProperty.Create("LabelProperty", typeof(Dictionary<string, object>), typeof(Tooltip), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Dictionaries are filtered against the label's CanBeChanged before being applied; a
            // null dictionary does nothing.
            Tooltip v = (Tooltip)bindable;
            v.privateLabelProperty = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// Bindable Property of SubLabelProperty
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubLabelPropertyProperty = BindableProperty.Create("SubLabelProperty", typeof(Dictionary<string, object>), typeof(Tooltip), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Same filtering as LabelProperty, applied to the sub-label view.
            Tooltip v = (Tooltip)bindable;
            v.privateSubLabelProperty = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// Bindable Property of IconProperty
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty IconPropertyProperty = BindableProperty.Create("IconProperty", typeof(Dictionary<string, object>), typeof(Tooltip), defaultValue: null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Same filtering as LabelProperty, applied to the icon view.
            Tooltip v = (Tooltip)bindable;
            v.privateIconProperty = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// Represents the positions in which arrow image can be added.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        public enum ArrowImagePosition
        {
            /// <summary>
            /// UpdateTooltipPadding groups these by side: the three Top positions add a unit of top
            /// padding, LeftCenter left, RightCenter right, and the three Bottom positions bottom.
            /// </summary>
            TopCenter,
            TopLeft,
            TopRight,
            BottomCenter,
            BottomLeft,
            BottomRight,
            LeftCenter,
            RightCenter,
        }

        /// <summary>
        /// Current arrow position, BottomCenter until set. UpdateComponent pushes it to the
        /// background shape on every layout pass, and UpdateTooltipPadding uses it to pick which
        /// side gets one extra unit of padding.
        /// </summary>
        private ArrowImagePosition? arrowPosition = ArrowImagePosition.BottomCenter;
        /// <summary>
        /// Last component size, in whole pixels, that UpdateLayout processed; used to skip repeat
        /// work when the size hasn't changed.
        /// </summary>
        private readonly Tizen.NUI.Size2D preSize = new(0, 0);

        /// <summary>
        /// Tooltip class constructor.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        public Tooltip() : base("C_TooltipSingleLine_01")
        {
            // Uses the default single-line preset with empty label text and no icon URL, so
            // Initialize hides the icon.
            Initialize();
        }

        /// <summary>
        /// Builds a non-existent Tooltip component with the Tooltip preset provided.
        /// </summary>
        /// <param name="preset">Preset to generate the Tooltip</param>
        /// <param name="text"> Tooltip text to be displayed on the preset. </param>
        /// <remarks>
        /// <code lang ="cs">
        /// // Example - Creating Tooltip with preset C_ToolTipSingleLine_01
        /// Tooltip tooltipPreset = new Tooltip(ComponentPresets.Tooltip.SingleLine01, "text");
        /// </code>
        /// </remarks>
        /// <since_tizen> 11 </since_tizen>
        public Tooltip(string preset, string text = "") : base(preset)
        {
            // No icon is given, so iconResourceUrl stays null and Initialize hides the preset's
            // icon.
            Initialize(text);
        }

        /// <summary>
        /// Builds a non-existent Tooltip component with the Tooltip preset provided
        /// </summary>
        /// <param name="preset"> Preset to generate the Toolltip </param>
        /// <param name="text"> Tooltip text to be displayed on the preset. </param>
        /// <param name="image"> The Image that is to be displayed along with text in tooltip.</param>
        /// <remarks>
        /// <code lang="cs">
        /// // Example - Creating Tooltip with preset C_ToolTipSingleLine_01
        /// Tooltip tooltipPreset = new Tooltip(ComponentPresets.Tooltip.SingleLine01, "text", ImageBox image);
        /// </code>
        /// </remarks>
        /// <since_tizen> 11 </since_tizen>
        public Tooltip(string preset, string text = "", ImageBox image = null) : base(preset)
        {
            // The icon's URL and size are copied into fields before Initialize, which applies them
            // to the preset's icon; a zero width or height is later replaced by the icon view's
            // own size in AdjustIconSize.
            if (image != null)
            {
                iconResourceUrl = image.ResourceUrl;
                iconWidth = image.UnitSizeWidth;
                iconHeight = image.UnitSizeHeight;
                FluxLogger.Info($"---- img width : {iconWidth} height: {iconHeight} url : {iconResourceUrl}");
            }
            Initialize(text);
        }

        /// <summary>
        /// Builds a non-existent Tooltip component with the Tooltip preset provided
        /// </summary>
        /// <param name="preset"> Preset to generate the Toolltip </param>
        /// <param name="labelContent"> Tooltip label content to be displayed on the preset. </param>
        /// <param name="subLabelContent"> Tooltip sub label content to be displayed on the preset. </param>
        /// <param name="icon"> The Image that is to be displayed along with label and sub label content in tooltip.</param>
        /// <remarks>
        /// <code lang="cs">
        /// // Example - Creating Tooltip with preset C_ToolTipSingleLine_01
        /// Tooltip tooltipPreset = new Tooltip(ComponentPresets.Tooltip.MultiLineWithIcon01, "label", "subLabel", "icon");
        /// </code>
        /// </remarks>
        /// <since_tizen> 11 </since_tizen>
        public Tooltip(string preset, string labelContent = "", string subLabelContent = "", ImageBox icon = null) : base(preset)
        {
            // As in the single-text constructor, the icon's data is captured first so Initialize
            // can apply it.
            if (icon != null)
            {
                iconResourceUrl = icon.ResourceUrl;
                iconWidth = icon.UnitSizeWidth;
                iconHeight = icon.UnitSizeHeight;
                FluxLogger.Info($"---- img width : {iconWidth} height: {iconHeight} url : {iconResourceUrl}");
            }
            // Both texts are measured here, so the natural widths used for sizing are known before
            // the first layout.
            Initialize(labelContent, subLabelContent);
        }

        #region PublicMethod
        /// <summary>
        /// Updates the layout of Tooltip component.
        /// </summary>
        /// <since_tizen> 11 </since_tizen>
        public override void UpdateLayout()
        {
            // Skips when the component has no positive size yet or when its size equals the one
            // last processed. Because UpdateComponent itself sets SizeWidth and SizeHeight, the
            // size recorded below is the result of that update. Example: a first call at 240x60
            // runs and records 240x60, and a repeat call at 240x60 does nothing.
            if ((SizeWidth <= 0) || (SizeHeight <= 0) || (preSize.Width == SizeWidth && preSize.Height == SizeHeight))
                return;
            FluxLogger.Info($"name = {Name}, w = {(int)SizeWidth}, h = {(int)SizeHeight}");
            // Labels are laid out and measured again first, so UpdateComponent sizes the tooltip
            // from current text widths.
            UpdateLabelSize();
            UpdateComponent();
            // Stored as whole pixels, since Size2D holds ints.
            preSize.Width = (int)SizeWidth;
            preSize.Height = (int)SizeHeight;
        }
        #endregion // PublicMethod

        #region Dispose
        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            // A second Dispose call returns here without touching the preset.
            if (disposed)
            {
                return;
            }
            // Only explicit disposal detaches the handler that SetTextToLabel attached to the
            // label's EnlargeChangedEvent.
            if (type is Tizen.NUI.DisposeTypes.Explicit)
            {
                if (tooltipPreset.Label != null)
                {
                    tooltipPreset.Label.EnlargeChangedEvent -= OnEnlargeChangedEvent;
                }
            }
            base.Dispose(type);
            // The preset reference is dropped after base disposal; the private properties
            // dereference it, so none of them may run afterwards.
            tooltipPreset = null;
        }
        #endregion // Dispose

        #region Private Variable
        /// <summary>
        /// Preset holding the child views (label, sub-label, icon, background shape and layouts)
        /// that the properties and layout steps read and write; assigned once by
        /// InitializeComponent.
        /// </summary>
        private TooltipPreset tooltipPreset = null;
        /// <summary>
        /// Icon URL to apply; when null at construction, Initialize hides the icon.
        /// </summary>
        private string iconResourceUrl = null;
        /// <summary>
        /// Requested icon size in units; 0 in either dimension means AdjustIconSize takes the icon
        /// view's own size.
        /// </summary>
        private int iconHeight = 0;
        private int iconWidth = 0;
        /// <summary>
        /// Working tooltip size in units, computed by CalculateLayoutUnitSize and clamped in
        /// AdjustTooltipSize before being written to the root layout.
        /// </summary>
        private int unitSizeWidth = 0, unitSizeHeight = 0;
        /// <summary>
        /// Clamp bounds. Each layout pass first sets both bounds to the natural size, then
        /// overrides them with MaximumUnitSize or MinimumUnitSize when those are set.
        /// </summary>
        private int maximumUnitSizeWidth = 0, maximumUnitSizeHeight = 0;
        private int minimumUnitSizeWidth = 0, minimumUnitSizeHeight = 0;
        /// <summary>
        /// Natural text sizes in pixels for the label and sub-label, read from
        /// TextBoxNaturalWidth/Height; UpdateComponent converts the wider of the two to units.
        /// </summary>
        private int textNaturalWidth = 0, textNaturalHeight = 0;
        private int subTextNaturalWidth = 0, subTextNaturalHeight = 0;
        #endregion // Private Variable

        #region Protected Method
        /// <summary>
        /// Any base update request goes through UpdateLayout, so the same size-change check
        /// applies.
        /// </summary>
        protected override void OnUpdate()
        {
            UpdateLayout();
        }

        /// <summary>
        /// Scales the component's unit size by 1.2 on enlarge and divides by 1.2 on restore,
        /// truncating each time. Example: width 100 becomes 120 and returns to 100, but 101 becomes
        /// 121 (from 121.2) and then 100 (from 100.83), so a round trip can lose a unit.
        /// </summary>
        protected override void OnEnlargeChanged(object sender, EventArgs e)
        {
            if (SystemProperty.Instance.Enlarge)
            {
                UnitSizeWidth = (int)(UnitSizeWidth * 1.2f);
                UnitSizeHeight = (int)(UnitSizeHeight * 1.2f);
            }
            else
            {
                UnitSizeWidth = (int)(UnitSizeWidth / 1.2f);
                UnitSizeHeight = (int)(UnitSizeHeight / 1.2f);
            }

            FluxLogger.Info($"OnEnlargeChanged  : this Width: {UnitSizeWidth} Height: {UnitSizeHeight}");
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the position at which the arrow image has to be placed in the tooltip.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     ArrowPosition = Tooltip.ArrowImagePosition.TopLeft
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public ArrowImagePosition? ArrowPosition
        {
            // Returns the bound value; when nothing was set, it comes from the default-value
            // creator, which reports the arrowPosition field (BottomCenter).
            get { return (ArrowImagePosition?)GetValue(ArrowPositionProperty); }
            set { SetValue(ArrowPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the url of a image to be displayed on the image box of tooltip component.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     ImageResourceUrl = "Image.jpg"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public string ImageResourceUrl
        {
            // ImageResourceUrl and ResourceUrl both read the icon view's URL; they differ only in
            // that setting null is ignored here.
            get { return (string)GetValue(ImageResourceUrlProperty); }
            set { SetValue(ImageResourceUrlProperty, value); }
        }

        /// <summary>
        /// Gets or sets the label of the tooltip component.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     Label = "Text"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public string Label
        {
            get { return (string)GetValue(LabelPropertyAlone); }
            set { SetValue(LabelPropertyAlone, value); }
        }

        /// <summary>
        /// Gets or sets the sub label of the tooltip component. 
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     SubLabel = "Text"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public string SubLabel
        {
            get { return (string)GetValue(SubLabelPropertyAlone); ; }
            set { SetValue(SubLabelPropertyAlone, value); }
        }

        /// <summary>
        /// Gets or sets the size of the text of tooltip.
        /// </summary>  
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     PointSize = "16"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public int PointSize
        {
            get { return (int)GetValue(PointSizeProperty); ; }
            set { SetValue(PointSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the text of sub label in tooltip.
        /// </summary>  
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     PointSize = "16"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public int SubLabelPointSize
        {
            get { return (int)GetValue(SubLabelPointSizeProperty); ; }
            set { SetValue(SubLabelPointSizeProperty, value); }
        }


        /// <summary>
        /// Gets or sets the text color chip on the label.
        /// </summary>  
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     TextColorChip = "col_apps_common_f_default"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public string TextColorChip
        {
            get { return (string)GetValue(TextColorChipProperty); }
            set { SetValue(TextColorChipProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color chip on the sub label.
        /// </summary>  
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     SubLabelTextColorChip = "col_apps_common_f_default"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public string SubLabelTextColorChip
        {
            get { return (string)GetValue(SubLabelTextColorChipProperty); }
            set { SetValue(SubLabelTextColorChipProperty, value); }
        }


        /// <summary>
        /// Gets or sets the background color chip of the tooltip.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     BackgroundColorChip = "col_tv_tooltip_bg"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public string BackgroundColorChip
        {
            get { return (string)GetValue(BackgroundColorChipProperty); }
            set { SetValue(BackgroundColorChipProperty, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal size of the label, after which it can be rendered in multiple lines.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     MultiLineMaxWidth = "80"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public int MultiLineMaxWidth
        {
            // The value is the width of MaximumUnitSize and only takes effect when the component
            // has a MaximumUnitSize.
            get { return (int)GetValue(MultiLineMaxWidthProperty); }
            set { SetValue(MultiLineMaxWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the Icon placed on the tooltip.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     IconSize = new UnitSize(100,100)
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public UnitSize IconSize
        {
            get { return (UnitSize)GetValue(IconSizeProperty); }
            set { SetValue(IconSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the resource file URL of the Icon.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     ResourceUrl = "Image.png"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public string ResourceUrl
        {
            get { return (string)GetValue(ResourceUrlProperty); }
            set { SetValue(ResourceUrlProperty, value); }
        }

        /// <summary>
        /// Gets or Sets the padding of tooltip arrow.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     ArrowPadding = "30"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public int ArrowPadding
        {
            get { return (int)GetValue(ArrowPaddingProperty); }
            set { SetValue(ArrowPaddingProperty, value); }
        }

        /// <summary>
        /// Sets the gap between items inside the tooltip.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     ItemGap = "30"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public int ItemGap
        {
            // Setter-only; the gap goes to the tooltip layout's item gap, which sizing adds
            // between icon and text.
            set { SetValue(ItemGapProperty, value); }
        }

        /// <summary>
        /// Gets or sets the alignment at which the items should be placed on tooltip.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     RootLayoutAlign = Align.CenterMiddle
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public Aligns RootLayoutAlign
        {
            get { return (Aligns)GetValue(RootLayoutAlignProperty); }
            set { SetValue(RootLayoutAlignProperty, value); }
        }

        /// <summary>
        /// Gets or Sets the property that defines the label.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     LabelProperty = "null"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public Dictionary<string, object> LabelProperty
        {
            // The getter returns the dictionary as set, while the label receives a filtered copy.
            get { return (Dictionary<string, object>)GetValue(LabelPropertyProperty); }
            set { SetValue(LabelPropertyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the property that defines the sub label.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     SubLabelProperty = "null"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public Dictionary<string, object> SubLabelProperty
        {
            get { return (Dictionary<string, object>)GetValue(SubLabelPropertyProperty); }
            set { SetValue(SubLabelPropertyProperty, value); }
        }

        /// <summary>
        /// Sets the property of the icon that has to be placed on the tooltip.
        /// </summary>
        /// <example>
        /// <code lang="cs">
        /// Tooltip tooltip = new Tooltip()
        /// {
        ///     IconProperty = "null"
        /// }
        /// </code>
        /// </example>
        /// <since_tizen> 11 </since_tizen>
        public Dictionary<string, object> IconProperty
        {
            // Setter-only; keys the icon refuses are filtered out before the dictionary is
            // applied.
            set { SetValue(IconPropertyProperty, value); }
        }

        #endregion // Public Properties

        #region Bindable Properties Method
        /// <summary>
        /// Setting the arrow recomputes the side paddings before the new layout pass, so the new
        /// padding is included in the computed size.
        /// </summary>
        private ArrowImagePosition? privateArrowPosition
        {
            get
            {
                return arrowPosition;
            }
            set
            {
                arrowPosition = value;
                // Padding must be updated before UpdateComponent because CalculateLayoutUnitSize
                // reads the tooltip layout's padding.
                UpdateTooltipPadding(arrowPosition);
                UpdateComponent();
            }
        }

        private string privateImageResourceUrl
        {
            get
            {
                // Reads the icon view directly, so it returns whatever URL was last applied,
                // including one from a constructor.
                return tooltipPreset.Icon?.ResourceUrl;
            }
            set
            {
                // A null URL is ignored, so the current icon image stays. A URL is set as
                // ResourceUrl sets it, which also shows the icon.
                if (tooltipPreset.Icon != null && value != null)
                    privateResourceUrl = value;
            }
        }

        private string privateLabel
        {
            get
            {
                return tooltipPreset.Label?.Text;
            }
            set
            {
                if (tooltipPreset.Label == null)
                    return;

                // Natural sizes are saved first, so a new text whose measured width and height
                // match the old ones skips the layout pass.
                int textNaturalWidthTemp = textNaturalWidth;
                int textNaturalHeightTemp = textNaturalHeight;
                SetTextToLabel(tooltipPreset.Label, value);
                if (textNaturalWidthTemp != textNaturalWidth || textNaturalHeightTemp != textNaturalHeight)
                    UpdateComponent();
            }
        }

        private string privateSubLabel
        {
            get
            {
                return tooltipPreset.SubLabel?.Text;
            }
            set
            {
                if (tooltipPreset.SubLabel == null)
                    return;

                // Same check as for the label, using the sub-label's natural size fields.
                int subTextNaturalWidthTemp = subTextNaturalWidth;
                int subTextNaturalHeightTemp = subTextNaturalHeight;
                SetTextToLabel(tooltipPreset.SubLabel, value);
                if (subTextNaturalWidthTemp != subTextNaturalWidth || subTextNaturalHeightTemp != subTextNaturalHeight)
                    UpdateComponent();
            }
        }

        private int privatePointSize
        {
            get
            {
                return tooltipPreset.Label.PointSize;
            }
            set
            {
                // A null label or an unchanged point size returns here; otherwise the new size is
                // applied and UpdateComponent runs.
                if (tooltipPreset.Label == null || tooltipPreset.Label.PointSize == value)
                    return;

                FluxLogger.Info($" label.PointSize : {value}");
                tooltipPreset.Label.PointSize = value;
                UpdateComponent();
            }
        }

        private int privateSubLabelPointSize
        {
            get
            {
                // Returns 0 when the preset has no sub-label.
                return tooltipPreset.SubLabel != null ? tooltipPreset.SubLabel.PointSize : 0;
            }
            set
            {
                if (tooltipPreset.SubLabel == null || tooltipPreset.SubLabel.PointSize == value)
                    return;

                FluxLogger.Info($" subLabel.PointSize : {value}");
                tooltipPreset.SubLabel.PointSize = value;
                UpdateComponent();
            }
        }

        private string privateTextColorChip
        {
            get
            {
                return tooltipPreset.Label?.ThemeTextColorChip;
            }
            set
            {
                // Without a label the chip is ignored; setting it doesn't resize the tooltip.
                if (tooltipPreset.Label != null)
                {
                    tooltipPreset.Label.ThemeTextColorChip = value;
                    FluxLogger.Info($" textColorChip : {tooltipPreset.Label.ThemeTextColorChip}");
                }
            }
        }

        private string privateSubLabelTextColorChip
        {
            get
            {
                return tooltipPreset.SubLabel?.ThemeTextColorChip;
            }
            set
            {
                if (tooltipPreset.SubLabel != null)
                {
                    tooltipPreset.SubLabel.ThemeTextColorChip = value;
                    FluxLogger.Info($" subLabelTextColorChip : {tooltipPreset.SubLabel.ThemeTextColorChip}");
                }
            }
        }

        private string privateBackgroundColorChip
        {
            get
            {
                return tooltipPreset.BackgroundShape?.BackgroundColorChip;
            }
            set
            {
                // The shape must be redrawn for the new chip to show, so UpdateBackground follows
                // the assignment.
                if (tooltipPreset.BackgroundShape != null)
                {
                    tooltipPreset.BackgroundShape.BackgroundColorChip = value;
                    FluxLogger.Info($" backgroundColorChip : {tooltipPreset.BackgroundShape.BackgroundColorChip}");
                    tooltipPreset.BackgroundShape.UpdateBackground();
                }
            }
        }

        private int privateMultiLineMaxWidth
        {
            get
            {
                int? retValue = MaximumUnitSize?.Width;
                // No maximum size: no width limit (0), as the setter leaves it.
                return retValue ?? 0;
            }
            set
            {
                // Nothing happens without a MaximumUnitSize, and an equal width skips the layout
                // pass.
                if (MaximumUnitSize == null || MaximumUnitSize.Width == value)
                    return;

                MaximumUnitSize.Width = value;
                UpdateComponent();
            }
        }

        private UnitSize privateIconSize
        {
            get
            {
                return tooltipPreset.Icon?.UnitSize;
            }
            set
            {
                // Icon size only matters when the preset has an icon; otherwise the value is
                // dropped and iconWidth/iconHeight keep their values.
                if (tooltipPreset.Icon != null)
                {
                    iconWidth = value.Width;
                    iconHeight = value.Height;
                    UpdateComponent();
                }
            }
        }

        private string privateResourceUrl
        {
            get
            {
                return tooltipPreset.Icon?.ResourceUrl;
            }
            set
            {
                // The URL is kept in iconResourceUrl and applied by setIconResourceUrl, which also
                // resizes and shows the icon. No layout pass is requested here; the tooltip size
                // picks up the icon on the next UpdateComponent.
                if (tooltipPreset.Icon != null)
                {
                    iconResourceUrl = value;
                    setIconResourceUrl();
                }

            }
        }

        private int privateArrowPadding
        {
            get
            {
                int arrowUnitSizePadding = 0;
                if (tooltipPreset.BackgroundShape != null)
                {
                    // The shape stores pixels, which are converted to units for the caller.
                    arrowUnitSizePadding = DisplayMetrics.Instance.PixelToUnit(tooltipPreset.BackgroundShape.ArrowPixelPadding);
                }
                return arrowUnitSizePadding;
            }
            set
            {
                if (tooltipPreset.BackgroundShape != null)
                {
                    // The value is stored in pixels on the shape, which is then redrawn.
                    tooltipPreset.BackgroundShape.ArrowPixelPadding = DisplayMetrics.Instance.UnitToPixel(value);
                    FluxLogger.Info($" ArrowPadding : {tooltipPreset.BackgroundShape.ArrowPixelPadding}");
                    tooltipPreset.BackgroundShape.UpdateBackground();
                }

            }
        }

        private int privateItemGap
        {
            set
            {
                if (tooltipPreset.BackgroundShape != null)
                {
                    tooltipPreset.TooltipLayout.LayoutParam.ItemGap = value;
                    FluxLogger.Info($" ItemGap : {tooltipPreset.TooltipLayout.LayoutParam.ItemGap}");
                }
            }
        }

        private Aligns privateRootLayoutAlign
        {
            set
            {
                tooltipPreset.RootLayout.LayoutParam.Align = value;
            }
        }

        private Dictionary<string, object> privateLabelProperty
        {
            set
            {
                // A null dictionary does nothing and leaves the label as it is.
                if (value == null)
                    return;

                if (tooltipPreset.Label != null)
                {
                    value = new Dictionary<string, object>(value);
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        // Keys the target refuses to change are dropped before the dictionary is
                        // applied. A copy is filtered, so the dictionary passed in stays as it is.
                        if (tooltipPreset.Label.CanBeChanged(item.Key) == false)
                        {
                            value.Remove(item.Key);
                        }
                    }
                    tooltipPreset.Label.SetProperty(value);
                }
            }
        }

        private Dictionary<string, object> privateSubLabelProperty
        {
            set
            {
                if (value == null)
                    return;

                if (tooltipPreset.SubLabel != null)
                {
                    value = new Dictionary<string, object>(value);
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        // Same filtering as for the label: keys the sub-label refuses are removed
                        // from the copy.
                        if (tooltipPreset.SubLabel.CanBeChanged(item.Key) == false)
                        {
                            value.Remove(item.Key);
                        }
                    }
                    tooltipPreset.SubLabel.SetProperty(value);
                }
            }
        }

        private Dictionary<string, object> privateIconProperty
        {
            set
            {
                // A null dictionary, or a preset without an icon, leaves the icon unchanged.
                if (value == null)
                    return;

                if (tooltipPreset.Icon != null)
                {
                    value = new Dictionary<string, object>(value);
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        // Keys the icon refuses are dropped from the copy, as for the labels.
                        if (tooltipPreset.Icon.CanBeChanged(item.Key) == false)
                        {
                            value.Remove(item.Key);
                        }
                    }
                    tooltipPreset.Icon.SetProperty(value);
                }
            }
        }
        #endregion //Bindable Properties Method

        #region Private Method
        /// <summary>
        /// Accepts only a TooltipPreset, throwing ArgumentNullException for any other preset or for
        /// null. The first preset is kept, and later calls return without replacing it.
        /// </summary>
        internal override void InitializeComponent(PresetBase preset)
        {
            TooltipPreset presetBase = preset as TooltipPreset;
            if (presetBase == null)
            {
                throw new ArgumentNullException($"preset was wrong : {preset}");
            }

            if (tooltipPreset != null)
                return;

            tooltipPreset = presetBase;
        }

        /// <summary>
        /// The plane color lives on the background shape; null when there is no preset or no shape.
        /// </summary>
        internal override Tizen.NUI.Color GetPlaneColor()
        {
            return tooltipPreset?.BackgroundShape?.PlaneColor;
        }

        internal override void SetPlaneColor(Tizen.NUI.Color color)
        {
            // Without a background shape the color is ignored.
            if (tooltipPreset?.BackgroundShape != null)
            {
                tooltipPreset.BackgroundShape.PlaneColor = color;
            }
        }

        /// <summary>
        /// Runs at the end of each constructor. The tooltip is drawn as a 2D overlay, and the icon
        /// gets the constructor's URL and size or is hidden when no URL was given. Both texts are
        /// then set and measured. tooltipPreset must already be assigned.
        /// </summary>
        private void Initialize(string labelContent = "", string subLabelContent = "")
        {
            DrawMode = Tizen.NUI.DrawModeType.Overlay2D;

            if (iconResourceUrl != null)
            {
                // A URL with no icon view in the preset stays in the field but is not shown.
                if (tooltipPreset.Icon != null)
                {
                    tooltipPreset.Icon.ResourceUrl = iconResourceUrl;
                    AdjustIconSize();
                    FluxLogger.Info($"---- img width : {tooltipPreset.Icon.UnitSizeWidth} height: {tooltipPreset.Icon.UnitSizeHeight} url : {tooltipPreset.Icon.ResourceUrl}");
                }
            }
            else
            {
                // Without a constructor URL the icon is hidden; it reappears only through
                // setIconResourceUrl, which calls Show.
                tooltipPreset.Icon?.Hide();
            }
            // Empty strings are set when no text is given, so the natural sizes are measured for
            // empty text.
            SetTextToLabel(tooltipPreset.Label, labelContent);
            SetTextToLabel(tooltipPreset.SubLabel, subLabelContent);
        }

        /// <summary>
        /// Writes text to a label and records its natural size in the fields matching the label's
        /// Name, "Label" or "SubLabel"; a label with any other name only gets the text. A null
        /// label is skipped.
        /// </summary>
        private void SetTextToLabel(TextBox label, string content)
        {
            if (label == null)
                return;

            // Removing before adding keeps exactly one subscription, since this runs on every text
            // change.
            label.EnlargeChangedEvent -= OnEnlargeChangedEvent;
            label.EnlargeChangedEvent += OnEnlargeChangedEvent;
            label.Text = content;
            FluxLogger.Info($"[{ID}] Text :{content}, this.UnitSizeWidth : {UnitSizeWidth}, label.UnitSizeWidth: {label.UnitSizeWidth}");
            if (label.Name == "Label")
            {
                FluxLogger.Info($"[{ID}] textNaturalWidth:{textNaturalWidth}, label.TextBoxNaturalWidth:{label.TextBoxNaturalWidth}, " +
                    $"textNaturalHeight:{textNaturalHeight}, label.TextBoxNaturalHeight:{label.TextBoxNaturalHeight}");
                // These fields are what UpdateComponent reads; the privateLabel setter compares
                // them before and after this call.
                textNaturalWidth = label.TextBoxNaturalWidth;
                textNaturalHeight = label.TextBoxNaturalHeight;
            }
            else if (label.Name == "SubLabel")
            {
                FluxLogger.Info($"[{ID}] subTextNaturalWidth:{subTextNaturalWidth}, label.TextBoxNaturalWidth:{label.TextBoxNaturalWidth}, " +
                    $"subTextNaturalHeight:{subTextNaturalHeight}, label.TextBoxNaturalHeight:{label.TextBoxNaturalHeight}");
                subTextNaturalWidth = label.TextBoxNaturalWidth;
                subTextNaturalHeight = label.TextBoxNaturalHeight;
            }
        }

        /// <summary>
        /// Called when a label reports an enlarge change: it re-reads that label's natural size and
        /// lays the tooltip out again. UpdateComponent runs even when the sender is not a TextBox.
        /// </summary>
        private void OnEnlargeChangedEvent(object sender, EventArgs e)
        {
            if (sender is TextBox textBox)
            {
                if (textBox.Name == "Label")
                {
                    textNaturalWidth = tooltipPreset.Label.TextBoxNaturalWidth;
                    textNaturalHeight = tooltipPreset.Label.TextBoxNaturalHeight;
                }
                else if (textBox.Name == "SubLabel")
                {
                    subTextNaturalWidth = tooltipPreset.SubLabel.TextBoxNaturalWidth;
                    subTextNaturalHeight = tooltipPreset.SubLabel.TextBoxNaturalHeight;
                }
            }
            UpdateComponent();
        }

        /// <summary>
        /// Applies the stored URL, resizes the icon and shows it; without an icon view nothing
        /// changes.
        /// </summary>
        private void setIconResourceUrl()
        {
            if (tooltipPreset.Icon != null)
            {
                tooltipPreset.Icon.ResourceUrl = iconResourceUrl;
                AdjustIconSize();
                tooltipPreset.Icon?.Show();
            }
        }

        /// <summary>
        /// Decides the icon's size and requires a non-null icon. When either requested dimension is
        /// 0 and the icon has a UnitSize, both dimensions are taken from the icon view; the result
        /// is then written back. Example: iconWidth 0, iconHeight 50 and a 40x40 icon yield 40x40.
        /// </summary>
        private void AdjustIconSize()
        {
            if (tooltipPreset.Icon.UnitSize != null && (iconWidth == 0 || iconHeight == 0))
            {
                FluxLogger.Info($"tooltipPreset.Icon.UnitSize :({tooltipPreset.Icon.UnitSizeWidth}, {tooltipPreset.Icon.UnitSizeHeight})");
                iconWidth = tooltipPreset.Icon.UnitSizeWidth;
                iconHeight = tooltipPreset.Icon.UnitSizeHeight;
            }

            tooltipPreset.Icon.UnitSizeWidth = iconWidth;
            tooltipPreset.Icon.UnitSizeHeight = iconHeight;
            FluxLogger.Info($"tooltipPreset.Icon.Size :({tooltipPreset.Icon.UnitSizeWidth}, {tooltipPreset.Icon.UnitSizeHeight})");
        }

        /// <summary>
        /// Recomputes the tooltip size from the stored natural text widths, applies it to the root
        /// layout and the component, lays them out, then redraws the background.
        /// </summary>
        private void UpdateComponent()
        {
            FluxLogger.Info($"[{ID}] UpdateComponent");

            // Text width is the wider of label and sub-label, converted from pixels to units, plus
            // one. Example: natural widths of 300 px and 420 px use 420; if PixelToUnit gives 70,
            // sizing starts from 71. With neither label present, no size is computed and the root
            // layout keeps its size.
            if (tooltipPreset.Label != null && tooltipPreset.SubLabel != null)
            {
                AdjustTooltipSize(DisplayMetrics.Instance.PixelToUnit(Math.Max(textNaturalWidth, subTextNaturalWidth)) + 1);
            }
            else if (tooltipPreset.Label != null)
            {
                AdjustTooltipSize(DisplayMetrics.Instance.PixelToUnit(textNaturalWidth) + 1);
            }
            else if (tooltipPreset.SubLabel != null)
            {
                AdjustTooltipSize(DisplayMetrics.Instance.PixelToUnit(subTextNaturalWidth) + 1);
            }

            if (tooltipPreset.BackgroundShape != null)
            {
                // The shape's size is zeroed before layout; after base.UpdateLayout it receives
                // the arrow position and is redrawn.
                tooltipPreset.BackgroundShape.SizeWidth = 0;
                tooltipPreset.BackgroundShape.SizeHeight = 0;
            }
            // The component takes the root layout's size, which AdjustTooltipSize has just set in
            // units.
            SizeWidth = tooltipPreset.RootLayout.SizeWidth;
            SizeHeight = tooltipPreset.RootLayout.SizeHeight;

            base.UpdateLayout();
            if (tooltipPreset.BackgroundShape != null)
            {

                // The arrow is reapplied on every update, so the shape draws the current position.
                tooltipPreset.BackgroundShape.ArrowPosition = arrowPosition;
                tooltipPreset.BackgroundShape.UpdateBackground();
            }
            return;
        }

        /// <summary>
        /// The icon takes part in sizing only when its view has a non-empty URL; its size is then
        /// settled first, so the width calculation reads it.
        /// </summary>
        private void AdjustTooltipSize(int textNaturalUnitSizeWidth)
        {
            if (!string.IsNullOrEmpty(tooltipPreset.Icon?.ResourceUrl))
            {
                AdjustIconSize();
                AdjustTooltipSize(true, textNaturalUnitSizeWidth);
            }
            else
            {
                AdjustTooltipSize(false, textNaturalUnitSizeWidth);
            }
        }

        private void AdjustTooltipSize(bool icon, int textNaturalUnitSizeWidth)
        {
            // Steps run in order: natural size, then bounds (each defaulting to the natural size),
            // then clamping. Width is clamped to the maximum first and the minimum second, so a
            // minimum larger than the maximum wins. Example: natural 500, max 400 and min 120 give
            // 400; without MaximumUnitSize or MinimumUnitSize both bounds equal 500 and nothing
            // changes.
            Padding toolaLayoutPadding = tooltipPreset.TooltipLayout.LayoutParam.Padding;
            CalculateLayoutUnitSize(icon, toolaLayoutPadding, textNaturalUnitSizeWidth);
            CalculateLayoutMaximumUnitSize();
            CalculateLayoutMinimumUnitSize();

            unitSizeWidth = unitSizeWidth > maximumUnitSizeWidth ? maximumUnitSizeWidth : unitSizeWidth;
            unitSizeWidth = unitSizeWidth < minimumUnitSizeWidth ? minimumUnitSizeWidth : unitSizeWidth;

            // Multi-line presets are recognized by "MultiLine" in the preset's ToString. The label
            // width is fixed to the tooltip width minus padding, and minus icon and gap when there
            // is an icon. Height becomes padding plus the label's height, or padding plus the icon
            // height if taller. Example: width 400, padding 20/20, icon 40 and gap 10 give a label
            // width of 310.
            if (tooltipPreset.ToString().Contains("MultiLine"))
            {
                int textBoxWidth = unitSizeWidth - toolaLayoutPadding.Left - toolaLayoutPadding.Right;
                if (icon)
                {
                    textBoxWidth -= (tooltipPreset.Icon.UnitSizeWidth + tooltipPreset.TooltipLayout.LayoutParam.ItemGap);
                }
                tooltipPreset.Label.UnitSizeWidth = textBoxWidth;
                // This replaces the height from CalculateLayoutUnitSize, so in this branch the
                // height is built from the label alone.
                unitSizeHeight = toolaLayoutPadding.Top + toolaLayoutPadding.Bottom + tooltipPreset.Label.UnitSizeHeight;
                if (icon && iconHeight > tooltipPreset.Label.UnitSizeHeight)
                {
                    unitSizeHeight = unitSizeHeight - tooltipPreset.Label.UnitSizeHeight + iconHeight;
                }
                FluxLogger.Info($"MultiLine textBoxWidth:{textBoxWidth} LabelUnit:({tooltipPreset.Label.UnitSizeWidth},{tooltipPreset.Label.UnitSizeHeight})");
            }
            // Height is clamped after the multi-line recalculation, with the minimum applied last.
            unitSizeHeight = unitSizeHeight > maximumUnitSizeHeight ? maximumUnitSizeHeight : unitSizeHeight;
            unitSizeHeight = unitSizeHeight < minimumUnitSizeHeight ? minimumUnitSizeHeight : unitSizeHeight;
            // The final size goes to the root layout, which UpdateComponent then copies onto the
            // component.
            tooltipPreset.RootLayout.UnitSizeWidth = unitSizeWidth;
            tooltipPreset.RootLayout.UnitSizeHeight = unitSizeHeight;
        }

        /// <summary>
        /// Width is horizontal padding plus text width. Height is vertical padding plus label
        /// height, plus sub-label height and the label layout's gap when there is a sub-label. An
        /// icon adds its width and the tooltip layout's gap, and raises the height to icon plus
        /// padding if larger. Example: padding 20, text 100, label 30, sub-label 24, gap 4 give 140
        /// x 98; icon 40 and gap 10 give 190 x 98.
        /// </summary>
        private void CalculateLayoutUnitSize(bool icon, Padding toolaLayoutPadding, int textNaturalUnitSizeWidth)
        {
            unitSizeWidth = toolaLayoutPadding.Left + toolaLayoutPadding.Right + textNaturalUnitSizeWidth;
            unitSizeHeight = toolaLayoutPadding.Top + toolaLayoutPadding.Bottom + tooltipPreset.Label.UnitSizeHeight;
            if (tooltipPreset.SubLabel != null)
            {
                unitSizeHeight += tooltipPreset.SubLabel.UnitSizeHeight + tooltipPreset.LabelLayout.LayoutParam.ItemGap;
            }

            if (icon)
            {
                unitSizeWidth += tooltipPreset.Icon.UnitSizeWidth + tooltipPreset.TooltipLayout.LayoutParam.ItemGap;
                if ((iconHeight + toolaLayoutPadding.Top + toolaLayoutPadding.Bottom) > unitSizeHeight)
                {
                    unitSizeHeight = iconHeight + toolaLayoutPadding.Top + toolaLayoutPadding.Bottom;
                }
            }
            FluxLogger.Info($"textNaturalUnitSizeWidth:{textNaturalUnitSizeWidth} LabelUnit:({tooltipPreset.Label.UnitSizeWidth},{tooltipPreset.Label.UnitSizeHeight})");
            // Bounds start equal to the natural size, so clamping does nothing unless
            // MaximumUnitSize or MinimumUnitSize overrides them.
            minimumUnitSizeWidth = maximumUnitSizeWidth = unitSizeWidth;
            minimumUnitSizeHeight = maximumUnitSizeHeight = unitSizeHeight;
            FluxLogger.Info($"unitSize:({unitSizeWidth} , {unitSizeHeight})");
        }

        /// <summary>
        /// A set MaximumUnitSize replaces the upper bounds and also limits the labels' widths
        /// through UpdateLabelMaxWidth.
        /// </summary>
        private void CalculateLayoutMaximumUnitSize()
        {
            if (MaximumUnitSize != null)
            {
                FluxLogger.Info($"maximumUnitSize:({maximumUnitSizeWidth} , {maximumUnitSizeHeight}) " +
                    $"MaximumUnitSize ({MaximumUnitSize.Width},{MaximumUnitSize.Height})");
                maximumUnitSizeWidth = MaximumUnitSize.Width;
                maximumUnitSizeHeight = MaximumUnitSize.Height;
                UpdateLabelMaxWidth();
            }
        }

        /// <summary>
        /// A set MinimumUnitSize replaces the lower bounds and also sets the labels' minimum widths
        /// through UpdateLabelMinWidth.
        /// </summary>
        private void CalculateLayoutMinimumUnitSize()
        {
            if (MinimumUnitSize != null)
            {
                FluxLogger.Info($"minimumUnitSize:({minimumUnitSizeWidth} , {minimumUnitSizeHeight}) " +
                    $"MinimumUnitSize ({MinimumUnitSize.Width},{MinimumUnitSize.Height})");
                minimumUnitSizeWidth = MinimumUnitSize.Width;
                minimumUnitSizeHeight = MinimumUnitSize.Height;
                UpdateLabelMinWidth();
            }
        }

        /// <summary>
        /// Resets the tooltip layout padding from the preset's padding, then adds one unit on the
        /// arrow's side; starting from the preset each time means moving the arrow doesn't
        /// accumulate padding. Example: a preset top of 10 with TopCenter gives 11, and switching
        /// to LeftCenter restores 10 and makes left Start+1. A null position leaves the preset
        /// padding.
        /// </summary>
        private void UpdateTooltipPadding(ArrowImagePosition? arrowImagePosition)
        {
            tooltipPreset.TooltipLayout.LayoutParam.Padding = new Padding((int)tooltipPreset.Padding.Start,
                                                                          (int)tooltipPreset.Padding.End,
                                                                          (int)tooltipPreset.Padding.Top,
                                                                          (int)tooltipPreset.Padding.Bottom);

            if (arrowImagePosition == ArrowImagePosition.TopLeft ||
                arrowImagePosition == ArrowImagePosition.TopCenter ||
                arrowImagePosition == ArrowImagePosition.TopRight)
            {
                tooltipPreset.TooltipLayout.LayoutParam.Padding.Top = tooltipPreset.Padding.Top + 1;
            }
            else if (arrowImagePosition == ArrowImagePosition.LeftCenter)
            {
                tooltipPreset.TooltipLayout.LayoutParam.Padding.Left = tooltipPreset.Padding.Start + 1;
            }
            else if (arrowImagePosition == ArrowImagePosition.RightCenter)
            {
                tooltipPreset.TooltipLayout.LayoutParam.Padding.Right = tooltipPreset.Padding.End + 1;
            }
            else if (arrowImagePosition == ArrowImagePosition.BottomLeft ||
                     arrowImagePosition == ArrowImagePosition.BottomCenter ||
                     arrowImagePosition == ArrowImagePosition.BottomRight)
            {
                tooltipPreset.TooltipLayout.LayoutParam.Padding.Bottom = tooltipPreset.Padding.Bottom + 1;
            }
        }

        /// <summary>
        /// Runs only when the width policy is Wrap. Each label's maximum width becomes
        /// MaximumUnitSize.Width minus horizontal padding, and also minus gap and icon width when
        /// the icon is visible. Heights keep the labels' current unit height. Example: max 400,
        /// padding 20/20, a visible 40 icon and gap 10 give 310.
        /// </summary>
        private void UpdateLabelMaxWidth()
        {
            if (tooltipPreset.TooltipLayout == null || tooltipPreset.TooltipLayout.LayoutParam.WidthResizePolicy != ResizePolicyTypes.Wrap)
                return;

            int layoutLeftPadding = tooltipPreset.TooltipLayout.LayoutParam.Padding.Left;
            int layoutRightPadding = tooltipPreset.TooltipLayout.LayoutParam.Padding.Right;
            int layoutItemGap = tooltipPreset.TooltipLayout.LayoutParam.ItemGap;

            int textBoxUnitSizeWidth;
            if (tooltipPreset.Icon != null && tooltipPreset.Icon.Visibility)
            {
                textBoxUnitSizeWidth = MaximumUnitSize.Width - layoutLeftPadding - layoutRightPadding - layoutItemGap - tooltipPreset.Icon.UnitSizeWidth;
            }
            else
            {
                textBoxUnitSizeWidth = MaximumUnitSize.Width - layoutLeftPadding - layoutRightPadding;
            }
            if (tooltipPreset.Label != null)
                tooltipPreset.Label.MaximumUnitSize = new UnitSize(textBoxUnitSizeWidth, tooltipPreset.Label.UnitSizeHeight);
            if (tooltipPreset.SubLabel != null)
                tooltipPreset.SubLabel.MaximumUnitSize = new UnitSize(textBoxUnitSizeWidth, tooltipPreset.SubLabel.UnitSizeHeight);
        }

        /// <summary>
        /// Same calculation as UpdateLabelMaxWidth, but from MinimumUnitSize and applied to the
        /// labels' minimum size.
        /// </summary>
        private void UpdateLabelMinWidth()
        {
            if (tooltipPreset.TooltipLayout == null || tooltipPreset.TooltipLayout.LayoutParam.WidthResizePolicy != ResizePolicyTypes.Wrap)
                return;

            int layoutLeftPadding = tooltipPreset.TooltipLayout.LayoutParam.Padding.Left;
            int layoutRightPadding = tooltipPreset.TooltipLayout.LayoutParam.Padding.Right;
            int layoutItemGap = tooltipPreset.TooltipLayout.LayoutParam.ItemGap;

            int textBoxUnitSizeWidth;
            if (tooltipPreset.Icon != null && tooltipPreset.Icon.Visibility)
            {
                textBoxUnitSizeWidth = MinimumUnitSize.Width - layoutLeftPadding - layoutRightPadding - layoutItemGap - tooltipPreset.Icon.UnitSizeWidth;
            }
            else
            {
                textBoxUnitSizeWidth = MinimumUnitSize.Width - layoutLeftPadding - layoutRightPadding;
            }
            if (tooltipPreset.Label != null)
                tooltipPreset.Label.MinimumUnitSize = new UnitSize(textBoxUnitSizeWidth, tooltipPreset.Label.UnitSizeHeight);
            if (tooltipPreset.SubLabel != null)
                tooltipPreset.SubLabel.MinimumUnitSize = new UnitSize(textBoxUnitSizeWidth, tooltipPreset.SubLabel.UnitSizeHeight);
        }

        /// <summary>
        /// Lays out each existing label again and refreshes the stored natural sizes, so
        /// UpdateComponent sizes from current text after a resize.
        /// </summary>
        private void UpdateLabelSize()
        {
            if (tooltipPreset.Label != null)
            {
                tooltipPreset.Label.UpdateLayout();
                textNaturalWidth = tooltipPreset.Label.TextBoxNaturalWidth;
                textNaturalHeight = tooltipPreset.Label.TextBoxNaturalHeight;
            }
            if (tooltipPreset.SubLabel != null)
            {
                tooltipPreset.SubLabel.UpdateLayout();
                subTextNaturalWidth = tooltipPreset.SubLabel.TextBoxNaturalWidth;
                subTextNaturalHeight = tooltipPreset.SubLabel.TextBoxNaturalHeight;
            }
        }
        #endregion // Private Method
    }
}
