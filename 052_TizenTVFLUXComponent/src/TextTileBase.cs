/*
 * Implements a focusable list tile whose parts (main text, sub texts, main image, a selection
 * control, a progress bar and a component area) all come from a TextTilePreset that must be
 * supplied at construction. Each public bindable property has a propertyChanged callback that
 * writes into a matching private property, and that private property pushes the value onto the
 * preset's elements. Where a defaultValueCreator is given, it reads the current value back from
 * those elements. An optional common UI plate is created up front, attached and detached by
 * AddCommonUIPlate and RemoveCommonUIPlate, and kept in step with the tile's size, corner radius
 * and state. Sub-text reordering, weighting and alignment work through three virtual dictionary
 * hooks that return null in this class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.Binding;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Every element access goes through textTilePreset, which Initialize takes from the base
    /// preset. Construction fails when that preset is not a TextTilePreset, so later members can
    /// assume the field is set until Dispose clears it.
    /// </summary>
    public class TextTileBase : Component
    {
        /// <summary>
        /// Values 0 to 15 are contiguous. GetElementName turns each one into the element name it
        /// addresses. The two-digit members map to hyphenated names, so SubText11 becomes
        /// "SubText1-1" and SubText25 becomes "SubText2-5".
        /// </summary>
        public enum ScrollableTextElementNames
        {
            MainText = 0,
            SubText1 = 1,
            SubText2 = 2,
            SubText3 = 3,
            SubText4 = 4,
            SubText5 = 5,
            SubText11 = 6,
            SubText12 = 7,
            SubText13 = 8,
            SubText14 = 9,
            SubText15 = 10,
            SubText21 = 11,
            SubText22 = 12,
            SubText23 = 13,
            SubText24 = 14,
            SubText25 = 15,
        }

        /// <summary>
        /// The type is fixed per instance by the readonly selectionType field.
        /// UpdateSelectionVisibility uses it to decide which one of the preset's CheckBox, Radio or
        /// Switch elements to show or hide.
        /// </summary>
        public enum SelectionTypes
        {
            CheckBox = 0,
            Radio = 1,
            Switch = 2,
        }
        /// <summary>
        /// Read only inside AddCommonUIPlate, where it sets both focused-state shadow flags of the
        /// plate. Changing it while the plate is already added has no visible effect until the
        /// plate is added again.
        /// </summary>
        internal bool UIPlateShadowEnabled { get; set; } = true;
        /// <summary>
        /// Backing flag for ImageBoxVisibility. Any assignment to MainImageResourceURL also forces
        /// it to true, even when the URL is null.
        /// </summary>
        private bool imageBoxVisibility = false;
        /// <summary>
        /// Ensures RegisterMainImageResourceReady attaches the ResourceReady handler at most once.
        /// UnregisterMainImageResourceReady checks it before detaching.
        /// </summary>
        private bool isMainImageResourceReadyRegistered = false;
        private bool selectionVisibility = false;
        private bool progressBarVisibility = false;
        /// <summary>
        /// Holds the subscribers added through the MainImageReceivedLoadingState event.
        /// ImageResourceReady invokes it, passing the image's LoadingStatus.
        /// </summary>
        private EventHandler<ImageBox.LoadingStatusTypes> mainImageReceivedLoadingStateHandler;
        private TextTilePreset textTilePreset;
        /// <summary>
        /// Readonly, so only a constructor can pick Radio or Switch. Every other path keeps the
        /// CheckBox default.
        /// </summary>
        private readonly SelectionTypes selectionType = SelectionTypes.CheckBox;
        /// <summary>
        /// Element name of the TextBox that is currently in Scrollable overflow mode. It is
        /// compared against and replaced with GetElementName results, and its start value matches
        /// ScrollableTextElementNames.MainText.
        /// </summary>
        private string scrollableTextElementName = "MainText";
        private FluxAnimationPlayer uiplateAppearAnimator;
        /// <summary>
        /// Created lazily by CreateInnerStroke and reused afterwards. It is attached to the main
        /// image while the tile is focused and stroke is enabled, unparented otherwise, and
        /// destroyed only on explicit Dispose.
        /// </summary>
        private InnerLine innerStroke;
        private bool mainImageRoundCornerEnabled = false;
        private bool mainImageStrokeEnabled = false;
        /// <summary>
        /// Default stroke colour name. It contains "CC_", so UpdateMainImageStrokeColor applies it
        /// as a colour chip rather than a colour preset.
        /// </summary>
        private string mainImageStrokeBorderThemeColor = "CC_Basic210";
        public TextTileBase(string preset = "C_TextTileSingleLine_01") : base(preset)
        {
            // Must be set before Initialize, because Initialize reads it to decide whether to
            // create the common UI plate or to clear the plane theme colour instead.
            EnableCommonUIPlate = true;
            Initialize();
        }

        public TextTileBase(string preset = "C_TextTileSingleLine_01", SelectionTypes selectionType = SelectionTypes.CheckBox) : base(preset)
        {
            EnableCommonUIPlate = true;
            // Assigned before Initialize, like EnableCommonUIPlate, so the instance is fully
            // configured by the time initialization runs.
            this.selectionType = selectionType;
            Initialize();
        }

        /// <summary>
        /// Lets code in the same assembly build a tile without the common UI plate. When
        /// enableUIPlate is false, Initialize clears the PlaneThemeColor chip and preset instead of
        /// creating a plate.
        /// </summary>
        internal TextTileBase(string preset = "C_TextTileSingleLine_01", bool enableUIPlate = true) : base(preset)
        {
            EnableCommonUIPlate = enableUIPlate;
            Initialize();
        }

        internal TextTileBase(string preset = "C_TextTileSingleLine_01", bool enableUIPlate = true, SelectionTypes selectionType = SelectionTypes.CheckBox) : base(preset)
        {
            EnableCommonUIPlate = enableUIPlate;
            this.selectionType = selectionType;
            Initialize();
        }

        /// <summary>
        /// Runs only when a main text exists and the focus effect flag is on. The reserved
        /// main-info width is recomputed first so that the root layout pass uses it. The auto text
        /// scroll is refreshed last, after the text box has its final width.
        /// </summary>
        public override void OnFocusGained()
        {
            if (textTilePreset.MainText != null && InputDeviceManager.Instance.FocusEffectEnabled == true)
            {
                UpdateUIForMainInfoAreaWidthReserved();
                UpdateComponentRootLayout();
                textTilePreset.MainText.UpdateAutoTextScroll();
            }
        }

        /// <summary>
        /// Runs the same width and layout refresh as OnFocusGained when the tile loses focus, so
        /// the main info area is resized back for the unfocused state. Auto text scroll is not
        /// touched here.
        /// </summary>
        public override void OnFocusLost()
        {
            if (textTilePreset.MainText != null && InputDeviceManager.Instance.FocusEffectEnabled == true)
            {
                UpdateUIForMainInfoAreaWidthReserved();
                UpdateComponentRootLayout();
            }
        }

        /// <summary>
        /// After the base layout pass, the plate is resized only while it is actually added. The
        /// inner stroke copies the main image's UnitSize so it covers the image exactly. Finally
        /// the first child of ComponentArea, which is where ComponentAreaContent attaches content,
        /// gets its own layout pass when it is a ComponentBase.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
            if (EnableCommonUIPlate == true && commonUIplate != null && commonUIplateAdded == true)
            {
                UpdateRectUIPlateSize();
            }
            if (innerStroke != null)
            {
                var image = textTilePreset.MainImage;
                if (image != null)
                {
                    innerStroke.UnitSize = image.UnitSize;
                }
            }
            if (GetElement("ComponentArea") is Component contentArea)
            {
                if (contentArea.GetChildAt(0) is ComponentBase contentComopnent)
                {
                    contentComopnent.UpdateLayout();
                }
            }
        }

        #region BindableProperty
        /// <summary>
        /// All of the bindable properties below follow one pattern: propertyChanged casts the
        /// bindable to TextTileBase and assigns the matching private property. Where a
        /// defaultValueCreator is present, the first GetValue returns what the preset's element
        /// currently holds rather than a static default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainImageResourceURLProperty = BindableProperty.Create("MainImageResourceURL", typeof(string), typeof(TextTileBase), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var instance = (TextTileBase)bindable;
            instance.privateMainImageResourceURL = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var instance = (TextTileBase)bindable;
            return instance.privateMainImageResourceURL;
        });

        /// <summary>
        /// Both directions pass through privateComponentAreaUnitSize. When the preset has no
        /// component area, the default reads as null and assignments are ignored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ComponentAreaUnitSizeProperty = BindableProperty.Create("ComponentAreaUnitSize", typeof(UnitSize), typeof(TextTileBase), default(UnitSize), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var instance = (TextTileBase)bindable;
            instance.privateComponentAreaUnitSize = (UnitSize)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var instance = (TextTileBase)bindable;
            return instance.privateComponentAreaUnitSize;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ImageBoxVisibilityProperty =
            BindableProperty.Create("ImageBoxVisibility", typeof(bool), typeof(TextTileBase), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateImageBoxVisibility = (bool)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                var instance = (TextTileBase)bindable;
                return instance.privateImageBoxVisibility;
            });

        /// <summary>
        /// CheckBoxVisibility and SelectionVisibility both read the same selectionVisibility flag.
        /// The difference is that setting CheckBoxVisibility to true first asks the preset to
        /// create its check box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CheckBoxVisibilityProperty =
            BindableProperty.Create("CheckBoxVisibility", typeof(bool), typeof(TextTileBase), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateCheckBoxVisibility = (bool)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                var instance = (TextTileBase)bindable;
                return instance.privateCheckBoxVisibility;
            });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SelectionVisibilityProperty = BindableProperty.Create("SelectionVisibility", typeof(bool), typeof(TextTileBase), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var instance = (TextTileBase)bindable;
            instance.privateSelectionVisibility = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var instance = (TextTileBase)bindable;
            return instance.privateSelectionVisibility;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ProgressBarVisibilityProperty =
            BindableProperty.Create("ProgressBarVisibility", typeof(bool), typeof(TextTileBase), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateProgressBarVisibility = (bool)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                var instance = (TextTileBase)bindable;
                return instance.privateProgressBarVisibility;
            });

        /// <summary>
        /// The defaultValueCreator of each of the three progress-bar properties calls a getter that
        /// throws InvalidOperationException when the preset has no progress bar. The first read of
        /// these properties on such a tile fails, while writes are silently ignored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ProgressBarMaxValueProperty =
            BindableProperty.Create("ProgressBarMaxValue", typeof(int), typeof(TextTileBase), default(int), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateProgressBarMaxValue = (int)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                var instance = (TextTileBase)bindable;
                return instance.privateProgressBarMaxValue;
            });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ProgressBarMinValueProperty =
            BindableProperty.Create("ProgressBarMinValue", typeof(int), typeof(TextTileBase), default(int), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateProgressBarMinValue = (int)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                var instance = (TextTileBase)bindable;
                return instance.privateProgressBarMinValue;
            });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ProgressBarCurrentValueProperty =
            BindableProperty.Create("ProgressBarCurrentValue", typeof(int), typeof(TextTileBase), default(int), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateProgressBarCurrentValue = (int)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                var instance = (TextTileBase)bindable;
                return instance.privateProgressBarCurrentValue;
            });

        /// <summary>
        /// This property has no defaultValueCreator and the public property below has only a
        /// setter. Its value is pushed to SubText1 but never read back from it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText1VisibilityProperty =
            BindableProperty.Create("SubText1Visibility", typeof(bool), typeof(TextTileBase), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateSubText1Visibility = (bool)newValue;
            }, defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainTextHorizontalAlignmentProperty =
            BindableProperty.Create("MainTextHorizontalAlignment", typeof(HorizontalAlignment), typeof(TextTileBase), default(HorizontalAlignment), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateMainTextHorizontalAlignment = (HorizontalAlignment)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                var instance = (TextTileBase)bindable;
                return instance.privateMainTextHorizontalAlignment;
            });

        /// <summary>
        /// Only values that are Components are attached by privateComponentAreaContent. A null
        /// value does nothing, so this property cannot be used to detach content.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ComponentAreaContentProperty = BindableProperty.Create("ComponentAreaContent", typeof(Component), typeof(TextTileBase), default(Component), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var instance = (TextTileBase)bindable;
            instance.privateComponentAreaContent = (Component)newValue;
        }, defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainImagePropertyMapProperty = BindableProperty.Create("MainImagePropertyMap", typeof(Dictionary<string, object>), typeof(TextTileBase), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var instance = (TextTileBase)bindable;
            instance.privateMainImagePropertyMap = (Dictionary<string, object>)newValue;
        }, defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainTextPropertyMapProperty = BindableProperty.Create("MainTextPropertyMap", typeof(Dictionary<string, object>), typeof(TextTileBase), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var instance = (TextTileBase)bindable;
            instance.privateMainTextPropertyMap = (Dictionary<string, object>)newValue;
        }, defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty InfoAreaPaddingProperty =
            BindableProperty.Create("InfoAreaPadding", typeof(Padding), typeof(TextTileBase), default(Padding), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateInfoAreaPadding = (Padding)newValue;
            }, defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty InfoAreaItemGapProperty =
            BindableProperty.Create("InfoAreaItemGap", typeof(int), typeof(TextTileBase), default(int), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateInfoAreaItemGap = (int)newValue;
            }, defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty InfoAreaAlignmentProperty =
            BindableProperty.Create("InfoAreaAlignment", typeof(Aligns), typeof(TextTileBase), default(Aligns), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateInfoAreaAlignment = (Aligns)newValue;
            }, defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainTextUnitSizeHeightProperty =
            BindableProperty.Create("MainTextUnitSizeHeight", typeof(int), typeof(TextTileBase), default(int), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateMainTextUnitSizeHeight = (int)newValue;
            }, defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubTextUnitSizeHeightProperty =
            BindableProperty.Create("SubTextUnitSizeHeight", typeof(int), typeof(TextTileBase), default(int), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateSubTextUnitSizeHeight = (int)newValue;
            }, defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubTextAreaItemGapProperty =
            BindableProperty.Create("SubTextAreaItemGap", typeof(int), typeof(TextTileBase), default(int), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateSubTextAreaItemGap = (int)newValue;
            }, defaultValueCreator: null);

        /// <summary>
        /// The default value is MainText (0), which matches the initial scrollableTextElementName
        /// field. The setter in privateScrollableTextElementName moves Scrollable overflow mode
        /// from the old element to the new one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ScrollableTextElementNameProperty =
            BindableProperty.Create("ScrollableTextElementName", typeof(ScrollableTextElementNames), typeof(TextTileBase), default(ScrollableTextElementNames), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateScrollableTextElementName = (ScrollableTextElementNames)newValue;
            }, defaultValueCreator: null);

        /// <summary>
        /// Stored by list length: privateFirstLineSubTextWeights uses the list's Count as the key
        /// into the preset's firstLineSubTextWeights dictionary.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FirstLineSubTextWeightsProperty =
            BindableProperty.Create("FirstLineSubTextWeights", typeof(List<int>), typeof(TextTileBase), default(List<int>), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateFirstLineSubTextWeights = (List<int>)newValue;
            }, defaultValueCreator: null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainTextWeightProperty =
            BindableProperty.Create("MainTextWeight", typeof(int), typeof(TextTileBase), default(int), propertyChanged: (bindable, oldValue, newValue) =>
            {
                var instance = (TextTileBase)bindable;
                instance.privateMainTextWeight = (int)newValue;
            }, defaultValueCreator: null);

        /// <summary>
        /// Toggling this value recomputes the main image corner radius through
        /// UpdateMainImageCorner. The radius also depends on platform round-corner support.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainImageRoundCornerEnabledProperty = BindableProperty.Create("MainImageRoundCornerEnabled", typeof(bool), typeof(TextTileBase), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var instance = (TextTileBase)bindable;
            instance.privateMainImageRoundCornerEnabled = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var instance = (TextTileBase)bindable;
            return instance.privateMainImageRoundCornerEnabled;
        });

        /// <summary>
        /// Whether the inner stroke is actually attached also depends on the tile's focused state,
        /// which is checked in UpdateMainImageStrokeEnabled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainImageStrokeEnabledProperty = BindableProperty.Create("MainImageStrokeEnabled", typeof(bool), typeof(TextTileBase), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var instance = (TextTileBase)bindable;
            instance.privateMainImageStrokeEnabled = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var instance = (TextTileBase)bindable;
            return instance.privateMainImageStrokeEnabled;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainImageStrokeBorderThemeColorProperty = BindableProperty.Create("MainImageStrokeBorderThemeColor", typeof(string), typeof(TextTileBase), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var instance = (TextTileBase)bindable;
            instance.privateMainImageStrokeBorderThemeColor = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var instance = (TextTileBase)bindable;
            return instance.privateMainImageStrokeBorderThemeColor;
        });
        #endregion

        #region Public Property
        /// <summary>
        /// Explicit accessors keep the subscribers in mainImageReceivedLoadingStateHandler. Events
        /// fire only after the first MainImageResourceURL assignment, because that assignment
        /// registers the ResourceReady handler on the main image.
        /// </summary>
        public event EventHandler<ImageBox.LoadingStatusTypes> MainImageReceivedLoadingState
        {
            add
            {
                mainImageReceivedLoadingStateHandler += value;
            }
            remove
            {
                mainImageReceivedLoadingStateHandler -= value;
            }
        }

        /// <summary>
        /// Setting this property always makes the image box visible and registers the
        /// resource-ready forwarding, whatever URL is given.
        /// </summary>
        public string MainImageResourceURL { get => (string)GetValue(MainImageResourceURLProperty); set => SetValue(MainImageResourceURLProperty, value); }

        public UnitSize ComponentAreaUnitSize { get => (UnitSize)GetValue(ComponentAreaUnitSizeProperty); set => SetValue(ComponentAreaUnitSizeProperty, value); }

        public bool ImageBoxVisibility { get => (bool)GetValue(ImageBoxVisibilityProperty); set => SetValue(ImageBoxVisibilityProperty, value); }

        public bool CheckBoxVisibility { get => (bool)GetValue(CheckBoxVisibilityProperty); set => SetValue(CheckBoxVisibilityProperty, value); }

        public bool SelectionVisibility { get => (bool)GetValue(SelectionVisibilityProperty); set => SetValue(SelectionVisibilityProperty, value); }

        public bool ProgressBarVisibility { get => (bool)GetValue(ProgressBarVisibilityProperty); set => SetValue(ProgressBarVisibilityProperty, value); }

        public int ProgressBarMaxValue { get => (int)GetValue(ProgressBarMaxValueProperty); set => SetValue(ProgressBarMaxValueProperty, value); }

        public int ProgressBarMinValue { get => (int)GetValue(ProgressBarMinValueProperty); set => SetValue(ProgressBarMinValueProperty, value); }

        public int ProgressBarCurrentValue { get => (int)GetValue(ProgressBarCurrentValueProperty); set => SetValue(ProgressBarCurrentValueProperty, value); }

        /// <summary>
        /// Write-only. Its bindable property has no defaultValueCreator, and this and the following
        /// setter-only properties cannot be read back through a public getter.
        /// </summary>
        public bool SubText1Visibility { set => SetValue(SubText1VisibilityProperty, value); }

        public HorizontalAlignment MainTextHorizontalAlignment { get => (HorizontalAlignment)GetValue(MainTextHorizontalAlignmentProperty); set => SetValue(MainTextHorizontalAlignmentProperty, value); }

        public Component ComponentAreaContent { set => SetValue(ComponentAreaContentProperty, value); }

        public Dictionary<string, object> MainImagePropertyMap { set => SetValue(MainImagePropertyMapProperty, value); }

        public Dictionary<string, object> MainTextPropertyMap { set => SetValue(MainTextPropertyMapProperty, value); }

        public ScrollableTextElementNames ScrollableTextElementName { set => SetValue(ScrollableTextElementNameProperty, value); }

        public Padding InfoAreaPadding { set => SetValue(InfoAreaPaddingProperty, value); }

        public int InfoAreaItemGap { set => SetValue(InfoAreaItemGapProperty, value); }

        public Aligns InfoAreaAlignment { set => SetValue(InfoAreaAlignmentProperty, value); }

        public int MainTextUnitSizeHeight { set => SetValue(MainTextUnitSizeHeightProperty, value); }

        public int MainTextWeight { set => SetValue(MainTextWeightProperty, value); }

        public int SubTextUnitSizeHeight { set => SetValue(SubTextUnitSizeHeightProperty, value); }

        public int SubTextAreaItemGap { set => SetValue(SubTextAreaItemGapProperty, value); }

        public List<int> FirstLineSubTextWeights { set => SetValue(FirstLineSubTextWeightsProperty, value); }

        public bool MainImageRoundCornerEnabled { get => (bool)GetValue(MainImageRoundCornerEnabledProperty); set => SetValue(MainImageRoundCornerEnabledProperty, value); }

        public bool MainImageStrokeEnabled
        {
            get => (bool)GetValue(MainImageStrokeEnabledProperty);
            set => SetValue(MainImageStrokeEnabledProperty, value);
        }

        public string MainImageStrokeBorderThemeColor
        {
            get => (string)GetValue(MainImageStrokeBorderThemeColorProperty);
            set => SetValue(MainImageStrokeBorderThemeColorProperty, value);
        }
        #endregion

        #region private property
        /// <summary>
        /// The getter reads through GetMainImage(), while the setter writes through MainImage.
        /// Unlike ImageBoxVisibility, the setter does not recompute the reserved main-info width or
        /// the root layout after showing the image.
        /// </summary>
        private string privateMainImageResourceURL
        {
            get
            {
                return textTilePreset.GetMainImage()?.ResourceUrl;
            }

            set
            {
                imageBoxVisibility = true;
                if (textTilePreset.MainImage != null)
                {
                    textTilePreset.MainImage.ResourceUrl = value;
                }
                UpdateMainImageBoxVisibility();
                RegisterMainImageResourceReady();
            }
        }

        /// <summary>
        /// A null ComponentArea yields null and makes assignments a no-op.
        /// </summary>
        private UnitSize privateComponentAreaUnitSize
        {
            get
            {
                return textTilePreset.ComponentArea?.UnitSize;
            }

            set
            {
                if (textTilePreset.ComponentArea != null)
                {
                    textTilePreset.ComponentArea.UnitSize = value;
                }
            }
        }

        /// <summary>
        /// The setter returns early when the value is unchanged. Otherwise it shows or hides the
        /// image, then recomputes the main-info width, because GetUsedPixelWidth counts a visible
        /// image's width. It re-lays the root only when the root already has a positive size.
        /// </summary>
        private bool privateImageBoxVisibility
        {
            get
            {
                return imageBoxVisibility;
            }
            set
            {
                if (imageBoxVisibility == value)
                {
                    return;
                }

                imageBoxVisibility = value;
                UpdateMainImageBoxVisibility();
                UpdateUIForMainInfoAreaWidthReserved();
                UpdateUIWhenRootLayoutHasSize();
            }
        }

        /// <summary>
        /// CheckBoxVisibility makes the tile's check box when it is first shown, then forwards to
        /// SelectionVisibility, so both properties change the same flag.
        /// </summary>
        private bool privateCheckBoxVisibility
        {
            get
            {
                return selectionVisibility;
            }
            set
            {
                // The check box is created before SelectionVisibility is set, so that
                // UpdateSelectionVisibility has an element to show. When selectionType is Radio or
                // Switch, the created check box is not the control that gets shown.
                if (value)
                {
                    textTilePreset.CreateCheckBox();
                }
                // Going through the public property also updates the stored bindable value of
                // SelectionVisibility. That in turn runs privateSelectionVisibility through its
                // propertyChanged callback.
                SelectionVisibility = value;
            }
        }

        private bool privateSelectionVisibility
        {
            get
            {
                return selectionVisibility;
            }
            // Unchanged values return early. Otherwise the flag is stored, the control chosen by
            // selectionType is shown or hidden, and the root layout is refreshed once it has a
            // size.
            set
            {
                if (selectionVisibility == value)
                {
                    return;
                }

                selectionVisibility = value;
                UpdateSelectionVisibility();
                UpdateUIWhenRootLayoutHasSize();
            }
        }

        private bool privateProgressBarVisibility
        {
            get
            {
                return progressBarVisibility;
            }
            // Follows the same sequence as selection visibility: return early when unchanged,
            // otherwise store, show or hide the progress bar, then refresh the root layout when it
            // is sized.
            set
            {
                if (progressBarVisibility == value)
                {
                    return;
                }

                progressBarVisibility = value;
                UpdateProgressBarVisibility();
                UpdateUIWhenRootLayoutHasSize();
            }
        }

        /// <summary>
        /// The getter throws when the preset has no ProgressBar, while the setter ignores the
        /// value. Min, max and current values are passed straight to the bar without any range
        /// checks in this class.
        /// </summary>
        private int privateProgressBarMaxValue
        {
            get
            {
                if (textTilePreset.ProgressBar != null)
                {
                    return textTilePreset.ProgressBar.MaxValue;
                }
                else
                {
                    throw new InvalidOperationException("There is no ProgressBar object in this ImageTile.");
                }
            }

            set
            {
                if (textTilePreset.ProgressBar != null)
                {
                    textTilePreset.ProgressBar.MaxValue = value;
                }
            }
        }

        private int privateProgressBarMinValue
        {
            get
            {
                if (textTilePreset.ProgressBar != null)
                {
                    return textTilePreset.ProgressBar.MinValue;
                }
                else
                {
                    throw new InvalidOperationException("There is no ProgressBar object in this ImageTile.");
                }
            }

            set
            {
                if (textTilePreset.ProgressBar != null)
                {
                    textTilePreset.ProgressBar.MinValue = value;
                }
            }
        }

        private int privateProgressBarCurrentValue
        {
            get
            {
                if (textTilePreset.ProgressBar != null)
                {
                    return textTilePreset.ProgressBar.CurrentValue;
                }
                else
                {
                    throw new InvalidOperationException("There is no ProgressBar object in this ImageTile.");
                }
            }

            set
            {
                if (textTilePreset.ProgressBar != null)
                {
                    textTilePreset.ProgressBar.CurrentValue = value;
                }
            }
        }

        /// <summary>
        /// A tile without SubText1 ignores this value. Nothing here refreshes sub-text weights,
        /// unlike UpdateLayoutAfterSubTextVisibilityChanged.
        /// </summary>
        private bool privateSubText1Visibility
        {
            set
            {
                if (value)
                {
                    textTilePreset.SubText1?.Show();
                }
                else
                {
                    textTilePreset.SubText1?.Hide();
                }
            }
        }

        /// <summary>
        /// Both accessors dereference MainText without a null check, so this property requires a
        /// preset that provides a main text.
        /// </summary>
        private HorizontalAlignment privateMainTextHorizontalAlignment
        {
            get
            {
                return textTilePreset.MainText.HorizontalAlign;
            }

            set
            {
                textTilePreset.MainText.HorizontalAlign = value;
            }
        }

        /// <summary>
        /// The content is accepted only when the element named "ComponentArea" is a Component and
        /// the new value is a Component. Any other combination is ignored.
        /// </summary>
        private Component privateComponentAreaContent
        {
            set
            {
                if (GetElement("ComponentArea") is Component component && value is Component contentComponent)
                {
                    component.Attach((ComponentBase)contentComponent, true);
                }
            }
        }

        private Dictionary<string, object> privateMainImagePropertyMap
        {
            set
            {
                // A null map is ignored, and so is the whole map when the preset has no main
                // image.
                if (value == null)
                {
                    return;
                }

                if (textTilePreset.MainImage != null)
                {
                    // Entries that the image reports as unchangeable are removed from a copy
                    // before the rest is applied, so the caller's dictionary stays as it is.
                    value = new Dictionary<string, object>(value);
                    // The loop walks a list snapshot because removing keys from the dictionary
                    // while enumerating it directly would throw. For example, given {"A":1,"B":2}
                    // where "B" cannot be changed, SetProperty receives {"A":1}.
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        if (!textTilePreset.MainImage.CanBeChanged(item.Key))
                        {
                            value.Remove(item.Key);
                        }
                    }
                    textTilePreset.MainImage.SetProperty(value);
                }
            }
        }

        private Dictionary<string, object> privateMainTextPropertyMap
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                // Follows the same filtering as the main image map. A null map or a missing main
                // text leaves everything unchanged.
                if (textTilePreset.MainText != null)
                {
                    // Keys the main text does not allow to change are removed from a copy of the
                    // caller's map, and only the remaining keys are applied.
                    value = new Dictionary<string, object>(value);
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        if (!textTilePreset.MainText.CanBeChanged(item.Key))
                        {
                            value.Remove(item.Key);
                        }
                    }
                    textTilePreset.MainText.SetProperty(value);
                }
            }
        }

        /// <summary>
        /// This and the next two setters write to the LayoutParam of the element named "InfoArea",
        /// but only when that element is a Layout. Otherwise the value is dropped.
        /// </summary>
        private Padding privateInfoAreaPadding
        {
            set
            {
                if (GetElement("InfoArea") is Layout infoArea)
                {
                    infoArea.LayoutParam.Padding = value;
                }
            }
        }

        private int privateInfoAreaItemGap
        {
            set
            {
                if (GetElement("InfoArea") is Layout infoArea)
                {
                    infoArea.LayoutParam.ItemGap = value;
                }
            }
        }

        private Aligns privateInfoAreaAlignment
        {
            set
            {
                if (GetElement("InfoArea") is Layout infoArea)
                {
                    infoArea.LayoutParam.Align = value;
                }
            }
        }

        /// <summary>
        /// For presets whose name contains "SingleLine", the height goes to the "MainTextLayout"
        /// container. For every other preset it goes to the MainText box itself.
        /// </summary>
        private int privateMainTextUnitSizeHeight
        {
            set
            {
                if (presetName.Contains("SingleLine"))
                {
                    if (GetElement("MainTextLayout") is Layout mainTextLayout)
                    {
                        mainTextLayout.UnitSizeHeight = value;
                    }
                }
                else
                {
                    if (textTilePreset.MainText != null)
                    {
                        textTilePreset.MainText.UnitSizeHeight = value;
                    }
                }
            }
        }

        private int privateSubTextUnitSizeHeight
        {
            set
            {
                // The target is chosen by substring, checked in this order. "SingleLine" writes to
                // "MainTextLayout", the same container as MainTextUnitSizeHeight, so whichever is
                // set last wins. "DoubleLine" targets "SubTextLayout", "TripleLine" targets
                // "SubText1Layout", and any other preset ignores the value.
                if (presetName.Contains("SingleLine"))
                {
                    if (GetElement("MainTextLayout") is Layout mainTextLayout)
                    {
                        mainTextLayout.UnitSizeHeight = value;
                    }
                }
                else if (presetName.Contains("DoubleLine"))
                {
                    if (GetElement("SubTextLayout") is Layout subTextLayout)
                    {
                        subTextLayout.UnitSizeHeight = value;
                    }
                }
                else if (presetName.Contains("TripleLine"))
                {
                    if (GetElement("SubText1Layout") is Layout subText1Layout)
                    {
                        subText1Layout.UnitSizeHeight = value;
                    }
                }
            }
        }

        private int privateSubTextAreaItemGap
        {
            set
            {
                // Only for the "C_TextTileDoubleLine_04" preset is the gap also applied to
                // "MainInfoArea". The "SubTextArea" gap is set for every preset that has that
                // element.
                if (presetName == "C_TextTileDoubleLine_04")
                {
                    if (GetElement("MainInfoArea") is Layout mainInfoArea)
                    {
                        mainInfoArea.LayoutParam.ItemGap = value;
                    }
                }

                if (GetElement("SubTextArea") is Layout subTextArea)
                {
                    subTextArea.LayoutParam.ItemGap = value;
                }
            }
        }

        private ScrollableTextElementNames privateScrollableTextElementName
        {
            set
            {
                // Returns early when the requested element is already the scrollable one.
                // Otherwise the old element goes back to Ellipsis, the new one becomes Scrollable,
                // and the name is stored even if no such element exists. Example: moving from
                // MainText to SubText11 sets "MainText" to Ellipsis, sets "SubText1-1" to
                // Scrollable, and stores "SubText1-1".
                if (GetElementName(value) == scrollableTextElementName)
                {
                    return;
                }

                if (GetElement(scrollableTextElementName) is TextBox scrollableTextElement)
                {
                    scrollableTextElement.OverflowOption = TextOverflowMode.Ellipsis;
                }

                if (GetElement(GetElementName(value)) is TextBox subTextElement)
                {
                    subTextElement.OverflowOption = TextOverflowMode.Scrollable;
                }

                scrollableTextElementName = GetElementName(value);
            }
        }

        /// <summary>
        /// Maps each enum member to the element name used by GetElement. A value outside the listed
        /// cases, such as an integer cast to the enum, falls through and returns string.Empty.
        /// </summary>
        string GetElementName(ScrollableTextElementNames scrollableTextElementName)
        {
            string elementName = string.Empty;
            switch (scrollableTextElementName)
            {
                case ScrollableTextElementNames.MainText:
                    elementName = "MainText";
                    break;
                case ScrollableTextElementNames.SubText1:
                    elementName = "SubText1";
                    break;
                case ScrollableTextElementNames.SubText2:
                    elementName = "SubText2";
                    break;
                case ScrollableTextElementNames.SubText3:
                    elementName = "SubText3";
                    break;
                case ScrollableTextElementNames.SubText4:
                    elementName = "SubText4";
                    break;
                case ScrollableTextElementNames.SubText5:
                    elementName = "SubText5";
                    break;
                case ScrollableTextElementNames.SubText11:
                    elementName = "SubText1-1";
                    break;
                case ScrollableTextElementNames.SubText12:
                    elementName = "SubText1-2";
                    break;
                case ScrollableTextElementNames.SubText13:
                    elementName = "SubText1-3";
                    break;
                case ScrollableTextElementNames.SubText14:
                    elementName = "SubText1-4";
                    break;
                case ScrollableTextElementNames.SubText15:
                    elementName = "SubText1-5";
                    break;
                case ScrollableTextElementNames.SubText21:
                    elementName = "SubText2-1";
                    break;
                case ScrollableTextElementNames.SubText22:
                    elementName = "SubText2-2";
                    break;
                case ScrollableTextElementNames.SubText23:
                    elementName = "SubText2-3";
                    break;
                case ScrollableTextElementNames.SubText24:
                    elementName = "SubText2-4";
                    break;
                case ScrollableTextElementNames.SubText25:
                    elementName = "SubText2-5";
                    break;
            }

            return elementName;
        }

        private List<int> privateFirstLineSubTextWeights
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                // The list length selects the entry to replace: a three-item list such as {3,2,1}
                // replaces the weights used when three sub texts are visible. A length with no
                // existing entry is not added.
                var pixelWeight = value.Count;

                if (textTilePreset.firstLineSubTextWeights != null)
                {
                    // update newly setted first line sub text weights
                    if (textTilePreset.firstLineSubTextWeights.TryGetValue(pixelWeight, out List<int> currentWeight))
                    {
                        textTilePreset.firstLineSubTextWeights[pixelWeight] = value;
                    }

                    // update visible property after weight changed.
                    int visibleSubTextCount = GetVisibleSubTextCount(1);
                    if (!(visibleSubTextCount > 1))
                    {
                        return;
                    }

                    UpdateVisibleSubTextWeight(visibleSubTextCount, 1);
                }
            }
        }

        private int privateMainTextWeight
        {
            set
            {
                // A preset without a main text ignores the weight.
                var mainText = textTilePreset.MainText;
                if (mainText != null)
                {
                    mainText.LayoutParam.Weight = value;
                }
            }
        }

        private bool privateMainImageRoundCornerEnabled
        {
            get
            {
                return mainImageRoundCornerEnabled;
            }

            // Unchanged values return early. Otherwise UpdateMainImageCorner applies a radius of 1
            // unit or 0 to the main image.
            set
            {
                if (mainImageRoundCornerEnabled == value)
                {
                    return;
                }
                mainImageRoundCornerEnabled = value;
                UpdateMainImageCorner();
            }
        }

        private bool privateMainImageStrokeEnabled
        {
            get
            {
                return mainImageStrokeEnabled;
            }

            // After the flag changes, UpdateMainImageStrokeEnabled attaches or unparents the
            // stroke according to whether the tile is currently focused.
            set
            {
                if (mainImageStrokeEnabled == value)
                {
                    return;
                }
                mainImageStrokeEnabled = value;
                UpdateMainImageStrokeEnabled();
            }
        }

        private string privateMainImageStrokeBorderThemeColor
        {
            get
            {
                return mainImageStrokeBorderThemeColor;
            }

            // There is no equality check here. The colour is applied immediately only when the
            // stroke already exists; otherwise it is kept and applied by AddInnerStrokeToMainImage
            // the next time the stroke is attached.
            set
            {
                mainImageStrokeBorderThemeColor = value;
                UpdateMainImageStrokeColor();
            }
        }
        #endregion

        /// <summary>
        /// Explicit disposal detaches the image handler, removes an added plate and destroys the
        /// inner stroke. This cleanup runs before base.Dispose and before textTilePreset is
        /// cleared, because UnregisterMainImageResourceReady reads the main image through that
        /// field.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }
            if (type == DisposeTypes.Explicit)
            {
                UnregisterMainImageResourceReady();
                if (commonUIplate != null && commonUIplateAdded == true)
                {
                    Remove(commonUIplate);
                }
                DestroyUtility.DestroyView(ref innerStroke);
            }
            base.Dispose(type);
            textTilePreset = null;
        }

        #region internal function
        /// <summary>
        /// Unchanged values return early. The new size type becomes the component's and the plate's
        /// corner radius only while round corners are enabled or forced. Otherwise it is just
        /// stored, and AddCommonUIPlate picks it up later.
        /// </summary>
        internal override UnitCornerRadiusSizeTypes UnitCornerRadiusSizeTypeInternal
        {
            get { return unitCornerRadiusSizeType; }
            set
            {
                if (value == unitCornerRadiusSizeType)
                {
                    return;
                }

                unitCornerRadiusSizeType = value;

                if (isRoundCornerEnabled == true || isRoundCornerForceEnabled == true)
                {
                    UnitCornerRadius = Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType);
                    if (commonUIplate != null && commonUIplateAdded)
                    {
                        commonUIplate.UnitRadius = Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType);
                    }
                }
            }
        }

        /// <summary>
        /// Reads null and ignores writes when the preset has no main text.
        /// </summary>
        internal string MainTextBase { get => textTilePreset.MainText?.Text; set { if (textTilePreset.MainText != null) textTilePreset.MainText.Text = value; } }

        /// <summary>
        /// Default focus and select motions are switched on after the base initialization.
        /// </summary>
        internal override void InitializeComponent(PresetBase preset)
        {
            base.InitializeComponent(preset);
            DefaultFocusMotionEnabled = true;
            DefaultSelectMotionEnabled = true;
        }

        /// <summary>
        /// Only MainText and SubText1 are recolored here. Either one is skipped when the preset
        /// lacks it.
        /// </summary>
        internal virtual void ChangeTextColorPreset(string mainTextColorPreset, string subTextColorPreset)
        {
            if (textTilePreset.MainText != null)
            {
                textTilePreset.MainText.ThemeTextColorPreset = mainTextColorPreset;
            }
            if (textTilePreset.SubText1 != null)
            {
                textTilePreset.SubText1.ThemeTextColorPreset = subTextColorPreset;
            }
        }

        /// <summary>
        /// While the plate is attached, the plane colour lives on the plate, so it is read from
        /// there. Otherwise the base colour is returned.
        /// </summary>
        internal override Color GetPlaneColor()
        {
            if (commonUIplateAdded && commonUIplate != null)
            {
                return commonUIplate.PlaneColorInternal;
            }
            else
            {
                return base.GetPlaneColor();
            }

        }

        internal override void SetPlaneColor(Color color)
        {
            // While focused with an attached plate, the colour goes to the plate and the tile's
            // own background is made transparent, so the two are not painted on top of each other.
            // In every other case the colour becomes the tile's background.
            if (EnableCommonUIPlate && (State.CurrentState.Contains(StateUtility.Focused))
                && commonUIplateAdded && commonUIplate != null)
            {
                FluxLogger.InfoP(" %s1 , enableUIPlate %d1 , commonUIplateAdded %d2", Convert.ToInt32(EnableCommonUIPlate), Convert.ToInt32(commonUIplateAdded), znameDebugLogNo, cnameDebugLogNo, xnameDebugLogNo, Name);
                BackgroundColor = Color.Transparent;
                commonUIplate.PlaneColorInternal = color;
            }
            else
            {
                // Colour channels are logged as 0 to 255 integers by truncation. For example, R =
                // 0.5 is logged as 127.
                FluxLogger.InfoP(" %s1 BackgroundColor is set  %d1 , %d2 , %d3 ,%d4", (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255), (int)(color.A * 255), xnameDebugLogNo, Name);
                BackgroundColor = color;
            }
        }

        /// <summary>
        /// The plate's state spec is applied first, then the inner stroke is attached or removed,
        /// then the base spec runs. UpdateMainImageStrokeEnabled decides from State.CurrentState,
        /// not from the currentState argument.
        /// </summary>
        internal override void ApplyComponentStateSpec(string currentState, FluxAnimationPlayer animator = null)
        {
            ApplyCommonUIPlateStateSpec(currentState);
            UpdateMainImageStrokeEnabled();
            base.ApplyComponentStateSpec(currentState, animator);
        }

        /// <summary>
        /// Acts only when the main info area's width policy is Reserved. It sets that area's width
        /// to the main text's natural width, capped by the tile width minus GetUsedPixelWidth().
        /// Example: with SizeWidth 600 and 200 px used, the cap is 400, so a natural width of 520
        /// gives 400 and 300 stays 300. Without a main text the width becomes 0.
        /// </summary>
        internal void UpdateUIForMainInfoAreaWidthReserved()
        {
            var isReserved = IsMainInfoAreaWidthReserved();
            if (!isReserved)
            {
                return;
            }

            var maxTextWidth = (int)SizeWidth - GetUsedPixelWidth();
            var naturalWidth = textTilePreset.MainText == null ? 0 : textTilePreset.MainText.TextBoxNaturalWidth;
            FluxLogger.InfoP("<maxTextWidth>%d1, <naturalWidth>%d2", maxTextWidth, naturalWidth, xnameDebugLogNo);
            if (textTilePreset.MainInfoArea is Layout mainInfoArea)
            {
                mainInfoArea.SizeWidth = naturalWidth > maxTextWidth ? maxTextWidth : naturalWidth;
            }
        }

        internal override void UIDirectionChanged(object sender, FluxView.DirectionChangedEventArgs e)
        {
            // Text alignment is refreshed from the new UIDirection before the base direction
            // handling runs.
            UpdateTextAlign();
            base.UIDirectionChanged(sender, e);
        }

        internal override void AddCommonUIPlate()
        {
            FluxLogger.DebugP("Name = %s1, gain focus --- State.CurrentState = %s2", xnameDebugLogNo, Name, State.CurrentState);
            // Does anything only for an enabled, existing plate that is not yet added, so repeated
            // calls do not add it twice. The focused-state shadow flags are set before the current
            // state is propagated, so the propagation applies them.
            if (EnableCommonUIPlate == true && commonUIplate != null && commonUIplateAdded == false)
            {
                commonUIplate.UpdateStatePropertyInternal(StateUtility.Focused, ReservedUIPlateProperties.Shadow1Visible, UIPlateShadowEnabled);
                commonUIplate.UpdateStatePropertyInternal(StateUtility.Focused, ReservedUIPlateProperties.Shadow2Visible, UIPlateShadowEnabled);
                commonUIplate.PropagateState(State.CurrentState);

                UpdateRectUIPlateSize();
                // The radius is taken from the current size type only when round corners are
                // enabled or forced; otherwise it is 0.
                commonUIplate.UnitRadius = (isRoundCornerEnabled == true || isRoundCornerForceEnabled == true) ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
                Add(commonUIplate);
                // Called after Add, so the plate is placed beneath the tile's other children and
                // does not cover its content.
                commonUIplate.LowerToBottom();
                commonUIplateAdded = true;

                // A single fade-in player is created on first use and reused for every later
                // appearance.
                uiplateAppearAnimator = uiplateAppearAnimator ?? new FluxAnimationPlayer(MotionTypes.FadeIn_01);
                uiplateAppearAnimator.Play(commonUIplate);
            }
        }

        internal override void RemoveCommonUIPlate()
        {
            // A fade-in that is still playing is stopped with StopFinal before the plate is
            // removed. The added flag is cleared so that AddCommonUIPlate can add the plate again.
            if (EnableCommonUIPlate == true && commonUIplate != null && commonUIplateAdded == true)
            {
                uiplateAppearAnimator = uiplateAppearAnimator ?? new FluxAnimationPlayer(MotionTypes.FadeIn_01);
                if (uiplateAppearAnimator.State == FluxAnimationPlayer.States.Playing)
                {
                    uiplateAppearAnimator.Stop(FluxAnimationPlayer.EndActions.StopFinal);
                }

                Remove(commonUIplate);
                commonUIplateAdded = false;


            }
        }

        internal override int UpdateRoundCornerEnabledState(bool isRoundCornerEnabled)
        {
            // The radius computed by the base is copied to the plate whenever the plate exists,
            // even if it is not currently added.
            int cornerRadius = base.UpdateRoundCornerEnabledState(isRoundCornerEnabled);
            if (EnableCommonUIPlate == true && commonUIplate != null)
            {
                commonUIplate.UnitRadius = cornerRadius;
            }
            return cornerRadius;
        }

        internal override void UpdateRoundCornerForceEnabledState(bool isRoundCornerForceEnabled)
        {
            // A false value is ignored, so once forced in this class the round corner stays
            // forced. The radius from the current size type is then applied to both the plate and
            // the component.
            if (isRoundCornerForceEnabled == false)
            {
                return;
            }
            this.isRoundCornerForceEnabled = isRoundCornerForceEnabled;
            int cornerRadius = Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType);

            if (EnableCommonUIPlate == true && commonUIplate != null)
            {
                commonUIplate.UnitRadius = cornerRadius;
            }
            // Protect display corner with ComponentCornerRadius settings.
            UnitCornerRadius = cornerRadius;
        }
        #endregion internal function

        #region Internal Variable
        /// <summary>
        /// A sub text with text is first placed in index order within the parent and then shown. An
        /// empty one is hidden. In both cases the weights and alignments of the visible sub texts
        /// on that line are recomputed before the parent is laid out again.
        /// </summary>
        internal void UpdateLayoutAfterSubTextVisibilityChanged(Layout parent, TextBox subText, int subTextIndex, int lineIndex = 1)
        {
            if (parent == null || subText == null)
            {
                FluxLogger.ErrorP("The parent or the subText is null.");
                return;
            }

            if (!string.IsNullOrEmpty(subText.Text))
            {
                // Ordering must come first, because it registers the box in GetCreatedSubTexts.
                // The visible-count step that follows only counts registered boxes.
                UpdateSubTextOrderInLayout(parent, subText, subTextIndex, lineIndex);
                subText.Show();
                UpdateVisibleSubTextProperty(lineIndex);
                parent?.UpdateLayout();
            }
            else
            {
                subText.Hide();
                UpdateVisibleSubTextProperty(lineIndex);
                parent?.UpdateLayout();
            }
        }

        /// <summary>
        /// A null sub text or a null map is ignored. Keys the sub text rejects are filtered out in
        /// the same way as in the main image and main text maps.
        /// </summary>
        internal void SetPropertyToSubText(TextBox subText, Dictionary<string, object> propertyMap)
        {
            if (subText == null || propertyMap == null)
            {
                return;
            }

            // Keys the sub text does not accept are removed from a copy of the caller's map before
            // the rest is applied.
            propertyMap = new Dictionary<string, object>(propertyMap);
            foreach (var item in new List<KeyValuePair<string, object>>(propertyMap))
            {
                if (!subText.CanBeChanged(item.Key))
                {
                    propertyMap.Remove(item.Key);
                }
            }
            subText.SetProperty(propertyMap);
        }

        /// <summary>
        /// Skips the root relayout while the root layout has a zero or negative width or height. A
        /// preset without a root layout still goes on to UpdateComponentRootLayout.
        /// </summary>
        internal void UpdateUIWhenRootLayoutHasSize()
        {
            var rootLayout = textTilePreset.RootLayout;
            if (rootLayout != null)
            {
                if (rootLayout.SizeWidth <= 0 || rootLayout.SizeHeight <= 0)
                {
                    return;
                }
            }

            UpdateComponentRootLayout();
        }

        /// <summary>
        /// Returns a dictionary from 1-based sub-text index to TextBox for the given line. The
        /// sub-text helpers call Count, TryGetValue and Add on the result directly, so a subclass
        /// that uses them must override this hook and return a dictionary.
        /// </summary>
        internal virtual Dictionary<int, TextBox> GetCreatedSubTexts(int lineIndex)
        {
            return null;
        }

        /// <summary>
        /// Keyed by the number of visible sub texts. Each list gives the weights for the visible
        /// boxes in index order; for example, key 2 could map to [3,1].
        /// </summary>
        internal virtual Dictionary<int, List<int>> GetSubTextWeights(int lineIndex)
        {
            return null;
        }

        /// <summary>
        /// Keyed like the weights: each list gives the alignments for the visible boxes in index
        /// order, for the visible count used as key.
        /// </summary>
        internal virtual Dictionary<int, List<HorizontalAlignment>> GetSubTextHorizontalAlignment(int lineIndex)
        {
            return null;
        }
        internal override void OnTouchLongPressed(object source, LongPressGestureDetector.DetectedEventArgs e)
        {
            base.OnTouchLongPressed(source, e);
            // Long presses that are not from the primary mouse button stop after the base
            // handling. A single-touch press in the Started state clears Touched.
            if (GestureDetector.Instance.IsPrimaryMouseButton(e.LongPressGesture) == false)
            {
                return;
            }
            if (e.LongPressGesture.NumberOfTouches == 1 && e.LongPressGesture.State == Gesture.StateType.Started)
            {
                Touched = false;
            }
        }

        #endregion

        #region private function
        private void UpdateSubTextOrderInLayout(Layout parent, TextBox subText, int subTextIndex, int lineIndex)
        {
            // The dictionary and layout are rebuilt only when the index is not already held by
            // this same box, which is compared by ID.
            if (!IsSubTextExisting(subText, subTextIndex, lineIndex))
            {
                ReAllocateItemsInLayout(parent, subText, subTextIndex, lineIndex);
            }
        }

        private bool IsSubTextExisting(TextBox subText, int subTextIndex, int lineIndex)
        {
            if (GetCreatedSubTexts(lineIndex).TryGetValue(subTextIndex, out TextBox existingSubText))
            {
                if (existingSubText.ID == subText.ID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The index must not already be registered, because Dictionary.Add throws on a duplicate
        /// key. All registered boxes are unparented and then added back to the parent in key order
        /// 1 through Count, so keys are assumed to run contiguously from 1.
        /// </summary>
        private void ReAllocateItemsInLayout(Layout parent, TextBox subText, int subTextIndex, int lineIndex)
        {
            if (parent == null)
            {
                return;
            }
            GetCreatedSubTexts(lineIndex).Add(subTextIndex, subText);
            foreach (var textBox in GetCreatedSubTexts(lineIndex))
            {
                textBox.Value.Unparent();
            }

            Layout parentLayoutOfDynamicContentComponent = null;
            if (lineIndex == 1 && parent != null && textTilePreset.GetComponentArea() != null)
            {
                if (textTilePreset.GetComponentArea().GetParent() is Layout parentLayout)
                {
                    parentLayoutOfDynamicContentComponent = parentLayout;
                    if (parent.ID == parentLayoutOfDynamicContentComponent.ID)
                    {
                        textTilePreset.GetComponentArea().Unparent();
                    }
                }
            }

            var max = GetCreatedSubTexts(lineIndex).Count;
            for (var i = 1; i <= max; i++)
            {
                if (GetCreatedSubTexts(lineIndex).TryGetValue(i, out TextBox textBox))
                {
                    parent.Add(textBox);
                    // A re-added box gets the tile's current state and applies its state spec, so
                    // a box inserted while the tile is focused shows focused styling.
                    textBox.State.CurrentState = State.CurrentState;
                    textBox.ApplyComponentStateSpec(State.CurrentState);
                }
            }

            if (lineIndex == 1 && textTilePreset.GetComponentArea() != null)
            {
                if (parentLayoutOfDynamicContentComponent != null)
                {
                    parentLayoutOfDynamicContentComponent.Add(textTilePreset.GetComponentArea());
                }
            }
        }

        /// <summary>
        /// With zero or one visible sub text, nothing is redistributed. Otherwise the weights and
        /// alignments for that visible count are applied.
        /// </summary>
        private void UpdateVisibleSubTextProperty(int lineIndex)
        {
            var numberOfVisibleSubText = GetVisibleSubTextCount(lineIndex);

            if (numberOfVisibleSubText <= 1)
            {
                return;
            }

            UpdateVisibleSubTextWeight(numberOfVisibleSubText, lineIndex);
            UpdateVisibleSubTextHorizontal(numberOfVisibleSubText, lineIndex);
        }

        /// <summary>
        /// With zero or one created sub text, the created count is returned without checking
        /// visibility, so a single hidden box counts as 1. Otherwise, visible boxes with keys 1
        /// through Count are counted.
        /// </summary>
        private int GetVisibleSubTextCount(int lineIndex)
        {
            int totalSubText = GetCreatedSubTexts(lineIndex).Count;
            if (totalSubText <= 1)
            {
                return totalSubText;
            }

            int numberOfVisibleSubText = 0;
            for (int i = 1; i <= totalSubText; i++)
            {
                if (GetCreatedSubTexts(lineIndex).TryGetValue(i, out TextBox innerText))
                {
                    if (innerText.Visibility)
                    {
                        numberOfVisibleSubText++;
                    }
                }
            }

            return numberOfVisibleSubText;
        }

        /// <summary>
        /// Weights are assigned to visible boxes in index order. Example: three boxes with 2 and 3
        /// visible and an entry 2 → [1,2] gives box 2 weight 1 and box 3 weight 2. The dictionary
        /// needs an entry for that visible count with at least that many items.
        /// </summary>
        private void UpdateVisibleSubTextWeight(int visibleSubTextCount, int lineIndex)
        {
            if (GetSubTextWeights(lineIndex) == null)
            {
                return;
            }

            GetSubTextWeights(lineIndex).TryGetValue(visibleSubTextCount, out List<int> visibleSubTextWeights);
            int totalSubTextCount = GetCreatedSubTexts(lineIndex).Count;
            int visibleSubTextWeightIndex = 0;

            for (int i = 1; i <= totalSubTextCount; i++)
            {
                if (GetCreatedSubTexts(lineIndex).TryGetValue(i, out TextBox innerText))
                {
                    if (innerText.Visibility)
                    {
                        int newlayoutWeight = visibleSubTextWeights[visibleSubTextWeightIndex++];
                        innerText.LayoutParam.Weight = newlayoutWeight;
                    }
                }
            }
        }

        /// <summary>
        /// Alignments follow the same index order as the weights. The alignment dictionary likewise
        /// needs an entry for the visible count, holding at least that many items.
        /// </summary>
        private void UpdateVisibleSubTextHorizontal(int visibleSubTextCount, int lineIndex)
        {
            if (GetSubTextHorizontalAlignment(lineIndex) == null)
            {
                return;
            }

            GetSubTextHorizontalAlignment(lineIndex).TryGetValue(visibleSubTextCount, out List<HorizontalAlignment> visibleSubTextHorizontalAlignments);
            int totalSubTextCount = GetCreatedSubTexts(lineIndex).Count;
            int visibleSubTextHorizontalIndex = 0;

            for (int i = 1; i <= totalSubTextCount; i++)
            {
                if (GetCreatedSubTexts(lineIndex).TryGetValue(i, out TextBox innerText))
                {
                    if (innerText.Visibility)
                    {
                        var newHorizontal = visibleSubTextHorizontalAlignments[visibleSubTextHorizontalIndex++];
                        innerText.HorizontalAlign = newHorizontal;
                    }
                }
            }
        }

        private void Initialize()
        {
            // The base preset must be a TextTilePreset; otherwise construction ends with
            // ArgumentNullException naming the preset.
            textTilePreset = preset as TextTilePreset;
            if (textTilePreset == null)
            {
                throw new ArgumentNullException("preset was wrong : " + preset);
            }

            // Enables touch, tap, hover and long-press input. The visibility and image flags are
            // then reset, so each constructor starts from the same hidden state.
            InputEnabler[ReservedInputTypes.Touch] = true;
            InputEnabler[ReservedInputTypes.Tap] = true;
            InputEnabler[ReservedInputTypes.Hover] = true;
            InputEnabler[ReservedInputTypes.TouchLongPress] = true;

            Focusable = true;
            selectionVisibility = false;
            progressBarVisibility = false;
            imageBoxVisibility = false;
            isMainImageResourceReadyRegistered = false;
            mainImageRoundCornerEnabled = false;
            mainImageStrokeEnabled = false;
            if (EnableCommonUIPlate)
            {
                CreateCommonUIPlate();
            }
            else
            {
                ThemeColor[PlaneThemeColor].ColorChip = null;
                ThemeColor[PlaneThemeColor].ColorPreset = null;
            }
            // Round corners are turned on only after the plate decision, so a plate created above
            // can take part in corner updates.
            RoundCornerEnabled = true;
        }

        private void RegisterMainImageResourceReady()
        {
            if (isMainImageResourceReadyRegistered)
            {
                return;
            }

            // The flag is set before the image check, whether or not a main image exists at that
            // moment.
            isMainImageResourceReadyRegistered = true;
            if (textTilePreset.GetMainImage() is ImageBox mainImage)
            {
                mainImage.ResourceReady += ImageResourceReady;
            }
        }

        private void UnregisterMainImageResourceReady()
        {
            if (!isMainImageResourceReadyRegistered)
            {
                return;
            }

            // The handler is detached only when registration happened and the image still has a
            // native body.
            var mainImage = textTilePreset.GetMainImage();
            if (mainImage != null && mainImage.HasBody() == true)
            {
                mainImage.ResourceReady -= ImageResourceReady;
            }
        }

        private void ImageResourceReady(object sender, ImageBox.ResourceReadyEventArgs e)
        {
            // The event is raised with the tile as sender and the image's current LoadingStatus.
            if (sender is ImageBox imageBox)
            {
                mainImageReceivedLoadingStateHandler?.Invoke(this, imageBox.LoadingStatus);
            }
        }

        private void UpdateSelectionVisibility()
        {
            // Only the control matching selectionType is shown or hidden. A missing control is
            // skipped.
            if (selectionVisibility)
            {
                switch (selectionType)
                {
                    case SelectionTypes.CheckBox:
                        textTilePreset.CheckBox?.Show();
                        break;
                    case SelectionTypes.Radio:
                        textTilePreset.Radio?.Show();
                        break;
                    case SelectionTypes.Switch:
                        textTilePreset.Switch?.Show();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (selectionType)
                {
                    case SelectionTypes.CheckBox:
                        textTilePreset.CheckBox?.Hide();
                        break;
                    case SelectionTypes.Radio:
                        textTilePreset.Radio?.Hide();
                        break;
                    case SelectionTypes.Switch:
                        textTilePreset.Switch?.Hide();
                        break;
                    default:
                        break;
                }
            }
        }

        private void UpdateMainImageBoxVisibility()
        {
            // Showing goes through MainImage and hiding goes through MainImageObj. Either step is
            // skipped when its element is null.
            if (imageBoxVisibility)
            {
                textTilePreset.MainImage?.Show();
            }
            else
            {
                textTilePreset.MainImageObj?.Hide();
            }
        }

        private void UpdateProgressBarVisibility()
        {
            // Showing goes through ProgressBar and hiding goes through ProgressBarObj. A null
            // element is skipped.
            if (progressBarVisibility)
            {
                textTilePreset.ProgressBar?.Show();
            }
            else
            {
                textTilePreset.ProgressBarObj?.Hide();
            }
        }

        private bool IsMainInfoAreaWidthReserved()
        {
            bool isReserved = false;
            if (textTilePreset.MainInfoArea is Layout mainInfoArea)
            {
                // True only when MainInfoArea is a Layout whose width resize policy is Reserved.
                if (mainInfoArea.LayoutParam.WidthResizePolicy == ResizePolicyTypes.Reserved)
                {
                    isReserved = true;
                }
            }
            return isReserved;
        }

        private int GetUsedPixelWidth()
        {
            // Sums, in units, the info area's left and right padding, plus the main image width
            // and the item gap when the image is visible, then converts the total to pixels.
            // Example: padding 2+2, image 10 and gap 1 give 15 units. Without an info area the gap
            // defaults to 1.
            int occupiedWidth = 0;
            int itemGap = 1;
            if (textTilePreset.InfoArea is Layout infoArea)
            {
                occupiedWidth = infoArea.LayoutParam.Padding.Left + infoArea.LayoutParam.Padding.Right;
                itemGap = infoArea.LayoutParam.ItemGap;
            }
            if (textTilePreset.GetMainImage() is ImageBox mainImage)
            {
                if (mainImage.Visibility)
                {
                    occupiedWidth += mainImage.UnitSizeWidth + itemGap;
                }
            }

            return DisplayMetrics.Instance.UnitToPixel(occupiedWidth);
        }

        private void UpdateTextAlign()
        {
            // The preset aligns its texts for the current UIDirection.
            textTilePreset.UpdateTextAlign(UIDirection);
        }

        private void UpdateMainImageCorner()
        {
            if (textTilePreset.MainImage is ImageBox mainImage)
            {
                // The image radius is 1 unit when enabled and 0 otherwise. It is forced to 0 when
                // FeatureManager reports that round corners are unsupported.
                int cornerRadius = mainImageRoundCornerEnabled ? 1 : 0;
                if (FeatureManager.IsSupportRoundCorner == false)
                {
                    cornerRadius = 0;
                }
                mainImage.UnitCornerRadius = cornerRadius;
            }
        }

        private void AddInnerStrokeToMainImage()
        {
            // Does nothing unless stroke is enabled and the preset has a main image. The stroke is
            // created on first use, attached, and then given the image's corner radius and the
            // chosen colour.
            if (!mainImageStrokeEnabled)
            {
                return;
            }
            if (textTilePreset.MainImage is ImageBox mainImage)
            {
                CreateInnerStroke();
                if (innerStroke != null)
                {
                    mainImage.Attach(innerStroke, true);
                }
                UpdateMainImageInnerStrokeCorner();
                UpdateMainImageStrokeColor();
            }
        }

        /// <summary>
        /// Unparents the stroke but keeps the instance, so a later focus can attach the same object
        /// again.
        /// </summary>
        private void RemoveInnerStrokeFromMainImage()
        {
            if (!mainImageStrokeEnabled)
            {
                return;
            }
            if (innerStroke == null)
            {
                return;
            }
            innerStroke.Unparent();
        }

        private void CreateInnerStroke()
        {
            if (innerStroke != null)
            {
                return;
            }
            // The line width is 2 pixels scaled by the display factor and truncated; a scale
            // factor of 1.5 gives 3 pixels. Filling its parent makes the stroke cover the whole
            // main image.
            innerStroke = new InnerLine()
            {
                Name = "InnerStroke",
                LineWidthPixel = (int)(2.0f * DisplayMetrics.Instance.ScaleFactor),
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent
            };
            innerStroke.RaiseToTop();
        }

        private void UpdateMainImageInnerStrokeCorner()
        {
            // Copies the image's current corner radius so the stroke outline follows the image's
            // rounded or square corners.
            if (innerStroke != null && textTilePreset.MainImage is ImageBox mainImage)
            {
                innerStroke.UnitCornerRadius = mainImage.UnitCornerRadius;
            }
        }

        private void UpdateMainImageStrokeEnabled()
        {
            // Attaches the stroke in focused states and unparents it otherwise. It is called on
            // every state spec application and whenever stroke enabling changes.
            if (State.CurrentState.Contains(StateUtility.Focused))
            {
                AddInnerStrokeToMainImage();
            }
            else
            {
                RemoveInnerStrokeFromMainImage();
            }
        }

        private void UpdateMainImageStrokeColor()
        {
            // Nothing happens without a stroke or with an empty colour name. Names containing
            // "CC_" become a colour chip and names containing "CP_" a colour preset; "CC_" is
            // checked first, and any other name is ignored.
            if (innerStroke == null || string.IsNullOrEmpty(mainImageStrokeBorderThemeColor))
            {
                return;
            }

            if (mainImageStrokeBorderThemeColor.Contains("CC_"))
            {
                innerStroke.ThemeColor[ReservedThemeColorNames.BorderlineColor].ColorChip = mainImageStrokeBorderThemeColor;
            }
            else if (mainImageStrokeBorderThemeColor.Contains("CP_"))
            {
                innerStroke.ThemeColor[ReservedThemeColorNames.BorderlineColor].ColorPreset = mainImageStrokeBorderThemeColor;
            }
        }
        #endregion
    }
}
