/*
 * Builds a focusable TV tile around an ImageTilePreset and keeps the preset's parts in step with
 * the tile's size, focus, state, direction and accessibility settings. Public bindable properties
 * store nothing of their own. Each one forwards through a private property into the preset's
 * MainImage, MainInfo, CheckBox, InfoTray or AdditionalInfo elements, and some read the live value
 * back from them. Layout and state callbacks resize and recolour three views: an optional common
 * UI plate kept at the bottom, an optional high-contrast inner line kept on top, and the preset's
 * additional-info areas. Corner radius changes fan out from one helper to the tile, main image,
 * main info, plate and inner line. The preset must be assigned by InitializeComponent before
 * Initialize runs, because Initialize reads it without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// It is a container composed of an image, main information, and additional information
    /// </summary>
    public class ImageTileBase : Component
    {

        [Obsolete("UIPlateEffect is deprecated. This effect was deleted in principle. So not work")]
        public string UIPlateEffect { get; set; } = "";


        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("UIPlateEffectProperty is deprecated. This effect was deleted in principle. So not work")]
        public static readonly BindableProperty UIPlateEffectProperty;

        /// <summary>
        /// Outline view used only while high contrast is on and the preset has an opaque
        /// background. CreateHighContrastInnerLine creates it, UpdateInnerLineSize keeps it at the
        /// tile's size, and it is destroyed when high contrast turns off or on explicit Dispose.
        /// </summary>
        internal InnerLine innerLine;
        /// <summary>
        /// Last usable width recorded by UpdateLayout, truncated to int, for example 359.7 becomes
        /// 359. Initialize sets it to zero.
        /// </summary>
        internal int preWidth;
        /// <summary>
        /// Last usable height, set in the same place and the same way as preWidth.
        /// </summary>
        internal int preHeight;
        /// <summary>
        /// When true, MainInfo is drawn at opacity 0 unless the tile is focused. It is read by
        /// OnFocusLost, OnFocusGained and AdjustMainInfoAreaOpacity, and it is changed only through
        /// the VisibleMainInfoOnFocusedStateOnly bindable property.
        /// </summary>
        internal bool visibleMainInfoOnFocusedStateOnly = false;

        /// <summary>
        /// Backing delegate for MainImageReceivedLoadingState. ImageResourceReady invokes it with
        /// the main ImageBox's LoadingStatus, and it is skipped when there are no subscribers.
        /// </summary>
        private EventHandler<ImageBox.LoadingStatusTypes> mainImageReceivedLoadingStateHandler;
        /// <summary>
        /// Backing value for CheckBoxVisibility. Initialize sets it to false, and the private
        /// setter returns early when the value is unchanged, so repeated equal sets do not re-run
        /// the checkbox and layout updates.
        /// </summary>
        private bool checkBoxVisibility;
        /// <summary>
        /// Backing list for InfoTrayResourceURLList. Whether it is null decides if the tray is
        /// shown. An explicit Dispose clears it and sets it to null.
        /// </summary>
        private List<string> infoTrayResourceURLList;
        /// <summary>
        /// Preset that owns every element this tile manipulates. It is set by InitializeComponent,
        /// which throws if the preset is not an ImageTilePreset, and it is set to null at the end
        /// of Dispose, so no preset-based method may run after disposal.
        /// </summary>
        internal ImageTilePreset imageTilePreset = null;
        /// <summary>
        /// Starts as true, and EnableUIplateShadowProperty's defaultValueCreator returns it, so
        /// EnableUIplateShadow reads true until it is set. It is copied into the plate's
        /// focused-state shadow flags only inside AddCommonUIPlate, so a change applies the next
        /// time the plate is added.
        /// </summary>
        private bool enableUIPlateShadow = true;

        /// <summary>
        /// Event with explicit accessors that combine handlers into
        /// mainImageReceivedLoadingStateHandler. It fires from the main image's ResourceReady
        /// event, which is subscribed in Initialize and unsubscribed in an explicit Dispose.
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
        /// Initializes a new instance of the ImageTileBase class ..
        /// </summary>
        public ImageTileBase() : base()
        {
            // Runs after the base constructor, so the base setup, including the preset assignment
            // Initialize depends on, is already done.
            Initialize();
        }

        /// <summary>
        /// Constructs a new instance of ImageTileBase component based on the given preset.
        /// </summary>
        /// <param name="preset">Presets to construct ImageTileBase component</param>
        public ImageTileBase(string preset) : base(preset, null)
        {
            // Same setup as the parameterless constructor, but the base receives the preset name,
            // which later decides HasTransparentBG for names such as C_ImageTileBasic_03.
            Initialize();
        }

        /// <summary>
        /// It overrides the loss of focus.
        /// </summary>
        public override void OnFocusLost()
        {
            // Logs the tile name and the current state string under the TV.FLUX.Component tag.
            FluxLogger.InfoP("name = %s1, --- lost focus ---, State.CurrentState = %s2", 9999999, 9999999, 9999999, 9999999, 9999999, Name, State.CurrentState, null, null, null,
                9999999, 9999999, 9999999, 9999999, 9999999, "TV.FLUX.Component");

            // Hiding runs whether or not the focus effect is enabled, while showing in
            // OnFocusGained requires it, so with the effect off MainInfo stays hidden after the
            // first focus loss.
            if( visibleMainInfoOnFocusedStateOnly )
            {
                if( imageTilePreset.MainInfo != null )
                {
                    // Only opacity changes. MainInfo keeps its place in layout, so the tile's size
                    // does not shift between focus states.
                    imageTilePreset.MainInfo.Opacity = 0f;
                }
                // Keeps the inner line matched to the tile after the focus change.
                UpdateInnerLineSize();
            }
        }

        /// <summary>
        /// It overrides the gained focus.
        /// </summary>
        public override void OnFocusGained()
        {
            // Uses the same log format as OnFocusLost, with the gained-focus wording.
            FluxLogger.InfoP("name = %s1, --- gained focus ---, State.CurrentState = %s2", 9999999, 9999999, 9999999, 9999999, 9999999, Name, State.CurrentState, null, null, null,
                9999999, 9999999, 9999999, 9999999, 9999999, "TV.FLUX.Component");

            // With the global focus effect disabled nothing is restored here, so a MainInfo hidden
            // by the focused-only flag stays at opacity 0.
            if( InputDeviceManager.Instance.FocusEffectEnabled )
            {
                if (visibleMainInfoOnFocusedStateOnly)
                {
                    if (imageTilePreset.MainInfo != null)
                    {
                        // This is the only place in this class that shows MainInfo again.
                        // AdjustMainInfoAreaOpacity only ever hides it.
                        imageTilePreset.MainInfo.Opacity = 1f;
                    }
                    UpdateInnerLineSize();
                }
            }
        }

        /// <summary>
        /// It overrides the UpdateLayout().
        /// </summary>
        public override void UpdateLayout()
        {
            // Runs before the early return, so the inner line follows even a zero-sized tile.
            UpdateInnerLineSize();

            // Skips the rest of the layout only when the UI direction is unchanged and either side
            // is not positive. For example, a 0 by 300 tile with an unchanged direction returns
            // here, but after an LTR to RTL switch it continues, so direction-dependent work still
            // happens.
            if ( currentDirection == this.UIDirection && ( SizeWidth <= 0 || SizeHeight <= 0 ) )
            {
                return;
            }

            // These casts drop the fraction rather than rounding.
            preWidth = (int)SizeWidth;
            preHeight = (int)SizeHeight;

            // The plate is resized only while it is actually attached. A created but detached
            // plate gets its size from AddCommonUIPlate instead.
            if (this.EnableCommonUIPlate && commonUIplate != null && commonUIplateAdded)
            {
                this.UpdateRectUIPlateSize();
            }

            // Re-applies the hidden MainInfo after relayout when the tile is unfocused and the
            // focused-only flag is set.
            AdjustMainInfoAreaOpacity();

            // Base layout runs after the plate and opacity updates and before the AdditionalInfo2
            // pass.
            base.UpdateLayout();

            // The as-cast gives null for any AdditionalInfo2 that is not an ImageTileBasic, so
            // only that type gets a second layout pass after the base layout.
            var imageTileBasic = imageTilePreset?.AdditionalInfo2 as ImageTileBasic;
            imageTileBasic?.UpdateLayout();
        }

        #region Internal property
        #region Public property
        /// <summary>
        /// Gets or sets the resource URL of the main image
        /// </summary>
        /// <see cref="imageTilePreset.MainImage.ResourceUrl"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainImageResourceURLProperty =
            BindableProperty.Create(nameof(MainImageResourceURL), typeof(string), typeof(ImageTileBase), default(string),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // Every bindable property here follows this shape. The change callback casts
                    // the bindable to ImageTileBase and hands the new value to the matching
                    // private property, which writes it into the preset. The tile itself keeps no
                    // copy.
                    ImageTileBase tile = (ImageTileBase)bindable;
                    tile.privateMainImageResourceURL = (string)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // The defaultValueCreator reads the current value back from the main image, so
                    // GetValue reflects whatever the preset holds, and it gives null when the
                    // preset has no MainImage.
                    return tile.privateMainImageResourceURL;
                });

        /// <summary>
        /// Gets or sets the value to determine if the main image area displays only in focused state
        /// </summary>
        /// <see cref="visibleMainInfoOnFocusedStateOnly"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty VisibleMainInfoOnFocusedStateOnlyProperty =
            BindableProperty.Create(nameof(VisibleMainInfoOnFocusedStateOnly), typeof(bool), typeof(ImageTileBase), default(bool),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Goes through privateVisibleMainInfoOnFocusedStateOnly, which ignores an
                    // unchanged value and otherwise calls the UpdateMainInfoAreaStyle hook.
                    tile.privateVisibleMainInfoOnFocusedStateOnly = (bool)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Reads the flag field directly, so its default is false, matching the field
                    // initializer.
                    return tile.privateVisibleMainInfoOnFocusedStateOnly;
                });

        /// <summary>
        /// Gets or sets the value to indicate whether CheckBox is visibile or not
        /// </summary>
        /// <see cref="imageTilePreset.CheckBox"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CheckBoxVisibilityProperty =
            BindableProperty.Create(nameof(CheckBoxVisibility), typeof(bool), typeof(ImageTileBase), default(bool),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // A real change re-runs, in order, checkbox show or hide, checkbox alignment
                    // for the current direction, and a relayout of the additional area.
                    tile.privateCheckBoxVisibility = (bool)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Returns the checkBoxVisibility field, which Initialize leaves false.
                    return tile.privateCheckBoxVisibility;
                });

        /// <summary>
        /// Gets or sets the value to indicate InfoTray's resource url list
        /// </summary>
        /// <see cref="imageTilePreset.InfoTray.ResourceUrlList"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty InfoTrayResourceURLListProperty =
            BindableProperty.Create(nameof(InfoTrayResourceURLList), typeof(List<string>), typeof(ImageTileBase), default(List<string>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Any assignment, including the same list or null, refreshes the tray, because
                    // the private setter has no equality check.
                    tile.privateInfoTrayResourceURLList = (List<string>)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Reads back the stored list, which can be null. Null means the tray is
                    // hidden.
                    return tile.privateInfoTrayResourceURLList;
                });

        /// <summary>
        /// This represents the content that will be added in the AdditionalInfo2 element.
        /// </summary>
        /// <see cref="imageTilePreset.AdditionalInfo2"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AdditionalInfo2ContentProperty =
            BindableProperty.Create(nameof(AdditionalInfo2Content), typeof(ComponentBase), typeof(ImageTileBase), default(ComponentBase),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Has no defaultValueCreator and no public getter. Each non-null assignment
                    // adds that component as a child of the AdditionalInfo2 element.
                    tile.privateAdditionalInfo2Content = (ComponentBase)newValue;
                });

        /// <summary>
        /// This represents the content that will be added in the AdditionalInfo3 element.
        /// </summary>
        /// <see cref="imageTilePreset.AdditionalInfo3"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AdditionalInfo3ContentProperty =
            BindableProperty.Create(nameof(AdditionalInfo3Content), typeof(ComponentBase), typeof(ImageTileBase), default(ComponentBase),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Same behaviour as AdditionalInfo2Content, for the AdditionalInfo3 element.
                    tile.privateAdditionalInfo3Content = (ComponentBase)newValue;
                });

        /// <summary>
        /// This represents the content that will be added in the AdditionalInfo4 element.
        /// </summary>
        /// <see cref="imageTilePreset.AdditionalInfo4"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AdditionalInfo4ContentProperty =
            BindableProperty.Create(nameof(AdditionalInfo4Content), typeof(ComponentBase), typeof(ImageTileBase), default(ComponentBase),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Same behaviour as AdditionalInfo2Content, for the AdditionalInfo4 element.
                    tile.privateAdditionalInfo4Content = (ComponentBase)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate whether ProgressBarVisibility is visible or not
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.ProgressBarVisibility"/>
        /// ProgressBar is used only in TextTileSingleLine presets.
        /// For TextTileDoubleLine and TextTileTripleLine presets, ProgressBar is not used.
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileProgressBarVisibilityProperty =
            BindableProperty.Create(nameof(TextTileProgressBarVisibility), typeof(bool), typeof(ImageTileBase), default(bool),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Writes MainInfo's progress bar flag. The defaultValueCreator returns false
                    // when the preset has no MainInfo.
                    tile.privateTextTileProgressBarVisibility = (bool)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Unlike the min, max and current getters, this read does not throw when there
                    // is no MainInfo.
                    return tile.privateTextTileProgressBarVisibility;
                });

        /// <summary>
        /// Gets or sets the value to indicate TextTileProgressBarMinValue
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.ProgressBarMinValue"/>
        /// In other words, textTile.ProgressBarMinValue = 0, textTile.ProgressBarMaxValue = 100, textTile.ProgressBarCurrentValue = 50 :
        /// Value indicating showing about 50% progress, not 50/100
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileProgressBarMinValueProperty =
            BindableProperty.Create(nameof(TextTileProgressBarMinValue), typeof(int), typeof(ImageTileBase), default(int),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // The value is stored only when MainInfo exists. Reading it through the
                    // defaultValueCreator when MainInfo is absent throws InvalidOperationException
                    // from the private getter.
                    tile.privateTextTileProgressBarMinValue = (int)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // This defaultValueCreator reaches the throwing getter, so GetValue on a tile
                    // without MainInfo throws rather than returning zero.
                    return tile.privateTextTileProgressBarMinValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate TextTileProgressBarMaxValue
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.ProgressBarMaxValue"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileProgressBarMaxValueProperty =
            BindableProperty.Create(nameof(TextTileProgressBarMaxValue), typeof(int), typeof(ImageTileBase), default(int),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Same forwarding and throwing read as the minimum value, for MainInfo's
                    // maximum.
                    tile.privateTextTileProgressBarMaxValue = (int)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    return tile.privateTextTileProgressBarMaxValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate TextTileProgressBarCurrentValue
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.ProgressBarCurrentValue"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileProgressBarCurrentValueProperty =
            BindableProperty.Create(nameof(TextTileProgressBarCurrentValue), typeof(int), typeof(ImageTileBase), default(int),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Same forwarding and throwing read as the minimum value, for MainInfo's
                    // current value.
                    tile.privateTextTileProgressBarCurrentValue = (int)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    return tile.privateTextTileProgressBarCurrentValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate additional area's padding
        /// </summary>
        /// <see cref="imageTilePreset.AdditionalArea.LayoutParam.Padding"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AdditionalAreaPaddingProperty =
            BindableProperty.Create(nameof(AdditionalAreaPadding), typeof(Padding), typeof(ImageTileBase), default(Padding),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Write-only. The padding goes into AdditionalArea's LayoutParam and is
                    // dropped when the preset has no AdditionalArea.
                    tile.privateAdditionalAreaPadding = (Padding)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate TextTile Padding
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.InfoAreaPadding"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileInfoAreaPaddingProperty =
            BindableProperty.Create(nameof(TextTileInfoAreaPadding), typeof(Padding), typeof(ImageTileBase), default(Padding),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Write-only. It goes to MainInfo's InfoAreaPadding when MainInfo exists.
                    tile.privateTextTileInfoAreaPadding = (Padding)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate the text tile's ItemGap
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.InfoAreaItemGap"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileInfoAreaItemGapProperty =
            BindableProperty.Create(nameof(TextTileInfoAreaItemGap), typeof(int), typeof(ImageTileBase), default(int),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Write-only. It goes to MainInfo's InfoAreaItemGap when MainInfo exists.
                    tile.privateTextTileInfoAreaItemGap = (int)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate the alignment of TextTile's InfoArea
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.InfoAreaAlignment"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileInfoAreaAlignmentProperty =
            BindableProperty.Create(nameof(TextTileInfoAreaAlignment), typeof(Aligns), typeof(ImageTileBase), default(Aligns),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Write-only. It goes to MainInfo's InfoAreaAlignment when MainInfo exists.
                    tile.privateTextTileInfoAreaAlignment = (Aligns)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate the MainImage's Properties
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.MainImagePropertyMap"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileMainImagePropertyMapProperty =
            BindableProperty.Create(nameof(TextTileMainImagePropertyMap), typeof(Dictionary<string, object>), typeof(ImageTileBase), default(Dictionary<string, object>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // A null map is ignored by the private setter, so assigning null leaves the
                    // previous map in effect.
                    tile.privateTextTileMainImagePropertyMap = (Dictionary<string, object>)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate the MainText's Properties
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.MainTextPropertyMap"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileMainTextPropertyMapProperty =
            BindableProperty.Create(nameof(TextTileMainTextPropertyMap), typeof(Dictionary<string, object>), typeof(ImageTileBase), default(Dictionary<string, object>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Ignores null like the other map properties. A non-null map is passed whole
                    // to MainInfo.
                    tile.privateTextTileMainTextPropertyMap = (Dictionary<string, object>)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate the SubText1's Properties
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.SubText1"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileSubText1PropertyMapProperty =
            BindableProperty.Create(nameof(TextTileSubText1PropertyMap), typeof(Dictionary<string, object>), typeof(ImageTileBase), default(Dictionary<string, object>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Applied only when MainInfo is a single-line or double-line text tile. For
                    // other MainInfo types the map is silently dropped.
                    tile.privateTextTileSubText1PropertyMap = (Dictionary<string, object>)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate the SubText2's Properties
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.SubText2"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileSubText2PropertyMapProperty =
            BindableProperty.Create(nameof(TextTileSubText2PropertyMap), typeof(Dictionary<string, object>), typeof(ImageTileBase), default(Dictionary<string, object>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Applied only to a double-line text tile.
                    tile.privateTextTileSubText2PropertyMap = (Dictionary<string, object>)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate the SubText1_1's Properties
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.SubText1_1"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileSubText1_1PropertyMapProperty =
            BindableProperty.Create(nameof(TextTileSubText1_1PropertyMap), typeof(Dictionary<string, object>), typeof(ImageTileBase), default(Dictionary<string, object>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Applied only to a triple-line text tile.
                    tile.privateTextTileSubText1_1PropertyMap = (Dictionary<string, object>)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate the SubText1_2's Properties
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.SubText1_2"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileSubText1_2PropertyMapProperty =
            BindableProperty.Create(nameof(TextTileSubText1_2PropertyMap), typeof(Dictionary<string, object>), typeof(ImageTileBase), default(Dictionary<string, object>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Applied only to a triple-line text tile.
                    tile.privateTextTileSubText1_2PropertyMap = (Dictionary<string, object>)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate the SubText2_1's Properties
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.SubText2_1"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileSubText2_1PropertyMapProperty =
            BindableProperty.Create(nameof(TextTileSubText2_1PropertyMap), typeof(Dictionary<string, object>), typeof(ImageTileBase), default(Dictionary<string, object>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Applied only to a triple-line text tile.
                    tile.privateTextTileSubText2_1PropertyMap = (Dictionary<string, object>)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate UnitSizeHeight
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.UnitSizeHeight"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileUnitSizeHeightProperty =
            BindableProperty.Create(nameof(TextTileUnitSizeHeight), typeof(int), typeof(ImageTileBase), default(int),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Sets MainInfo's UnitSizeHeight on any MainInfo type that exists.
                    tile.privateTextTileUnitSizeHeight = (int)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate MainTextUnitSizeHeight
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.MainTextUnitSizeHeight"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileMainTextUnitSizeHeightProperty =
            BindableProperty.Create(nameof(TextTileMainTextUnitSizeHeight), typeof(int), typeof(ImageTileBase), default(int),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Applied only when MainInfo is a TextTileBase.
                    tile.privateTextTileMainTextUnitSizeHeight = (int)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate SubTextUnitSizeHeight
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.SubTextUnitSizeHeight"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileSubTextUnitSizeHeightProperty =
            BindableProperty.Create(nameof(TextTileSubTextUnitSizeHeight), typeof(int), typeof(ImageTileBase), default(int),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Applied only when MainInfo is a TextTileBase.
                    tile.privateTextTileSubTextUnitSizeHeight = (int)newValue;
                });

        /// <summary>
        /// Gets or sets the value to indicate MainInfo's Properties
        /// </summary>
        /// <see cref="imageTilePreset.MainInfo.UnitSizeHeight"/>
        /// <see cref="imageTilePreset.MainInfo.MainTextUnitSizeHeight"/>
        /// <see cref="imageTilePreset.MainInfo.SubTextUnitSizeHeight"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainInfoPropertyMapProperty =
            BindableProperty.Create(nameof(MainInfoPropertyMap), typeof(Dictionary<string, object>), typeof(ImageTileBase), default(Dictionary<string, object>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // A non-null map is applied in one SetProperty call on a TextTileBase
                    // MainInfo. Null is ignored.
                    tile.privateMainInfoPropertyMap = (Dictionary<string, object>)newValue;
                });

        /// <summary>
        /// Gets or sets the enableUIPlateShadow property.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty EnableUIplateShadowProperty =
            BindableProperty.Create(nameof(EnableUIplateShadow), typeof(bool), typeof(ImageTileBase), default(bool),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Only stores the flag. The plate picks it up in AddCommonUIPlate.
                    tile.privateEnableUIplateShadow = (bool)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Because this returns the field, which starts as true, the declared
                    // default(bool) is never what GetValue returns on a fresh tile.
                    return tile.privateEnableUIplateShadow;
                });

        /// <summary>
        /// Gets or sets the value to indicate the MainImage's Properties
        /// </summary>
        /// <see cref="imageTilePreset.MainImage"/>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainImagePropertyMapProperty =
            BindableProperty.Create(nameof(MainImagePropertyMap), typeof(Dictionary<string, object>), typeof(ImageTileBase), default(Dictionary<string, object>),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ImageTileBase tile = (ImageTileBase)bindable;
                    // Only an ImageBox main image receives this map. Null is ignored.
                    tile.privateMainImagePropertyMap = (Dictionary<string, object>)newValue;
                });
        #endregion

        /// <summary>
        /// This indicates the resource URL of the main image.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public string MainImageResourceURL
        {
            get
            {
                // All of these accessors go through GetValue and SetValue, so reads use the
                // defaultValueCreator and writes run the change callback that updates the preset.
                return (string)GetValue(MainImageResourceURLProperty);
            }
            set
            {
                SetValue(MainImageResourceURLProperty, value);
            }
        }

        /// <summary>
        /// This indicates whether the main info area is displayed only in focused state.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public bool VisibleMainInfoOnFocusedStateOnly
        {
            get
            {
                return (bool)GetValue(VisibleMainInfoOnFocusedStateOnlyProperty);
            }
            set
            {
                SetValue(VisibleMainInfoOnFocusedStateOnlyProperty, value);
            }
        }

        /// <summary>
        /// This indicates whether CheckBox is visibile or not.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public bool CheckBoxVisibility
        {
            get
            {
                return (bool)GetValue(CheckBoxVisibilityProperty);
            }
            set
            {
                SetValue(CheckBoxVisibilityProperty, value);
            }
        }

        /// <summary>
        /// This indicates InfoTray's resource URL list.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public List<string> InfoTrayResourceURLList
        {
            get
            {
                return (List<string>)GetValue(InfoTrayResourceURLListProperty);
            }
            set
            {
                SetValue(InfoTrayResourceURLListProperty, value);
            }
        }

        /// <summary>
        /// This represents the content that will be added in the AdditionalInfo2 element.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public ComponentBase AdditionalInfo2Content
        {
            // Setter only. A read-back would need the bindable property directly, which has no
            // defaultValueCreator.
            set
            {
                SetValue(AdditionalInfo2ContentProperty, value);
            }
        }

        /// <summary>
        /// This represents the content that will be added in the AdditionalInfo3 element.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public ComponentBase AdditionalInfo3Content
        {
            set
            {
                SetValue(AdditionalInfo3ContentProperty, value);
            }
        }

        /// <summary>
        /// This represents the content that will be added in the AdditionalInfo4 element.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public ComponentBase AdditionalInfo4Content
        {
            set
            {
                SetValue(AdditionalInfo4ContentProperty, value);
            }
        }

        /// <summary>
        /// This indicates whether ProgressBarVisibility is visibile or not.
        /// </summary>
        /// <remarks>
        /// ProgressBar is used only in TextTileSingleLine presets.
        /// For TextTileDoubleLine and TextTileTripleLine presets, ProgressBar is not used.
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        public bool TextTileProgressBarVisibility
        {
            get
            {
                return (bool)GetValue(TextTileProgressBarVisibilityProperty);
            }
            set
            {
                SetValue(TextTileProgressBarVisibilityProperty, value);
            }
        }

        /// <summary>
        /// This indicates TextTileProgressBarMinValue.
        /// </summary>
        /// <remarks> NOTE: represents a red value, not an actual value. </br>
        /// In other words, textTile.ProgressBarMinValue = 0, textTile.ProgressBarMaxValue = 100, textTile.ProgressBarCurrentValue = 50 :
        /// Value indicating showing about 50% progress, not 50/100</remarks>
        /// <since_tizen> 9 </since_tizen>
        public int TextTileProgressBarMinValue
        {
            get
            {
                return (int)GetValue(TextTileProgressBarMinValueProperty);
            }
            set
            {
                SetValue(TextTileProgressBarMinValueProperty, value);
            }
        }

        /// <summary>
        /// This indicates TextTileProgressBarMaxValue.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public int TextTileProgressBarMaxValue
        {
            get
            {
                return (int)GetValue(TextTileProgressBarMaxValueProperty);
            }
            set
            {
                SetValue(TextTileProgressBarMaxValueProperty, value);
            }
        }

        /// <summary>
        /// This indicates TextTileProgressBarCurrentValue.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public int TextTileProgressBarCurrentValue
        {
            get
            {
                return (int)GetValue(TextTileProgressBarCurrentValueProperty);
            }
            set
            {
                SetValue(TextTileProgressBarCurrentValueProperty, value);
            }
        }

        /// <summary>
        /// This indicates the additional area padding.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Padding AdditionalAreaPadding
        {
            // Setter only. Because there is no defaultValueCreator, GetValue would not reflect the
            // padding the preset actually uses.
            set
            {
                SetValue(AdditionalAreaPaddingProperty, value);
            }
        }

        /// <summary>
        /// This indicates the text tile padding.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Padding TextTileInfoAreaPadding
        {
            set
            {
                SetValue(TextTileInfoAreaPaddingProperty, value);
            }
        }

        /// <summary>
        /// This indicates the text tile's ItemGap.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public int TextTileInfoAreaItemGap
        {
            set
            {
                SetValue(TextTileInfoAreaItemGapProperty, value);
            }
        }

        /// <summary>
        /// This indicates the alignment of TextTile's InfoArea.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Aligns TextTileInfoAreaAlignment
        {
            set
            {
                SetValue(TextTileInfoAreaAlignmentProperty, value);
            }
        }

        /// <summary>
        /// This indicates the MainImage's Properties.
        /// </summary>
        /// <remarks>Unsupported property is automatically ignored, so even if it is specified, it does not affect the main image.</remarks>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> TextTileMainImagePropertyMap
        {
            set
            {
                SetValue(TextTileMainImagePropertyMapProperty, value);
            }
        }

        /// <summary>
        /// This indicates the MainText's Properties.
        /// </summary>
        /// <remarks>Unsupported property is automatically ignored, so even if it is specified, it does not affect the main text.</remarks>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> TextTileMainTextPropertyMap
        {
            set
            {
                SetValue(TextTileMainTextPropertyMapProperty, value);
            }
        }

        /// <summary>
        /// This indicates the SubText1's Properties.
        /// </summary>
        /// <remarks>Unsupported property is automatically ignored, so even if it is specified, it does not affect the sub text.</remarks>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> TextTileSubText1PropertyMap
        {
            set
            {
                SetValue(TextTileSubText1PropertyMapProperty, value);
            }
        }

        /// <summary>
        /// This indicates the SubText2's Properties.
        /// </summary>
        /// <remarks>Unsupported property is automatically ignored, so even if it is specified, it does not affect the sub text 2.</remarks>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> TextTileSubText2PropertyMap
        {
            set
            {
                SetValue(TextTileSubText2PropertyMapProperty, value);
            }
        }

        /// <summary>
        /// This indicates the SubText1_1's Properties.
        /// </summary>
        /// <remarks>Unsupported property is automatically ignored, so even if it is specified, it does not affect the sub text1_1.</remarks>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> TextTileSubText1_1PropertyMap
        {
            set
            {
                SetValue(TextTileSubText1_1PropertyMapProperty, value);
            }
        }

        /// <summary>
        /// This indicates the SubText1_2's Properties.
        /// </summary>
        /// <remarks>Unsupported property is automatically ignored, so even if it is specified, it does not affect the sub text1_2.</remarks>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> TextTileSubText1_2PropertyMap
        {
            set
            {
                SetValue(TextTileSubText1_2PropertyMapProperty, value);
            }
        }

        /// <summary>
        /// This indicates the SubText2_1's Properties.
        /// </summary>
        /// <remarks>Unsupported property is automatically ignored, so even if it is specified, it does not affect the sub text2_1.</remarks>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> TextTileSubText2_1PropertyMap
        {
            set
            {
                SetValue(TextTileSubText2_1PropertyMapProperty, value);
            }
        }

        /// <summary>
        /// This indicates UnitSizeHeight.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public int TextTileUnitSizeHeight
        {
            set
            {
                SetValue(TextTileUnitSizeHeightProperty, value);
            }
        }

        /// <summary>
        /// This indicates MainTextUnitSizeHeight.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public int TextTileMainTextUnitSizeHeight
        {
            set
            {
                SetValue(TextTileMainTextUnitSizeHeightProperty, value);
            }
        }

        /// <summary>
        /// This indicates SubTextUnitSizeHeight.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public int TextTileSubTextUnitSizeHeight
        {
            set
            {
                SetValue(TextTileSubTextUnitSizeHeightProperty, value);
            }
        }

        /// <summary>
        /// This indicates MainInfo's Properties.
        /// </summary>
        /// <remarks>Unsupported property is automatically ignored, so even if it is specified, it does not affect the main info.</remarks>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> MainInfoPropertyMap
        {
            set
            {
                SetValue(MainInfoPropertyMapProperty, value);
            }
        }

        /// <summary>
        /// This indicates the enableUIPlateShadow.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public bool EnableUIplateShadow
        {
            // Reads true until set, through the defaultValueCreator that returns
            // enableUIPlateShadow.
            get
            {
                return (bool)GetValue(EnableUIplateShadowProperty);
            }
            set
            {
                SetValue(EnableUIplateShadowProperty, value);
            }
        }

        /// <summary>
        /// This indicates the MainImage's Properties.
        /// </summary>
        /// <remarks>Unsupported property is automatically ignored, so even if it is specified, it does not affect the main image.</remarks>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> MainImagePropertyMap
        {
            set
            {
                SetValue(MainImagePropertyMapProperty, value);
            }
        }

        #region private property
        /// <summary>
        /// Forwards to the preset's main image. The getter gives null when MainImage is absent, and
        /// the setter drops the value in that case.
        /// </summary>
        private string privateMainImageResourceURL
        {
            get
            {
                return imageTilePreset.MainImage?.ResourceUrl;
            }
            set
            {
                if (imageTilePreset.MainImage != null)
                {
                    imageTilePreset.MainImage.ResourceUrl = value;
                }
            }
        }

        /// <summary>
        /// Keeps visibleMainInfoOnFocusedStateOnly and notifies the subclass hook.
        /// </summary>
        private bool privateVisibleMainInfoOnFocusedStateOnly
        {
            get
            {
                return visibleMainInfoOnFocusedStateOnly;
            }
            set
            {
                // An unchanged value returns before the style hook, so the hook runs only on a
                // real transition.
                if( visibleMainInfoOnFocusedStateOnly == value )
                {
                    return;
                }
                visibleMainInfoOnFocusedStateOnly = value;

                // This base implementation is empty, so the new value has a visible effect only
                // through a subclass override or the next focus or layout callback.
                UpdateMainInfoAreaStyle();
            }
        }

        private bool privateCheckBoxVisibility
        {
            get
            {
                return checkBoxVisibility;
            }
            set
            {
                if (checkBoxVisibility == value)
                {
                    return;
                }
                checkBoxVisibility = value;

                // Visibility is set before alignment and relayout so the additional area is
                // measured with the checkbox already in its final state.
                UpdateCheckBoxVisibility();
                UpdateCheckBoxItemAlign();
                UpdateAdditionalArea();
            }
        }

        private List<string> privateInfoTrayResourceURLList
        {
            get
            {
                return infoTrayResourceURLList;
            }
            set
            {
                // The list is kept by reference, so later edits made by the caller to the same
                // list are not seen until the property is set again.
                infoTrayResourceURLList = value;

                // Show or hide comes first, then direction-based alignment, then the additional
                // area layout.
                UpdateInfoTrayVisibility();
                UpdateInfoTrayItemAlign();
                UpdateAdditionalArea();
            }
        }

        private ComponentBase privateAdditionalInfo2Content
        {
            set
            {
                // Null is ignored, so there is no way to clear content through this property. Each
                // non-null set adds one more child, and existing content is not removed here.
                if (value != null)
                {
                   // State propagation on the container is only ever switched on, and only when
                   // the new child propagates state itself.
                   if(value.EnablePropagateState)
                   {
                        GetElement("AdditionalInfo2").EnablePropagateState = true;
                   }
                    // The element names used here are the same names GetOnDemandCreatedElement
                    // accepts.
                    GetElement("AdditionalInfo2").Add(value);
                }
            }
        }

        private ComponentBase privateAdditionalInfo3Content
        {
            set
            {
                if (value != null)
                {
                   if(value.EnablePropagateState)
                   {
                        GetElement("AdditionalInfo3").EnablePropagateState = true;
                   }
                    GetElement("AdditionalInfo3").Add(value);
                }
            }
        }

        private ComponentBase privateAdditionalInfo4Content
        {
            set
            {
                if (value != null)
                {
                   if(value.EnablePropagateState)
                   {
                        GetElement("AdditionalInfo4").EnablePropagateState = true;
                   }
                    GetElement("AdditionalInfo4").Add(value);
                }
            }
        }

        private bool privateTextTileProgressBarVisibility
        {
            get
            {
                // The conditional uses MainInfo's conversion to bool as the presence test, so a
                // tile without MainInfo reports false instead of throwing.
                return imageTilePreset.MainInfo ? imageTilePreset.MainInfo.ProgressBarVisibility : false;
            }
            set
            {
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.ProgressBarVisibility = value;
                }
            }
        }

        private int privateTextTileProgressBarMinValue
        {
            get
            {
                if (imageTilePreset.MainInfo != null)
                {
                    // The getter throws when MainInfo is missing, while the setter silently does
                    // nothing. This applies to min, max and current alike.
                    return imageTilePreset.MainInfo.ProgressBarMinValue;
                }
                else throw new InvalidOperationException("There is no TextTile object in this ImageTile.");
            }
            set
            {
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.ProgressBarMinValue = value;
                }
            }
        }

        private int privateTextTileProgressBarMaxValue
        {
            get
            {
                if (imageTilePreset.MainInfo != null)
                {
                    return imageTilePreset.MainInfo.ProgressBarMaxValue;
                }
                else throw new InvalidOperationException("There is no TextTile object in this ImageTile.");
            }
            set
            {
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.ProgressBarMaxValue = value;
                }
            }
        }

        private int privateTextTileProgressBarCurrentValue
        {
            get
            {
                if (imageTilePreset.MainInfo != null)
                {
                    return imageTilePreset.MainInfo.ProgressBarCurrentValue;
                }
                else throw new InvalidOperationException("There is no TextTile object in this ImageTile.");
            }
            set
            {
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.ProgressBarCurrentValue = value;
                }
            }
        }

        private Padding privateAdditionalAreaPadding
        {
            set
            {
                if (imageTilePreset.AdditionalArea != null)
                {
                    // Padding is set on the area's LayoutParam, not on the view itself, so it
                    // takes effect through the area's own layout.
                    imageTilePreset.AdditionalArea.LayoutParam.Padding = value;
                }
            }
        }

        private Padding privateTextTileInfoAreaPadding
        {
            set
            {
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.InfoAreaPadding = value;
                }
            }
        }

        private int privateTextTileInfoAreaItemGap
        {
            set
            {
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.InfoAreaItemGap = value;
                }
            }
        }

        private Aligns privateTextTileInfoAreaAlignment
        {
            set
            {
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.InfoAreaAlignment = value;
                }
            }
        }

        private Dictionary<string, object> privateTextTileMainImagePropertyMap
        {
            set
            {
                // Null is treated as "leave unchanged" rather than "clear".
                if (value == null)
                {
                    return;
                }
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.MainImagePropertyMap = value;
                }
            }
        }

        private Dictionary<string, object> privateTextTileMainTextPropertyMap
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.MainTextPropertyMap = value;
                }
            }
        }

        private Dictionary<string, object> privateTextTileSubText1PropertyMap
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                // SubText1 exists on both single-line and double-line text tiles, so both are
                // checked. A triple-line tile uses the SubText1_1, SubText1_2 and SubText2_1 maps
                // instead.
                if (imageTilePreset.MainInfo is TextTileSingleLine singleLine)
                {
                    singleLine.SubText1PropertyMap = value;
                }
                else if (imageTilePreset.MainInfo is TextTileDoubleLine doubleLine)
                {
                    doubleLine.SubText1PropertyMap = value;
                }
            }
        }

        private Dictionary<string, object> privateTextTileSubText2PropertyMap
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                // Only the double-line variant has a SubText2 here.
                if (imageTilePreset.MainInfo is TextTileDoubleLine doubleLine)
                {
                    doubleLine.SubText2PropertyMap = value;
                }
            }
        }

        private Dictionary<string, object> privateTextTileSubText1_1PropertyMap
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                // The triple-line variant is the only one with this slot, so other MainInfo types
                // ignore it.
                if (imageTilePreset.MainInfo is TextTileTripleLine textTileTripleLine)
                {
                    textTileTripleLine.SubText1_1PropertyMap = value;
                }
            }
        }

        private Dictionary<string, object> privateTextTileSubText1_2PropertyMap
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                if (imageTilePreset.MainInfo is TextTileTripleLine textTileTripleLine)
                {
                    textTileTripleLine.SubText1_2PropertyMap = value;
                }
            }
        }

        private Dictionary<string, object> privateTextTileSubText2_1PropertyMap
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                if (imageTilePreset.MainInfo is TextTileTripleLine textTileTripleLine)
                {
                    textTileTripleLine.SubText2_1PropertyMap = value;
                }
            }
        }

        private int privateTextTileUnitSizeHeight
        {
            set
            {
                // Unlike the MainText and SubText unit heights, this one needs only a MainInfo, of
                // any type.
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.UnitSizeHeight = value;
                }
            }
        }

        private int privateTextTileMainTextUnitSizeHeight
        {
            set
            {
                // MainText and SubText unit heights exist only on TextTileBase, so other MainInfo
                // types ignore these values.
                if (imageTilePreset.MainInfo is TextTileBase textTileBase)
                {
                    textTileBase.MainTextUnitSizeHeight = value;
                }
            }
        }

        private int privateTextTileSubTextUnitSizeHeight
        {
            set
            {
                if (imageTilePreset.MainInfo is TextTileBase textTileBase)
                {
                    textTileBase.SubTextUnitSizeHeight = value;
                }
            }
        }

        private Dictionary<string, object> privateMainInfoPropertyMap
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                // The whole map is handed to TextTileBase.SetProperty in one call.
                if (imageTilePreset.MainInfo is TextTileBase textTileBase)
                {
                    textTileBase.SetProperty(value);
                }
            }
        }

        private bool privateEnableUIplateShadow
        {
            set
            {
                // No side effects here. AddCommonUIPlate copies this into the plate's
                // Shadow1Visible and Shadow2Visible for the focused state.
                enableUIPlateShadow = value;
            }
            get
            {
                return enableUIPlateShadow;
            }
        }

        /// <summary>
        /// Applies only when the main image is an ImageBox, and null maps are ignored.
        /// </summary>
        private Dictionary<string, object> privateMainImagePropertyMap
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                if (imageTilePreset.MainImage is ImageBox mainImageBox)
                {
                    foreach (var data in value)
                    {
                        if (!mainImageBox.CanBeChanged(data.Key))
                        {
                            value.Remove(data.Key);
                        }
                    }

                    // The main image receives whatever map remains after the loop above.
                    mainImageBox.SetProperty(value);
                }
            }
        }
        #endregion
        #endregion

        #region Destructor
        /// <summary>
        /// Dispose CSharp side object
        /// </summary>
        /// <param name="type">DisposeTypes</param>
        protected override void Dispose(DisposeTypes type)
        {
            // Makes repeated Dispose calls return immediately.
            if (disposed)
            {
                return;
            }

            // Views and event subscriptions are released only on explicit disposal. An implicit
            // disposal goes straight to the base.
            if (type == DisposeTypes.Explicit)
            {
                if (innerLine != null)
                {
                    // The inner line is passed by ref so the helper can act on the field itself.
                    DestroyUtility.DestroyView<InnerLine>(ref innerLine);
                }

                // Unsubscribes from the main image while imageTilePreset is still set, since it is
                // cleared after base.Dispose.
                UnregisterImageResourceReady();

                if (commonUIplate != null && commonUIplateAdded)
                {
                    // Detaches the plate only if it is currently attached.
                    Remove(commonUIplate);
                }

                // Clears and drops the stored tray list.
                infoTrayResourceURLList?.Clear();
                infoTrayResourceURLList = null;
            }

            base.Dispose(type);
            // Cleared last, after the base has finished its own disposal, which may still reach
            // preset elements.
            imageTilePreset = null;
        }
        #endregion

        #region Internal Method

        /// <summary>
        /// When the highContrastEnabled state is changed, process the task related to ImageTileBase.
        /// </summary>
        /// <param name="sender">Reference to the SystemProperty instance.</param>
        /// <param name="e">EventArgs passed during value change notification.</param>
        protected override void OnHighContrastChanged(object sender, EventArgs e)
        {
            // Presets with a transparent background never get an inner line, so high-contrast
            // changes are ignored for them.
            if (HasTransparentBG())
            {
                return;
            }

            if (SystemProperty.Instance.HighContrast)
            {
                // Creates the line on first enable. If it already exists, it is only resized to
                // the current tile size.
                if (innerLine == null)
                {
                    CreateHighContrastInnerLine();
                }
                else
                {
                    UpdateInnerLineSize();
                }
            }
            else
            {
                // Turning high contrast off removes the line entirely rather than hiding it, so
                // re-enabling goes back through CreateHighContrastInnerLine.
                DestroyUtility.DestroyView<InnerLine>(ref innerLine);
            }
        }

        internal override void InitializeComponent(PresetBase preset)
        {
            // The component's elements (GetElement) are its preset's; its root layout is its child.
            base.InitializeComponent(preset);
            imageTilePreset = preset as ImageTilePreset;

            if (imageTilePreset == null)
            {
                throw new ArgumentNullException($"preset was wrong : {preset}");
            }
        }

        /// <summary>
        /// Prepare the application's properties before starting motion
        /// </summary>
        internal override void PrepareStateMotion(FluxAnimationPlayer animator)
        {
            // Without an animator there is nothing to prepare.
            if (animator == null)
            {
                return;
            }

            // Stops any running motion at its final values before new targets are queued.
            animator.Reset(FluxAnimationPlayer.EndActions.StopFinal);

            // Target values come from the state the tile is currently in.
            StateProperty stateProperty = State.GetCurrentStateProperty();
            // The FocusIn_01 motion animates only Scale, to MotionSpec.ImageTileFocusInScaleValue.
            // Every other motion type animates toward the whole state property.
            if (animator.MotionType == MotionTypes.FocusIn_01)
            {
                animator.AnimateTo(this, stateProperty, nameof(Scale), MotionSpec.ImageTileFocusInScaleValue);
            }
            else
            {
                animator.AnimateTo(this, stateProperty);
            }
        }

        /// <summary>
        /// Apply the default property changes depending on the state
        /// </summary>
        /// <param name="currentState">the current stateName</param>
        /// <param name="animator">FluxAnimationPlayer</param>
        internal override void ApplyComponentStateSpec(string currentState, FluxAnimationPlayer animator = null)
        {
            // Order matters: plate and stroke state first, then additional-info dimming and main
            // image corners, and the base state handling last.
            ApplyCommonUIPlateStateSpec(currentState);
            ApplyCommonStrokeViewStateSpec(currentState);
            UpdateAdditionalAreaOpacity(currentState);

            UpdateMainImageCorner(currentState);

            base.ApplyComponentStateSpec(currentState, animator);
        }

       /// <summary>
        /// Apply the planeColor
        /// </summary>
        /// <returns>Returns the planeColor that is applied.</returns>
        internal override Color GetPlaneColor()
        {
            // While the plate is attached, its colour is the tile's plane colour. Otherwise the
            // base value is used.
            if(commonUIplateAdded && commonUIplate != null)
            {
                return commonUIplate.PlaneColorInternal;
            }
            return base.GetPlaneColor();
        }

        /// <summary>
        /// Setting planeColor
        /// </summary>
        /// <param name="color">planeColor</param>
        internal override void SetPlaneColor(Color color)
        {
            // The plate takes the colour only when all four hold: the plate is enabled, the state
            // string contains Focused, the plate is attached, and the plate exists. In any other
            // case the tile's own BackgroundColor takes it.
            if (EnableCommonUIPlate && State.CurrentState.Contains(StateUtility.Focused) && commonUIplateAdded && commonUIplate != null)
            {
                FluxLogger.InfoP(" %s1 enableUIPlate %d1 , commonUIPlateAdded %d2", Convert.ToInt32(EnableCommonUIPlate), Convert.ToInt32(commonUIplateAdded),
                                  9999999, 9999999, 9999999, Name, null, null, null, null,
                                  9999999, 9999999, 9999999, 9999999, 9999999, "TV.FLUX.Component");

                // Because a BackgroundColor() in the form of Transparent is added whenever it paints, it's designed to set the BackgroundColor to a transparent.
                BackgroundColor = Color.Transparent;

                // Paired with the transparent background above, so only the plate shows the
                // colour.
                commonUIplate.PlaneColorInternal = color;
            }
            else
            {
                // The log scales each 0 to 1 channel to 0 to 255 and truncates, so 0.5 becomes 127
                // and 1.0 becomes 255.
                FluxLogger.InfoP(" %s1 BackgroundColor is set  %d1 , %d2 , %d3 , %d4", (int)(color.R*255), (int)(color.G*255), (int)(color.B*255), (int)(color.A*255),
                                 9999999, Name, null, null, null, null,
                                 9999999, 9999999, 9999999, 9999999, 9999999, "TV.FLUX.Component");

                // The colour goes on the tile itself, for example when the tile is unfocused or
                // the plate is disabled, as on transparent presets.
                BackgroundColor = color;
            }
        }

        /// <summary>
        /// Empty hook called when the focused-only MainInfo flag changes.
        /// </summary>
        internal virtual void UpdateMainInfoAreaStyle()
        {
        }

        internal virtual void UpdateInnerLineSize()
        {
            // A no-op unless high contrast has created the line.
            if (innerLine == null)
            {
                return;
            }

            // The line copies the tile's size exactly, so it must be re-run after every size
            // change, which UpdateLayout and the focus handlers do.
            innerLine.SizeWidth = SizeWidth;
            innerLine.SizeHeight = SizeHeight;
        }

        /// <summary>
        /// Empty hook called from ApplyComponentStateSpec with the new state name, before the base
        /// state handling.
        /// </summary>
        internal virtual void UpdateMainImageCorner(string currentState)
        {
        }

        internal int GetAdditionAreaPixelWidth()
        {
            // Both paddings are given in units and converted to pixels before subtracting from the
            // pixel width.
            int additionalAreaPaddingLeft = DisplayMetrics.Instance.UnitToPixel(imageTilePreset.AdditionalAreaPaddingLeft);
            int additionalAreaPaddingRight = DisplayMetrics.Instance.UnitToPixel(imageTilePreset.AdditionalAreaPaddingRight);

            // Width minus both paddings. For example, a width of 400.6 truncates to 400, and
            // paddings that convert to 20 and 30 pixels give 350. If the paddings exceed the
            // width, the result is negative.
            int additionalAreaWidth = (int)SizeWidth - additionalAreaPaddingLeft - additionalAreaPaddingRight;

            FluxLogger.InfoP("name = %s1, w = %d1, AdditionalArea.Width = %d2", (int)SizeWidth, additionalAreaWidth,
                             9999999, 9999999, 9999999, Name, null, null, null, null,
                             9999999, 9999999, 9999999, 9999999, 9999999, "TV.FLUX.Component");
            // Logs the tile width and the computed area width, then returns the area width.
            return additionalAreaWidth;
        }

        internal override ComponentBase GetOnDemandCreatedElement(string eName)
        {
            // Only the three AdditionalInfo names are built on demand, and the preset creates
            // them. Any other name yields null.
            if (CheckAdditionalInfoName(eName))
                return imageTilePreset.CreateAdditionalInfoElement(eName);

            return null;
        }

        internal void UpdateAdditionalInfoWidth()
        {
            // Divides the area width among AdditionalInfo3 and AdditionalInfo4.
            int additionalAreaWidth = GetAdditionAreaPixelWidth();

            if (imageTilePreset.AdditionalInfo3 != null)
            {
                // Bottom-left Info3 shares the row. With an area width of 350, it gets 350 alone
                // or 175 when Info4 exists. Integer division makes 351 split into 175.
                if (imageTilePreset.AdditionalInfo3.LayoutParam.ItemAlign == Aligns.BottomLeft)
                {
                    // Depending on whether additional info 4 is present or not, the width of Additional Info 3 will change
                    if (imageTilePreset.AdditionalInfo4 == null)
                        imageTilePreset.AdditionalInfo3.SizeWidth = additionalAreaWidth;
                    else
                        imageTilePreset.AdditionalInfo3.SizeWidth = additionalAreaWidth / 2;
                }
                else if (imageTilePreset.AdditionalInfo3.LayoutParam.ItemAlign == Aligns.BottomCenter)
                {
                    // Bottom-centre Info3 always takes the full width, even if Info4 exists. Any
                    // other alignment leaves Info3's width untouched.
                    imageTilePreset.AdditionalInfo3.SizeWidth = additionalAreaWidth;
                }
            }

            if (imageTilePreset.AdditionalInfo4 != null)
            {
                // Info4 always gets half the area width, regardless of Info3's alignment.
                imageTilePreset.AdditionalInfo4.SizeWidth = additionalAreaWidth / 2;
            }
        }

        /// <summary>
        /// Empty hook. UpdateStrokeEnabledState and Initialize call it only for presets with a
        /// transparent background.
        /// </summary>
        internal virtual void UpdateStrokeViewVisibility()
        {
        }

        internal void UpdateStrokeViewVisibility(string plateType)
        {
            // Round plates turn the common stroke view off, while RoundRect and Rect turn it on.
            // Any other string leaves the current setting as it is.
            if (plateType == "Round")
            {
                enableCommonStrokeView = false;
            }
            else if (plateType == "RoundRect" || plateType == "Rect")
            {
                enableCommonStrokeView = true;
            }
        }

        internal virtual void UpdateMainImageRadius(int radius)
        {
            // Presets without a main image have no radius to update.
            if (imageTilePreset.MainImage == null)
            {
                return;
            }

            // The force flag is copied before the radius so the image applies the radius with the
            // right force setting.
            imageTilePreset.MainImage.isRoundCornerForceEnabled = isRoundCornerForceEnabled;
            imageTilePreset.MainImage.UnitCornerRadius = radius;
        }

        internal virtual void UpdateBackgroundCornerRadius(int radius)
        {
            // Only an attached plate is updated. A detached plate gets its radius again in
            // AddCommonUIPlate.
            if (commonUIplate != null && commonUIplateAdded)
            {
                commonUIplate.UnitRadius = radius;
            }
        }

        internal override void AddCommonUIPlate()
        {
            // Guarded by commonUIplateAdded so that a repeated call does not add the plate twice.
            if (EnableCommonUIPlate && commonUIplate != null && commonUIplateAdded == false)
            {
                // The shadow flags for the focused state come from EnableUIplateShadow at this
                // moment.
                commonUIplate.UpdateStatePropertyInternal(StateUtility.Focused, "Shadow1Visible", enableUIPlateShadow);
                commonUIplate.UpdateStatePropertyInternal(StateUtility.Focused, "Shadow2Visible", enableUIPlateShadow);

                // The radius is the configured corner size when rounding is enabled or forced, and
                // 0 otherwise.
                commonUIplate.UnitRadius = (isRoundCornerEnabled || isRoundCornerForceEnabled) ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
                // Brings the plate to the tile's current state before it becomes visible.
                commonUIplate.PropagateState(State.CurrentState, null, false);

                // Sizes the plate before adding it so it never appears at a stale size.
                UpdateRectUIPlateSize();
                Add(commonUIplate);
                // Lowering to the bottom keeps the plate behind every other child, including the
                // inner line, which is raised to the top.
                commonUIplate.LowerToBottom();
                // Set last, after the plate is in the tree, because SetPlaneColor, GetPlaneColor
                // and UpdateLayout test this flag.
                commonUIplateAdded = true;
            }
        }

        internal override void RemoveCommonUIPlate()
        {
            // Removes the plate only when it is enabled, exists and is attached, then clears the
            // flag so AddCommonUIPlate can add it again.
            if (EnableCommonUIPlate && commonUIplate != null && commonUIplateAdded == true)
            {
                Remove(commonUIplate);
                commonUIplateAdded = false;
            }
        }

        internal override void UpdateRoundCornerForceEnabledState(bool isRoundCornerForceEnabled)
        {
            // A false value is ignored, so once forced, round corners stay forced in this class.
            if (isRoundCornerForceEnabled == false)
            {
                return;
            }

            this.isRoundCornerForceEnabled = isRoundCornerForceEnabled;

            // Pushes the current corner size to every rounded element at once.
            UpdateElementCornerRadius(Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType));
        }

        internal override UnitCornerRadiusSizeTypes UnitCornerRadiusSizeTypeInternal
        {
            get
            {
                return unitCornerRadiusSizeType;
            }
            set
            {
                // An unchanged size type does no work.
                if (value == unitCornerRadiusSizeType)
                {
                    return;
                }

                unitCornerRadiusSizeType = value;

                // Radii are updated only while rounding is active, whether enabled or forced.
                // Otherwise the new type is stored for later.
                if (isRoundCornerEnabled || isRoundCornerForceEnabled)
                {
                    UpdateElementCornerRadius(Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType));
                }

                // The stroke view follows the new corner type only when stroke is enabled and the
                // view exists.
                if (isStrokeEnabled && commonStrokeView != null)
                {
                    commonStrokeView.CornerRadiusType = unitCornerRadiusSizeType;
                }
            }
        }

        internal override void OnTouchLongPressed(object source, LongPressGestureDetector.DetectedEventArgs e)
        {
            // The base handling runs first, even for non-primary buttons.
            base.OnTouchLongPressed(source, e);

            if (!GestureDetector.Instance.IsPrimaryMouseButton(e.LongPressGesture))
            {
                return;
            }

            // A single-finger long press that has just started clears Touched. Later phases and
            // multi-touch presses leave it as it is.
            if (e.LongPressGesture.NumberOfTouches == 1 && e.LongPressGesture.State == Gesture.StateType.Started)
            {
                Touched = false;
            }
        }

        internal bool HasTransparentBG()
        {
            // These two preset names are treated as having a transparent background. They skip the
            // plate, the inner line and high-contrast handling, and get the stroke-visibility hook
            // instead.
            if (presetName == "C_ImageTileBasic_03" || presetName == "C_ImageTileBottom_06")
            {
                return true;
            }
            return false;
        }

        internal override void UIDirectionChanged(object sender, FluxView.DirectionChangedEventArgs e)
        {
            // Uses the element's conversion to bool as the presence test, so alignment is redone
            // only for elements the preset actually has.
            if (GetElement(imageTilePreset.CHECKBOX))
            {
                UpdateCheckBoxItemAlign();
            }

            if (GetElement(imageTilePreset.INFOTRAY))
            {
                UpdateInfoTrayItemAlign();
            }

            // Alignments are mirrored before the base reacts to the direction change.
            base.UIDirectionChanged(sender, e);
        }

        internal override int UpdateRoundCornerEnabledState(bool isRoundCornerEnabled)
        {
            // The base decides the unit radius for the new enabled state, and this override pushes
            // it to every child element.
            int unitRadius = base.UpdateRoundCornerEnabledState(isRoundCornerEnabled);
            UpdateElementCornerRadius(unitRadius);
            return unitRadius;
        }

        internal override void UpdateStrokeEnabledState(bool isStrokeEnabled)
        {
            // Returns early when CheckStrokeEnabled rejects the value, so stroke creation happens
            // only when it passes.
            if (!CheckStrokeEnabled(isStrokeEnabled))
            {
                return;
            }

            // Enables the common stroke view and then creates it.
            enableCommonStrokeView = true;
            CreateCommonStrokeView();

            // Transparent-background presets then give the stroke-visibility hook a chance to
            // adjust the stroke.
            if (HasTransparentBG())
            {
                UpdateStrokeViewVisibility();
            }
        }
        #endregion

        #region Private Method
        private void Initialize()
        {
            // Logs the start of initialisation with the tile's ID.
            FluxLogger.InfoP(" Start [%d1] ", ID, 9999999, 9999999, 9999999, 9999999, null, null, null, null, null,
                9999999, 9999999, 9999999, 9999999, 9999999, "TV.FLUX.Component");

            // Turns on touch, tap, hover and long-press input for the tile.
            InputEnabler["Touch"] = true;
            InputEnabler["Tap"] = true;
            InputEnabler["Hover"] = true;
            InputEnabler["TouchLongPress"] = true;

            Focusable = true;
            checkBoxVisibility = false;
            DefaultFocusMotionEnabled = true;
            DefaultSelectMotionEnabled = true;

            // Depends on imageTilePreset already being set, since it reads MainImage without
            // checking the preset for null.
            RegisterImageResourceReady();
            // The plate is created here but attached only later by AddCommonUIPlate when
            // conditions allow.
            CreateCommonUIPlate();

            preWidth = preHeight = 0;

            // Creates the inner line at start-up if high contrast is already on. Later changes
            // arrive through OnHighContrastChanged.
            if (SystemProperty.Instance.HighContrast)
            {
                CreateHighContrastInnerLine();
            }

            // Round corners and stroke are on by default for every ImageTileBase.
            RoundCornerEnabled = true;
            StrokeEnabled = true;

            // Transparent presets disable the plate and run the stroke-visibility hook. Every
            // other preset enables the plate.
            if (HasTransparentBG())
            {
                EnableCommonUIPlate = false;
                UpdateStrokeViewVisibility();
            }
            else
            {
                EnableCommonUIPlate = true;
            }

            FluxLogger.InfoP(" End [%d1] ", ID, 9999999, 9999999, 9999999, 9999999, null, null, null, null, null,
                9999999, 9999999, 9999999, 9999999, 9999999, "TV.FLUX.Component");
        }

        private void UpdateAdditionalAreaOpacity(string currentState)
        {
            // The state string is matched as a substring, so any combined state containing
            // Disabled dims the areas.
            bool isDisabled = currentState.Contains(StateUtility.Disabled);

            if (imageTilePreset.AdditionalInfo2 != null)
            {
                // The C_ImageTileBottom_06 preset never has AdditionalInfo2 dimmed here, while
                // Info3 and Info4 are dimmed for every preset.
                if (presetName != "C_ImageTileBottom_06")
                {
                    ApplyOpacityAdditionalArea(imageTilePreset.AdditionalInfo2, isDisabled);
                }
            }

            if (imageTilePreset.AdditionalInfo3 != null)
            {
                ApplyOpacityAdditionalArea(imageTilePreset.AdditionalInfo3, isDisabled);
            }

            if (imageTilePreset.AdditionalInfo4 != null)
            {
                ApplyOpacityAdditionalArea(imageTilePreset.AdditionalInfo4, isDisabled);
            }
        }

        private void ApplyOpacityAdditionalArea(ComponentBase info, bool isDisabled)
        {
            // Two fixed opacities: the dim value when disabled, the original value otherwise.
            info.Opacity = isDisabled ? Constant.OPACITY_DIM : Constant.OPACITY_ORIGINAL;
        }

        private void AdjustMainInfoAreaOpacity()
        {
            // Only hides. Restoring opacity is left to OnFocusGained, so a relayout never makes
            // MainInfo visible.
            if (visibleMainInfoOnFocusedStateOnly && !Focused)
            {
                // Checks the preset for null as well, so a call during teardown is harmless.
                if (imageTilePreset != null && imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.Opacity = 0f;
                }
            }
        }

        private void RegisterImageResourceReady()
        {
            if (imageTilePreset.MainImage != null)
            {
                // Paired with UnregisterImageResourceReady in Dispose. Both depend on the same
                // MainImage instance being present.
                imageTilePreset.MainImage.ResourceReady += ImageResourceReady;
            }
        }

        private void UnregisterImageResourceReady()
        {
            if (imageTilePreset.MainImage != null)
            {
                imageTilePreset.MainImage.ResourceReady -= ImageResourceReady;
            }
        }

        private void UpdateCheckBoxVisibility()
        {
            // Shows the checkbox through the preset's CheckBox member and hides it through
            // CheckBoxObj. Either is skipped when null.
            if (checkBoxVisibility)
            {
                imageTilePreset.CheckBox?.Show();
            }
            else
            {
                imageTilePreset.CheckBoxObj?.Hide();
            }
        }

        private void UpdateCheckBoxItemAlign()
        {
            // The checkbox sits in the top corner on the reading-start side, top-left for LTR and
            // top-right for RTL. The info tray takes the opposite corner.
            if (UIDirection == UIDirection.LTR)
            {
                if (imageTilePreset.CheckBox != null)
                {
                    imageTilePreset.CheckBox.LayoutParam.ItemAlign = Aligns.TopLeft;
                }
            }
            else if (UIDirection == UIDirection.RTL)
            {
                if (imageTilePreset.CheckBox != null)
                {
                    imageTilePreset.CheckBox.LayoutParam.ItemAlign = Aligns.TopRight;
                }
            }
        }

        private void UpdateInfoTrayVisibility()
        {
            // Any non-null list, even an empty one, shows the tray and hands it the list. Null
            // hides it.
            if (infoTrayResourceURLList != null)
            {
                // The tray is shown before the list is assigned.
                imageTilePreset.InfoTray?.Show();
                if (imageTilePreset.InfoTray != null)
                {
                    imageTilePreset.InfoTray.ResourceUrlList = infoTrayResourceURLList;
                }
            }
            else
            {
                imageTilePreset.InfoTray?.Hide();
            }
        }

        private void UpdateInfoTrayItemAlign()
        {
            // The tray is mirrored against the checkbox: top-right for LTR, top-left for RTL.
            // Other direction values leave it unchanged.
            if (UIDirection == UIDirection.LTR)
            {
                if (imageTilePreset.InfoTray != null)
                {
                    imageTilePreset.InfoTray.LayoutParam.ItemAlign = Aligns.TopRight;
                }
            }
            else if (UIDirection == UIDirection.RTL)
            {
                if (imageTilePreset.InfoTray != null)
                {
                    imageTilePreset.InfoTray.LayoutParam.ItemAlign = Aligns.TopLeft;
                }
            }
        }

        private void ImageResourceReady(object sender, ImageBox.ResourceReadyEventArgs e)
        {
            // Only ImageBox senders are forwarded, and subscribers receive this tile as the sender
            // instead of the image.
            if (sender is ImageBox imageBox)
            {
                mainImageReceivedLoadingStateHandler?.Invoke(this, imageBox.LoadingStatus);
            }
        }

        private void CreateHighContrastInnerLine()
        {
            // Transparent-background presets never get an inner line, even when high contrast is
            // on at start-up.
            if (HasTransparentBG())
            {
                return;
            }

            if (innerLine == null)
            {
                // Sized before being added so it appears at the tile's size.
                innerLine = new InnerLine() { Name = "InnerLine" };
                UpdateInnerLineSize();
                Add(innerLine);
                // The radius follows isRoundCornerEnabled and the current size type, or 0 when
                // rounding is off.
                innerLine.UnitCornerRadius = isRoundCornerEnabled ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
                // Brings the new line to the tile's current state.
                innerLine.PropagateState(State.CurrentState, null, false);
                // Kept above all other children so the outline draws over the image and text, the
                // opposite of the plate.
                innerLine.RaiseToTop();
            }
        }

        private bool CheckAdditionalInfoName(string eName)
        {
            // Exact, case-sensitive match on the three names the preset can create on demand.
            return eName == "AdditionalInfo2" || eName == "AdditionalInfo3" || eName == "AdditionalInfo4";
        }

        private void UpdateAdditionalArea()
        {
            if (imageTilePreset.AdditionalArea == null)
            {
                return;
            }

            // Relays out the additional area after checkbox or tray changes. The call is skipped
            // when the preset has none.
            imageTilePreset.AdditionalArea.UpdateLayout();
        }

        private void UpdateMainInfoCornerRadius(int unitCornerRadiusSize)
        {
            // Skipped when the preset has no MainInfo.
            if (imageTilePreset.MainInfo == null)
            {
                return;
            }

            imageTilePreset.MainInfo.isRoundCornerForceEnabled = isRoundCornerForceEnabled;
            // Only the last two components get the radius. For example, 12 gives (0, 0, 12, 12),
            // so MainInfo rounds just the corners in those slots.
            imageTilePreset.MainInfo.UnitCornerRadius = new Vector4(0, 0, unitCornerRadiusSize, unitCornerRadiusSize);
        }

        private void UpdateInnerLineCornerRadius(int unitRadius)
        {
            if (innerLine == null)
            {
                return;
            }

            // The inner line uses the same radius as the tile, so the outline follows its corners.
            innerLine.UnitCornerRadius = unitRadius;
        }

        private void UpdateElementCornerRadius(int unitRadius)
        {
            // Applies one radius to the tile itself, then to the main image, main info, attached
            // plate and inner line in turn. Each helper skips a part that does not exist.
            UnitCornerRadius = unitRadius;
            UpdateMainImageRadius(unitRadius);
            UpdateMainInfoCornerRadius(unitRadius);
            UpdateBackgroundCornerRadius(unitRadius);
            UpdateInnerLineCornerRadius(unitRadius);
        }
        #endregion
    }
}
