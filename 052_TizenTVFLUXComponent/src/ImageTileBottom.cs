/*
 * Builds a tile with a main image and an information area, and exposes bindable properties that
 * pass text, image, pagination and additional-info values to the child elements held by
 * imageTilePreset. Each bindable property's change callback writes into a private property. That
 * property checks the runtime type of MainInfo, AdditionalInfo2 or AdditionalInfo3 before touching
 * it, so a value meant for another element type is dropped without error. The constructor can
 * build a one-pixel bottom line, and UpdateLayout attaches it to MainInfo before laying out the
 * pagination and the rest of the tile. The internal overrides resize strokes, plates and inner
 * lines and shape image corners from focus, hover and whether MainInfo is shown only on focus.
 * Pagination is created on demand and only for the C_ImageTileBottom_06 preset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Builds on ImageTileBase: members such as imageTilePreset, presetName,
    /// visibleMainInfoOnFocusedStateOnly and the stroke and plate views are read here but declared
    /// elsewhere.
    /// </summary>
    public class ImageTileBottom : ImageTileBase
    {
        /// <summary>
        /// Backing state for StatePaginatioEnabled. Only the C_ImageTileBottom_06 preset can change
        /// it, so for every other preset it stays at the false set by Initialize.
        /// </summary>
        private bool isPaginationEnabled;
        /// <summary>
        /// Set to true only by EnableTransparentBackgroundForMainInfo and never cleared in this
        /// class. It changes which colour preset MainInfo's plane gets, and it shrinks the UI plate
        /// while the tile is focused.
        /// </summary>
        private bool mainInfoTransparentBGEnabled = false;

        /// <summary>
        /// The change callback passes the URL to MainInfo's main image. The default-value creator
        /// reads it back from MainInfo, so a read before any set reports what the preset already
        /// holds, or null when there is no MainInfo.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubImageResourceURLProperty = BindableProperty.Create(nameof(SubImageResourceURL), typeof(string), typeof(ImageTileBottom), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateSubImageResourceURL = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var iTile = (ImageTileBottom)bindable;
            return iTile.privateSubImageResourceURL;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Follows the same pattern as SubImageResourceURL, for the main text of MainInfo.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainTextProperty = BindableProperty.Create(nameof(MainText), typeof(string), typeof(ImageTileBottom), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateMainText = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var iTile = (ImageTileBottom)bindable;
            return iTile.privateMainText;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Reaches the element only when MainInfo is a TextTileDoubleLine. With any other MainInfo
        /// the set is ignored and the default-value creator yields null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText1Property = BindableProperty.Create(nameof(SubText1), typeof(string), typeof(ImageTileBottom), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateSubText1 = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var iTile = (ImageTileBottom)bindable;
            return iTile.privateSubText1;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Like SubText1, this applies only to a TextTileDoubleLine MainInfo.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText2Property = BindableProperty.Create(nameof(SubText2), typeof(string), typeof(ImageTileBottom), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateSubText2 = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var iTile = (ImageTileBottom)bindable;
            return iTile.privateSubText2;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Applies only when MainInfo is a TextTileTripleLine. Otherwise the value is dropped and
        /// the default read back is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText1_1Property = BindableProperty.Create(nameof(SubText1_1), typeof(string), typeof(ImageTileBottom), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateSubText1_1 = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var iTile = (ImageTileBottom)bindable;
            return iTile.privateSubText1_1;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Also limited to a TextTileTripleLine MainInfo.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText1_2Property = BindableProperty.Create(nameof(SubText1_2), typeof(string), typeof(ImageTileBottom), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateSubText1_2 = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var iTile = (ImageTileBottom)bindable;
            return iTile.privateSubText1_2;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Also limited to a TextTileTripleLine MainInfo.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText2_1Property = BindableProperty.Create(nameof(SubText2_1), typeof(string), typeof(ImageTileBottom), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateSubText2_1 = (string)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var iTile = (ImageTileBottom)bindable;
            return iTile.privateSubText2_1;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The default-value creator reads isPaginationEnabled, so the initial value is false. The
        /// change callback has an effect only for the C_ImageTileBottom_06 preset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty StatePaginatioEnabledProperty = BindableProperty.Create(nameof(StatePaginatioEnabled), typeof(bool), typeof(ImageTileBottom), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateStatePaginatioEnabled = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var iTile = (ImageTileBottom)bindable;
            return iTile.privateStatePaginatioEnabled;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Has no default-value creator and only a setter. The value goes into the Pagination in
        /// AdditionalInfo3 only if one exists at that moment; otherwise it is lost. For that reason
        /// pagination should be enabled before the steps are set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PaginationTotalStepProperty = BindableProperty.Create(nameof(PaginationTotalStep), typeof(int), typeof(ImageTileBottom), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privatePaginationTotalStep = (int)newValue;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Works like PaginationTotalStep, for the current step, and is also lost if no Pagination
        /// exists yet.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PaginationCurrentStepProperty = BindableProperty.Create(nameof(PaginationCurrentStep), typeof(int), typeof(ImageTileBottom), default(int), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privatePaginationCurrentStep = (int)newValue;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Passes the unit size to AdditionalInfo2 when it is an ImageTileBasic. It is ignored for
        /// any other element or when AdditionalInfo2 is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ImageTileBasicUnitSizeProperty = BindableProperty.Create(nameof(ImageTileBasicUnitSize), typeof(UnitSize), typeof(ImageTileBottom), default(UnitSize), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateImageTileBasicUnitSize = (UnitSize)newValue;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Sets MainInfo's main-text alignment when MainInfo exists.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextTileMainTextHorizontalAlignmentProperty = BindableProperty.Create(nameof(TextTileMainTextHorizontalAlignment), typeof(HorizontalAlignment), typeof(ImageTileBottom), default(HorizontalAlignment), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateTextTileMainTextHorizontalAlignment = (HorizontalAlignment)newValue;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Goes to the main image of an ImageTileBasic in AdditionalInfo2. With no such element the
        /// URL is dropped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AdditionalInfo2MainImageResourceURLProperty = BindableProperty.Create(nameof(AdditionalInfo2MainImageResourceURL), typeof(string), typeof(ImageTileBottom), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateAdditionalInfo2MainImageResourceURL = (string)newValue;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The overlay colour preset name follows the same ImageTileBasic-only rule as the URL
        /// above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AdditionalInfo2MainImageThemeOverlayColorPresetProperty = BindableProperty.Create(nameof(AdditionalInfo2MainImageThemeOverlayColorPreset), typeof(string), typeof(ImageTileBottom), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateAdditionalInfo2MainImageThemeOverlayColorPreset = (string)newValue;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The content is attached to the AdditionalInfo2 element on set. A null value leaves the
        /// element unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AdditionalInfo2ContentProperty = BindableProperty.Create(nameof(AdditionalInfo2Content), typeof(ComponentBase), typeof(ImageTileBottom), default(ComponentBase), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateAdditionalInfo2Content = (ComponentBase)newValue;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The default-value creator reports false when no bottom line was created.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty LineViewVisibilityProperty = BindableProperty.Create(nameof(LineViewVisibility), typeof(bool), typeof(ImageTileBottom), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateLineViewVisibility = (bool)newValue;
        }, defaultValueCreator: (bindable) =>
        {
            var iTile = (ImageTileBottom)bindable;
            return iTile.privateLineViewVisibility;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// When AdditionalInfo2 holds an ImageTileBasic, the whole dictionary is handed to its
        /// SetProperty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ImageTileBasicPropertyMapProperty = BindableProperty.Create(nameof(ImageTileBasicPropertyMap), typeof(Dictionary<string, object>), typeof(ImageTileBottom), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var iTile = (ImageTileBottom)bindable;
            iTile.privateImageTileBasicPropertyMap = (Dictionary<string, object>)newValue;
        }, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The one-pixel bottom line. It stays null unless the preset is a CImageTileBottomBase
        /// with EnableBottomLine set, and every use below tolerates null.
        /// </summary>
        FluxView lineView = null;

        /// <summary>
        /// Initialize runs after the base constructor has taken the preset name, so CreateLineView
        /// sees the preset chosen here. With no argument, C_ImageTileBottom_01 is used.
        /// </summary>
        public ImageTileBottom(string preset = "C_ImageTileBottom_01") : base(preset)
        {
            Initialize();
        }

        /// <summary>
        /// Settles the subclass-specific parts, then lets the base class lay out the rest of the
        /// tile.
        /// </summary>
        public override void UpdateLayout()
        {
            // The size guards apply only while the UI direction is unchanged. After a direction
            // switch the layout is always redone, even at zero size or at the size used last time.
            if (currentDirection == UIDirection)
            {
                if (SizeWidth <= 0 || SizeHeight <= 0)
                {
                    return; // If component does not have any size, return without updating layout.
                }

                // preWidth and preHeight hold the size from an earlier pass, so an unchanged size
                // skips the whole layout.
                if (SizeWidth == preWidth && SizeHeight == preHeight)
                {
                    return;
                }
            }

            // The bottom line is attached to MainInfo, and the additional-info width and
            // pagination are settled before base.UpdateLayout lays out the rest.
            UpdateTextTile();
            UpdateAdditionalInfoWidth();
            UpdatePaginationLayout();
            base.UpdateLayout();
        }

        public string SubImageResourceURL
        {
            get { return (string)GetValue(SubImageResourceURLProperty); }
            set { SetValue(SubImageResourceURLProperty, value); }
        }

        public string MainText
        {
            get { return (string)GetValue(MainTextProperty); }
            set { SetValue(MainTextProperty, value); }
        }

        public string SubText1
        {
            get { return (string)GetValue(SubText1Property); }
            set { SetValue(SubText1Property, value); }
        }

        public string SubText2
        {
            get { return (string)GetValue(SubText2Property); }
            set { SetValue(SubText2Property, value); }
        }

        public string SubText1_1
        {
            get { return (string)GetValue(SubText1_1Property); }
            set { SetValue(SubText1_1Property, value); }
        }

        public string SubText1_2
        {
            get { return (string)GetValue(SubText1_2Property); }
            set { SetValue(SubText1_2Property, value); }
        }

        public string SubText2_1
        {
            get { return (string)GetValue(SubText2_1Property); }
            set { SetValue(SubText2_1Property, value); }
        }

        public bool StatePaginatioEnabled
        {
            get { return (bool)GetValue(StatePaginatioEnabledProperty); }
            set { SetValue(StatePaginatioEnabledProperty, value); }
        }

        /// <summary>
        /// Write-only wrapper: the value reaches privatePaginationTotalStep through SetValue and
        /// the change callback.
        /// </summary>
        public int PaginationTotalStep
        {
            set { SetValue(PaginationTotalStepProperty, value); }
        }

        public int PaginationCurrentStep
        {
            set { SetValue(PaginationCurrentStepProperty, value); }
        }

        public UnitSize ImageTileBasicUnitSize
        {
            set { SetValue(ImageTileBasicUnitSizeProperty, value); }
        }

        public HorizontalAlignment TextTileMainTextHorizontalAlignment
        {
            set { SetValue(TextTileMainTextHorizontalAlignmentProperty, value); }
        }

        public string AdditionalInfo2MainImageResourceURL
        {
            set { SetValue(AdditionalInfo2MainImageResourceURLProperty, value); }
        }

        public string AdditionalInfo2MainImageThemeOverlayColorPreset
        {
            set { SetValue(AdditionalInfo2MainImageThemeOverlayColorPresetProperty, value); }
        }

        public ComponentBase AdditionalInfo2Content
        {
            set { SetValue(AdditionalInfo2ContentProperty, value); }
        }

        public bool LineViewVisibility
        {
            get { return (bool)GetValue(LineViewVisibilityProperty); }
            set { SetValue(LineViewVisibilityProperty, value); }
        }

        public Dictionary<string, object> ImageTileBasicPropertyMap
        {
            set { SetValue(ImageTileBasicPropertyMapProperty, value); }
        }

        /// <summary>
        /// Some presets leave MainInfo null. Reads then return null and writes do nothing.
        /// </summary>
        private string privateSubImageResourceURL
        {
            get { return imageTilePreset.MainInfo?.MainImageResourceURL; }
            set
            {
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.MainImageResourceURL = value;
                }
            }
        }

        private string privateMainText
        {
            get { return imageTilePreset.MainInfo?.MainTextBase; }
            set
            {
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.MainTextBase = value;
                }
            }
        }

        /// <summary>
        /// The type check before the cast means a MainInfo of any other type ignores this value and
        /// reads give null.
        /// </summary>
        private string privateSubText1
        {
            get
            {
                if (imageTilePreset.MainInfo is TextTileDoubleLine)
                {
                    return (imageTilePreset.MainInfo as TextTileDoubleLine).SubText1;
                }
                return null;
            }
            set
            {
                if (imageTilePreset.MainInfo is TextTileDoubleLine)
                {
                    (imageTilePreset.MainInfo as TextTileDoubleLine).SubText1 = value;
                }
            }
        }

        private string privateSubText2
        {
            get
            {
                if (imageTilePreset.MainInfo is TextTileDoubleLine)
                {
                    return (imageTilePreset.MainInfo as TextTileDoubleLine).SubText2;
                }
                return null;
            }
            set
            {
                if (imageTilePreset.MainInfo is TextTileDoubleLine)
                {
                    (imageTilePreset.MainInfo as TextTileDoubleLine).SubText2 = value;
                }
            }
        }

        /// <summary>
        /// Same guard as the double-line texts, but against TextTileTripleLine. A double-line
        /// MainInfo therefore ignores SubText1_1, SubText1_2 and SubText2_1.
        /// </summary>
        private string privateSubText1_1
        {
            get
            {
                if (imageTilePreset.MainInfo is TextTileTripleLine)
                {
                    return (imageTilePreset.MainInfo as TextTileTripleLine).SubText1_1;
                }
                return null;
            }
            set
            {
                if (imageTilePreset.MainInfo is TextTileTripleLine)
                {
                    (imageTilePreset.MainInfo as TextTileTripleLine).SubText1_1 = value;
                }
            }
        }

        private string privateSubText1_2
        {
            get
            {
                if (imageTilePreset.MainInfo is TextTileTripleLine)
                {
                    return (imageTilePreset.MainInfo as TextTileTripleLine).SubText1_2;
                }
                return null;
            }
            set
            {
                if (imageTilePreset.MainInfo is TextTileTripleLine)
                {
                    (imageTilePreset.MainInfo as TextTileTripleLine).SubText1_2 = value;
                }
            }
        }

        private string privateSubText2_1
        {
            get
            {
                if (imageTilePreset.MainInfo is TextTileTripleLine)
                {
                    return (imageTilePreset.MainInfo as TextTileTripleLine).SubText2_1;
                }
                return null;
            }
            set
            {
                if (imageTilePreset.MainInfo is TextTileTripleLine)
                {
                    (imageTilePreset.MainInfo as TextTileTripleLine).SubText2_1 = value;
                }
            }
        }

        /// <summary>
        /// Returns the flag itself, not anything read from AdditionalInfo3.
        /// </summary>
        private bool privateStatePaginatioEnabled
        {
            get
            {
                return isPaginationEnabled;
            }
            set
            {
                // Acts only for the C_ImageTileBottom_06 preset and only when the value differs,
                // so repeated sets do not rebuild, resize or re-show the pagination.
                if (presetName == "C_ImageTileBottom_06"
                    && isPaginationEnabled != value)
                {
                    isPaginationEnabled = value;
                    // Creates AdditionalInfo3 on first use, sizes it, then shows or hides it to
                    // match the new flag.
                    UpdatePaginationEnabled();
                }
            }
        }

        /// <summary>
        /// Writes are dropped while AdditionalInfo3 is null or not a Pagination.
        /// </summary>
        private int privatePaginationTotalStep
        {
            set
            {
                if (imageTilePreset.AdditionalInfo3 is Pagination)
                {
                    (imageTilePreset.AdditionalInfo3 as Pagination).TotalStep = value;
                }
            }
        }

        private int privatePaginationCurrentStep
        {
            set
            {
                if (imageTilePreset.AdditionalInfo3 is Pagination)
                {
                    (imageTilePreset.AdditionalInfo3 as Pagination).CurrentStep = value;
                }
            }
        }

        /// <summary>
        /// Applies only when AdditionalInfo2 is an ImageTileBasic.
        /// </summary>
        private UnitSize privateImageTileBasicUnitSize
        {
            set
            {
                if (imageTilePreset.AdditionalInfo2 is ImageTileBasic)
                {
                    (imageTilePreset.AdditionalInfo2 as ImageTileBasic).UnitSize = value;
                }
            }
        }

        /// <summary>
        /// Needs only a non-null MainInfo, whatever its concrete type.
        /// </summary>
        private HorizontalAlignment privateTextTileMainTextHorizontalAlignment
        {
            set
            {
                if (imageTilePreset.MainInfo != null)
                {
                    imageTilePreset.MainInfo.MainTextHorizontalAlignment = value;
                }
            }
        }

        /// <summary>
        /// Uses the same ImageTileBasic check as the unit size.
        /// </summary>
        private string privateAdditionalInfo2MainImageResourceURL
        {
            set
            {
                if (imageTilePreset.AdditionalInfo2 is ImageTileBasic)
                {
                    (imageTilePreset.AdditionalInfo2 as ImageTileBasic).MainImageResourceURL = value;
                }
            }
        }

        private string privateAdditionalInfo2MainImageThemeOverlayColorPreset
        {
            set
            {
                if (imageTilePreset.AdditionalInfo2 is ImageTileBasic)
                {
                    (imageTilePreset.AdditionalInfo2 as ImageTileBasic).MainImageThemeOverlayColorPreset = value;
                }
            }
        }

        /// <summary>
        /// With an ImageTileBasic in AdditionalInfo2, the content is handed to that tile's own
        /// AdditionalInfo2Content. Otherwise the content becomes a direct child of the
        /// AdditionalInfo2 element.
        /// </summary>
        private ComponentBase privateAdditionalInfo2Content
        {
            set
            {
                if (value != null)
                {
                    if (GetElement("AdditionalInfo2") is ImageTileBasic)
                    {
                        (GetElement("AdditionalInfo2") as ImageTileBasic).AdditionalInfo2Content = value;
                    }
                    else
                    {
                        // If the content propagates state, propagation is also switched on for the
                        // container, so state changes on the container are passed down to the
                        // content. A content that does not propagate leaves the container setting
                        // as it was.
                        if (value.EnablePropagateState == true)
                        {
                            GetElement("AdditionalInfo2").EnablePropagateState = true;
                        }
                        // Each non-null set adds one more child. Earlier content is not removed
                        // here.
                        GetElement("AdditionalInfo2").Add(value);
                    }
                }
            }
        }

        /// <summary>
        /// Visibility follows the line view itself. Without a line view, reads give false and
        /// writes do nothing.
        /// </summary>
        private bool privateLineViewVisibility
        {
            get
            {
                if (lineView == null)
                {
                    return false;
                }
                return lineView.Visibility;
            }
            set
            {
                // Show and Hide act on the line view directly; no layout pass is requested here.
                if (value == true)
                {
                    lineView?.Show();
                }
                else
                {
                    lineView?.Hide();
                }
            }
        }

        /// <summary>
        /// Uses GetElement rather than imageTilePreset to find AdditionalInfo2. Any element other
        /// than an ImageTileBasic ignores the map.
        /// </summary>
        private Dictionary<string, object> privateImageTileBasicPropertyMap
        {
            set
            {
                if (GetElement("AdditionalInfo2") is ImageTileBasic)
                {
                    (GetElement("AdditionalInfo2") as ImageTileBasic).SetProperty(value);
                }
            }
        }

        /// <summary>
        /// The flag is set first because UpdateMainInfoAreaStyle reads it. The text colours then
        /// switch to the given presets, which default to CP_Info1100A for main text and CP_Info180A
        /// for sub text. Calling this again reapplies the style and colours.
        /// </summary>
        public void EnableTransparentBackgroundForMainInfo(string mainTextColorPreset = "CP_Info1100A", string subTextColorPreset = "CP_Info180A")
        {
            mainInfoTransparentBGEnabled = true;

            UpdateMainInfoAreaStyle();

            if (imageTilePreset.MainInfo != null)
            {
                imageTilePreset.MainInfo.ChangeTextColorPreset(mainTextColorPreset, subTextColorPreset);
            }

            FluxLogger.InfoP("EnableTransparentBackgroundForMainInfo");
        }

        /// <summary>
        /// A second call returns at once. Only an explicit dispose releases the line view: its
        /// theme colour mapping is removed, then DestroyUtility destroys it through the ref
        /// parameter. The base class then disposes the rest.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                ThemeHelper.Instance.UnMapColorChip(lineView, "BackgroundColor");
                DestroyUtility.DestroyView(ref lineView);
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Does nothing at all, not even the corner update, when HasTransparentBG reports true.
        /// </summary>
        internal override void UpdateMainInfoAreaStyle()
        {
            if (HasTransparentBG())
            {
                return;
            }

            FluxLogger.InfoP(" Start ");

            // In either case the tile's own plane turns transparent. MainInfo gets the transparent
            // preset when the transparent flag is set; otherwise it gets the plane colour the tile
            // had until now.
            if ((imageTilePreset.MainInfo != null)
                && (visibleMainInfoOnFocusedStateOnly == true || mainInfoTransparentBGEnabled == true))
            {
                if (mainInfoTransparentBGEnabled == true)
                {
                    imageTilePreset.MainInfo.ThemeColor[PlaneThemeColor].ColorPreset = "CP_Internal_ImageTileTransparentBG";
                }
                else
                {
                    // This copy must run before the next statement overwrites the tile's plane
                    // preset, or MainInfo would copy the transparent one instead.
                    imageTilePreset.MainInfo.ThemeColor[PlaneThemeColor].ColorPreset = ThemeColor[PlaneThemeColor].ColorPreset;
                }
                this.ThemeColor[PlaneThemeColor].ColorPreset = "CP_Internal_ImageTileTransparentBG";
            }

            // Change MainImage Corner for ImageTileBottom 
            UpdateMainImageCorner(State.CurrentState);

            FluxLogger.InfoP(" End ");
        }

        /// <summary>
        /// Acts only when round corners are enabled (normally or forced), MainInfo is shown only on
        /// focus, and the main image is an ImageBox. When focused, the first two corners take the
        /// radius and the last two become square so the image meets the MainInfo that appears on
        /// focus; otherwise all four are rounded. For example, a radius of 12 gives (12, 12, 0, 0)
        /// when focused and (12, 12, 12, 12) otherwise.
        /// </summary>
        internal override void UpdateMainImageCorner(string currentState)
        {
            if ((isRoundCornerEnabled || isRoundCornerForceEnabled)
                && visibleMainInfoOnFocusedStateOnly == true && imageTilePreset.MainImage is ImageBox)
            {
                int roundCorner = Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType);
                // The state is a string tested by substring, so any state containing the focused
                // marker, combined or not, takes this branch.
                if (currentState.Contains(StateUtility.Focused))
                {
                    imageTilePreset.MainImage.UnitCornerRadius = new Vector4(roundCorner, roundCorner, 0, 0);
                }
                else
                {
                    imageTilePreset.MainImage.UnitCornerRadius = new Vector4(roundCorner, roundCorner, roundCorner, roundCorner);
                }
            }
        }

        /// <summary>
        /// Fixed resize policies keep the computed size from being replaced by a parent-driven
        /// size.
        /// </summary>
        internal override void UpdateCommonStrokeViewSize()
        {
            if (commonStrokeView == null)
            {
                return;
            }

            commonStrokeView.WidthResizePolicy = ResizePolicyType.Fixed;
            commonStrokeView.HeightResizePolicy = ResizePolicyType.Fixed;
            
            commonStrokeView.SizeWidth = GetCommonStrokeWidth();
            commonStrokeView.SizeHeight = GetCommonStrokeHeight();
        }

        /// <summary>
        /// While hovered with MainInfo shown only on focus, the stroke wraps just the main image.
        /// In every other case, or when there is no main image, it wraps the whole tile in pixels.
        /// </summary>
        internal override float GetCommonStrokeWidth()
        {
            float strokeWidth = SizeWidth;
            if (State.CurrentState.Contains(StateUtility.Hovered) && visibleMainInfoOnFocusedStateOnly == true)
            {
                var mainImage = imageTilePreset.MainImage;
                if (mainImage != null)
                {
                    strokeWidth = mainImage.SizeWidth;
                }
            }
            else
            {
                strokeWidth = SizeWidth;
            }

            return strokeWidth;
        }

        /// <summary>
        /// Height counterpart of GetCommonStrokeWidth, using the same hovered condition and the
        /// same fallback to the tile height.
        /// </summary>
        internal override float GetCommonStrokeHeight()
        {
            float strokeHeight = SizeHeight;
            if (State.CurrentState.Contains(StateUtility.Hovered) && visibleMainInfoOnFocusedStateOnly == true)
            {
                var mainImage = imageTilePreset.MainImage;
                if (mainImage != null)
                {
                    strokeHeight = mainImage.SizeHeight;
                }
            }
            else
            {
                strokeHeight = SizeHeight;
            }

            return strokeHeight;
        }

        /// <summary>
        /// Copies the tile's unit size. Then, while focused with a transparent main-info
        /// background, it removes MainInfo's unit height so the plate covers the remaining area.
        /// </summary>
        internal override void UpdateRectUIPlateSize()
        {
            if (commonUIplate == null)
            {
                return;
            }

            commonUIplate.UnitSizeWidth = UnitSizeWidth;
            commonUIplate.UnitSizeHeight = UnitSizeHeight;

            if ((mainInfoTransparentBGEnabled == true) && (Focused == true) && imageTilePreset.MainInfo != null)
            {
                // Example: a plate 10 units high with a MainInfo 3 units high becomes 7. If
                // MainInfo is 10 units or more, the result is zero or less and the plate keeps 10.
                var height = commonUIplate.UnitSize.Height - imageTilePreset.MainInfo.UnitSize.Height;
                commonUIplate.UnitSize.Height = height > 0 ? height : commonUIplate.UnitSize.Height;
            }
            commonUIplate.UpdateLayout();
        }

        /// <summary>
        /// Pixel-based counterpart of the plate logic, keyed to the unfocused state: when MainInfo
        /// is shown only on focus and the tile is not focused, the inner line leaves out MainInfo's
        /// height.
        /// </summary>
        internal override void UpdateInnerLineSize()
        {
            if (innerLine == null)
            {
                return;
            }

            innerLine.SizeWidth = SizeWidth;
            innerLine.SizeHeight = SizeHeight;

            if (visibleMainInfoOnFocusedStateOnly == true && Focused == false && imageTilePreset.MainInfo != null)
            {
                // The difference is truncated to int, so 300 minus 90.5 gives 209. A result of
                // zero or less keeps the full tile height.
                var height = (int)(SizeHeight - imageTilePreset.MainInfo.SizeHeight);
                innerLine.SizeHeight = height > 0 ? height : SizeHeight;
            }
        }

        /// <summary>
        /// An ImageTileBasic in AdditionalInfo2 first sets stroke visibility from its background
        /// plate type. The base rule always runs afterwards.
        /// </summary>
        internal override void UpdateStrokeViewVisibility()
        {
            if (imageTilePreset.AdditionalInfo2 is ImageTileBasic)
            {
                UpdateStrokeViewVisibility((imageTilePreset.AdditionalInfo2 as ImageTileBasic).BackgroundPlateType);
            }
            base.UpdateStrokeViewVisibility();
        }

        /// <summary>
        /// Uses the opposite split to UpdateMainImageCorner. With MainInfo shown only on focus, all
        /// four corners take the radius; otherwise only the first two do, so radius 8 gives (8, 8,
        /// 0, 0). The force flag is copied to the image first.
        /// </summary>
        internal override void UpdateMainImageRadius(int radius)
        {
            if (imageTilePreset.MainImage == null)
            {
                return;
            }

            imageTilePreset.MainImage.isRoundCornerForceEnabled = isRoundCornerForceEnabled;
            imageTilePreset.MainImage.UnitCornerRadius = visibleMainInfoOnFocusedStateOnly ? new Vector4(radius, radius, radius, radius) : new Vector4(radius, radius, 0, 0);
        }

        /// <summary>
        /// Resets the pagination flag and builds the bottom line. ID is logged at start and end.
        /// </summary>
        private void Initialize()
        {
            FluxLogger.InfoP(" Start [%d1] ", ID);
            isPaginationEnabled = false;
            CreateLineView();
            FluxLogger.InfoP(" End [%d1] ", ID);
        }

        /// <summary>
        /// Builds the line only for CImageTileBottomBase presets with EnableBottomLine. The line is
        /// 1 pixel high and stretched to its parent's width, and its background colour is mapped to
        /// the CC_Basic220 theme colour chip. Dispose later removes that mapping.
        /// </summary>
        private void CreateLineView()
        {
            var preset = imageTilePreset as CImageTileBottomBase;
            if (preset != null)
            {
                FluxLogger.InfoP(" Start ");
                if (preset.EnableBottomLine == true)
                {
                    lineView = new FluxView()
                    {
                        SizeHeight = 1,
                        WidthResizePolicy = ResizePolicyType.FillToParent,
                    };
                    ThemeHelper.Instance.MapColorChip(lineView, "BackgroundColor", "CC_Basic220");
                }
                FluxLogger.InfoP(" End ");
            }
        }

        /// <summary>
        /// Order matters: AdditionalInfo3 must exist before its width is set, and visibility is
        /// changed last, using the already-updated flag.
        /// </summary>
        private void UpdatePaginationEnabled()
        {
            CreatePagination();
            UpdatePaginationWidth();
            ChangePaginationVisibility();
        }

        /// <summary>
        /// On each layout pass, adds the line view to MainInfo when the preset enables a bottom
        /// line. Without MainInfo nothing is attached.
        /// </summary>
        private void UpdateTextTile()
        {
            if (imageTilePreset.MainInfo == null)
            {
                return;
            }

            var preset = imageTilePreset as CImageTileBottomBase;
            if (preset != null)
            {
                if (preset.EnableBottomLine == true)
                {
                    imageTilePreset.MainInfo.Add(lineView);
                }
            }
        }

        /// <summary>
        /// Runs only when AdditionalInfo3 is a Pagination, so presets without pagination skip it.
        /// </summary>
        private void UpdatePaginationLayout()
        {
            var pagination = imageTilePreset.AdditionalInfo3 as Pagination;
            if (pagination != null)
            {
                pagination.UpdateLayout();
            }
        }

        /// <summary>
        /// Creates AdditionalInfo3 only when it is missing, so repeated enables reuse the same
        /// element.
        /// </summary>
        private void CreatePagination()
        {
            if (imageTilePreset.AdditionalInfo3 == null)
            {
                imageTilePreset.CreateAdditionalInfoElement("AdditionalInfo3");
            }
        }

        /// <summary>
        /// The width comes from GetAdditionAreaPixelWidth. This relies on CreatePagination having
        /// run first, as UpdatePaginationEnabled does.
        /// </summary>
        private void UpdatePaginationWidth()
        {
            imageTilePreset.AdditionalInfo3.SizeWidth = GetAdditionAreaPixelWidth();
        }

        /// <summary>
        /// Showing lays out AdditionalArea before the pagination, so the pagination lays out inside
        /// the updated area. Hiding triggers no layout. Nothing happens if AdditionalInfo3 is not a
        /// Pagination.
        /// </summary>
        private void ChangePaginationVisibility()
        {
            var pagination = imageTilePreset.AdditionalInfo3 as Pagination;
            if (pagination != null)
            {
                if (isPaginationEnabled == true)
                {
                    pagination.Show();
                    imageTilePreset.AdditionalArea?.UpdateLayout();
                    pagination.UpdateLayout();
                }
                else
                {
                    pagination.Hide();
                }
            }
        }
    }
}
