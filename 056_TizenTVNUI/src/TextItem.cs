/*
 * Builds a menu or list row for a TV UI: a root container with a background image, main and sub
 * labels, an icon label, a main icon, a check icon, up to four information icons, a list line and
 * one optional component (progress bar, switch, slider or check box). Each public property stores
 * its value in a private field and then calls Apply or Update helpers, which read those fields and
 * push them onto the child views. State setters for focus, selection, enabling and editing return
 * early when the value is unchanged. Construction builds the mandatory containers through
 * Initialize. An explicit Dispose releases animations, labels, components and containers in that
 * order.
 */
using System;
using Tizen.NUI.BaseComponents;
using System.ComponentModel;
using System.Collections.Generic;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Class of text item that can be used for various purposes.
    /// It can be used for home menu item, setting menu item and drop down menu item.
    /// </summary>
    /// <since>2</since>
    public partial class TextItem : Control
    {
        /// <summary>
        /// Fallback source for the MainIconURL and MainIconSize getters when no value was set
        /// through those properties; each constructor replaces the null from this initializer with
        /// an empty Attributes.
        /// </summary>
        private Attributes textItemAttrs = null;
        /// <summary>
        /// Container that fills this control and is created first in Initialize; the disposal
        /// helpers remove labels, icons and components from it, so DisposeView releases it last.
        /// </summary>
        private Tizen.NUI.BaseComponents.View rootView = null;
        /// <summary>
        /// Background image added straight to this control rather than to rootView;
        /// SetHoverStateResource resizes it to the control's current size.
        /// </summary>
        private Tizen.NUI.BaseComponents.ImageView backgroundView = null;
        //Main Texts
        private Tizen.NUI.BaseComponents.TextLabel mainText = null;
        private Tizen.NUI.BaseComponents.TextLabel subText1 = null;
        private Tizen.NUI.BaseComponents.TextLabel subText2 = null;
        private Tizen.NUI.BaseComponents.TextLabel iconText = null;
        //Main Icon
        private Tizen.NUI.BaseComponents.ImageView mainIcon = null;

        private Tizen.NUI.BaseComponents.ImageView checkIcon = null;
        //Information icons
        private Tizen.NUI.BaseComponents.View informationRootView = null;
        /// <summary>
        /// Each element is removed from informationRootView when the icons are cleared through
        /// InformaitionURLArray.
        /// </summary>
        private Tizen.NUI.BaseComponents.ImageView[] informationIconArray = null; //When there are many information icons, display only 4 icons.
        //Right arrow or Bottom line.
        private Tizen.NUI.BaseComponents.ImageView listLineView = null;
        //Components
        private ProgressBar progressBar = null;
        private Switch switchObj = null;
        private Slider slider = null;
        private CheckBox checkBox = null;

        //States
        private const int informationIconMaxCount = 4; //When there are many information icons, display only 4 icons.
        private const int currentStateCount = 3;
        //state of selection
        private bool isFocused = false;
        private bool isSelected = false;
        private bool isEnabled = true;
        /// <summary>
        /// Decides in StateEditabled whether the check box gets created or only refreshed.
        /// </summary>
        private bool isEditabled = false;
        /// <summary>
        /// Pushed to the check box through UpdateCheckBoxState, both from SelectedState and from
        /// StateEditabled.
        /// </summary>
        private SelectedStates selectedState = SelectedStates.UnSelected;

        //Animations
        private AnimationPlayer focusInAni = null;
        private AnimationPlayer focusOutAni = null;
        private AnimationPlayer dimInAni = null;
        private AnimationPlayer dimOutAni = null;
        private AnimationPlayer selectedInAni = null;
        private AnimationPlayer selectedOutAni = null;

        //Elements
        private const int informationIconArrayMaxCount = 4;
        /// <summary>
        /// Derived only from whether MainIconURL was last set to a non-null string, so an empty
        /// string still counts as enabled.
        /// </summary>
        private bool isMainIconEnabled = false;
        private string mainIconURL = null;
        /// <summary>
        /// Kept in whole pixels; the MainIconSize getter turns it back into a Size with zero depth.
        /// </summary>
        private Tizen.NUI.Size2D mainIconSize = null;
        private string mainTextContent = null;
        private string subText1Content = null;
        private string subText2Content = null;
        private string iconTextContent = null;
        /// <summary>
        /// Holds at most informationIconArrayMaxCount entries, copied from the array the caller
        /// passed in.
        /// </summary>
        private string[] informationIconURLArray = null;
        private float mainTextWidth = 0;
        private float mainTextPosX = 0;
        private float subText1Width = 0;
        private float subText1PosX = 0;
        private ComponentTypes componentTypes =  ComponentTypes.None;
        /// <summary>
        /// Null means no width has been set; ComponentType and ComponentWidth both re-run
        /// ApplyComponents with it.
        /// </summary>
        private float? componentWidth = null;
        /// <summary>
        /// The nullable progress and slider values stay null until their property is set, so an
        /// unset value is distinct from zero.
        /// </summary>
        private uint? progressBarMaxValue = null;
        private uint? progressBarMinValue = null;
        private uint? progressBarCurrentValue = null;
        private bool isListLineEnabled = false;
        private bool switchState = false;
        private int? sliderMinValue = null;
        private int? sliderMaxValue = null;
        private int? sliderCurrentValue = null;
        /// <summary>
        /// Starts as LTR only until Initialize replaces it with the system's current direction
        /// during construction.
        /// </summary>
        private UIDirection uiDirection = UIDirection.LTR;
        private bool isTriggeredByFosucIn = false;
        private MainIconTypes mainIconType = MainIconTypes.Large;
        /// <summary>
        /// Null until MainTextOccupyRatio accepts a value strictly between 0 and 1.
        /// </summary>
        private float? mainTextOccupyRatio = null;
        private SelectedTypes selectedType = SelectedTypes.Default;
        private NormalTypes normalType = NormalTypes.Default;
        private bool isSubTextSlidingEnabled = false;
        private bool isMainTextEnalbeMarkup = false;

        /// <summary>
        /// Creates CreateInstance.
        /// </summary>
        /// <returns>TextItem</returns>
        /// <since_tizen> 6 </since_tizen>
        static private TextItem CreateInstance()
        {
            // Private factory that logs and returns a plainly constructed instance.
            TNLog.I("static CreateInstance");
            // This binds to the parameterless constructor, not the one taking Attributes with a
            // default argument, because C# overload resolution prefers the candidate that needs no
            // optional parameters filled in.
            return new TextItem();
        }

        static TextItem()
        {
            // Runs once for the type, before the first instance or static member is used, and only
            // logs.
            TNLog.I("static TextItem");
        }

        /// <summary>
        /// Create an instance of TextItem class.
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        public TextItem()
        {
            // The field initializer has just set textItemAttrs to null, so this branch runs on
            // every construction and each instance starts from an empty Attributes.
            if (textItemAttrs==null)
            {
                textItemAttrs = new TextItem.Attributes();
            }

            // Initialize runs last in every constructor, after textItemAttrs exists, and builds
            // the root, background and information containers.
            Initialize();
        }

        /// <summary>
        /// Create TextItem With Style.
        /// </summary>
        /// <param name="style"> The style of TextItem </param>
        /// <since_tizen> 6 </since_tizen>
        public TextItem(string style) : base(style, "TextItem")
        {
            // By this point the base constructor has already run with the given style name and the
            // "TextItem" type name.
            TNLog.I("Constructor with style = " + style);
            if (textItemAttrs==null)
            {
                textItemAttrs = new TextItem.Attributes();
            }

            Initialize();
        }

        /// <summary>
        /// Creates an instance of TextItem with TextItem.Attributes.
        /// </summary>
        /// <param name="attrs">The attributes of TextItem.</param> 
        /// <since_tizen> 6 </since_tizen>
        public TextItem(TextItem.Attributes attrs = null) : base(attrs,  "TextItem")
        {
            // The attrs argument, null when omitted, goes only to the base constructor;
            // textItemAttrs below still starts as a fresh Attributes.
            TNLog.I("Constructor with attributes");
            if (textItemAttrs==null)
            {
                textItemAttrs = new TextItem.Attributes();
            }

            Initialize();
        }

        /// <summary>
        /// Property of Main Icon URL.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public string MainIconURL
        {
            // Resolves in order: the URL set through this property, then the attributes'
            // ResourceURL, then string.Empty, so the getter never returns null. For example, with
            // no URL set and attributes holding "a.png", it returns "a.png".
            get
            {
                if (mainIconURL!=null)
                {
                    return mainIconURL;
                }

                if (textItemAttrs!=null)
                {
                    if (textItemAttrs.MainIconAttrs!=null)
                    {
                        if (textItemAttrs.MainIconAttrs.ResourceURL!=null)
                        {
                            return textItemAttrs.MainIconAttrs.ResourceURL;
                        }
                    }
                }

                return string.Empty;
            }
            set
            {
                TNLog.I("value = " + value);
                // Only null turns the icon off; setting string.Empty keeps isMainIconEnabled true.
                if(value != null)
                {
                    isMainIconEnabled = true;
                }
                else
                {
                    isMainIconEnabled = false;
                }
                // The field must hold the new URL before the parameterless ApplyMainIcon and
                // UpdateComponentsByMainIconEnabled calls run, since they take no argument
                // carrying it.
                this.mainIconURL = value;
                ApplyMainIcon();
                this.UpdateComponentsByMainIconEnabled();
            }
        }

        /// <summary>
        /// Property of Main Icon size.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public Tizen.NUI.Size MainIconSize
        {
            get
            {
                // A size set through this property wins over the attributes' size; with neither
                // present a zero Size is returned rather than null.
                if(mainIconSize!=null)
                {
                    return new Tizen.NUI.Size((float)mainIconSize.Width, (float)mainIconSize.Height, 0.0f);
                }

                if (textItemAttrs != null)
                {
                    if (textItemAttrs.MainIconAttrs != null)
                    {
                        if (textItemAttrs.MainIconAttrs.Size != null)
                        {
                            return textItemAttrs.MainIconAttrs.Size;
                        }
                    }
                }

                return new Tizen.NUI.Size(0.0f, 0.0f, 0.0f);
            }
            set
            {
                // Reading Width on a null value throws a NullReferenceException before anything is
                // stored.
                float width =value.Width;
                float height = value.Height;

                TNLog.I("width = " + width + ", height = " + height);

                // The float size is truncated to integers and its depth dropped; for example 48.9
                // by 30.2 is stored as 48 by 30.
                this.mainIconSize = new Tizen.NUI.Size2D((int)width, (int)height);
                ApplyMainIcon();
                UpdateComponentsByMainIconEnabled();
            }
        }

        /// <summary>
        /// Property of Main Text Content.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public string MainText
        {
            get
            {
                return mainTextContent;
            }
            set
            {
                TNLog.I("value = " + value);
                // The text is kept in the field even when the label does not exist yet, so the
                // getter returns it regardless.
                this.mainTextContent = value;
                if (this.mainText!=null)
                {
                    this.mainText.Text = mainTextContent;
                }
                // The scroll update runs after the label holds the new text.
                UpdateMainTextScroll();
            }
        }

        /// <summary>
        /// Property of Sub Text1 Content.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public string SubText1
        {
            get
            {
                return subText1Content;
            }
            set
            {
                TNLog.I("value = " + value);
                this.subText1Content = value;
                // Unlike MainText and SubText2, which write to their labels here, SubText1 reaches
                // its label only through ApplySubText1.
                ApplySubText1();
            }
        }

        /// <summary>
        /// Property of Sub Text2 Content.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public string SubText2
        {
            get
            {
                return subText2Content;
            }
            set
            {
                TNLog.I("value = " + value);
                this.subText2Content = value;
                if (this.subText2!=null)
                {
                    this.subText2.Text = subText2Content;
                }
                UpdateSubText2Scroll();
            }
        }

        /// <summary>
        /// Property of Icon Text Content.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public string IconText
        {
            get
            {
                return iconTextContent;
            }
            set
            {
                TNLog.I("value = " + value);
                // No scroll update follows for the icon label, only a direct text assignment when
                // the label exists.
                this.iconTextContent = value;
                if (this.iconText!=null)
                {
                    this.iconText.Text = iconTextContent;
                }
            }
        }

        /// <summary>
        /// Property of Enable state of the Right arrow or Bottom line.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public bool StateListLineEnabled
        {
            get
            {
                return isListLineEnabled;
            }
            set
            {
                TNLog.I("value = " + value);
                // Stored first, so ApplyListLineView sees the new flag.
                this.isListLineEnabled = value;
                ApplyListLineView();
            }
        }

        /// <summary>
        /// Property of Types of Components.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public ComponentTypes ComponentType
        {
            get
            {
                return componentTypes;
            }
            set
            {
                TNLog.I("value = " + value);
                // ComponentType and ComponentWidth both re-run ApplyComponents, so changing either
                // re-applies the component with the current value of the other.
                this.componentTypes = value;
                ApplyComponents();
            }
        }

        /// <summary>
        /// Property of Component Width.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public float? ComponentWidth
        {
            get
            {
                return componentWidth;
            }
            set
            {
                TNLog.I("value = " + value);
                this.componentWidth = value;
                ApplyComponents();
            }
        }

        /// <summary>
        /// Property of State of Switch.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public bool SwitchState
        {
            get
            {
                return switchState;
            }
            set
            {
                TNLog.I("value = " + value);
                // The field is updated before UpdateSwitchState so that call reads the new state.
                this.switchState = value;
                UpdateSwitchState();
            }
        }

        /// <summary>
        /// Property of Slider MinValue.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public int? SliderMinValue
        {
            get
            {
                return sliderMinValue;
            }
            set
            {
                // Stored without comparison against SliderMaxValue or SliderCurrentValue;
                // UpdateSliderMinValue receives it as is, null included.
                this.sliderMinValue = value;
                UpdateSliderMinValue();
            }
        }

        /// <summary>
        /// Property of Slider MaxValue.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public int? SliderMaxValue
        {
            get
            {
                return sliderMaxValue;
            }
            set
            {
                // As with the minimum, no range check against the other slider values happens
                // here.
                this.sliderMaxValue = value;
                UpdateSliderMaxValue();
            }
        }

        /// <summary>
        /// Property of Slider CurrentValue.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public int? SliderCurrentValue
        {
            get
            {
                return sliderCurrentValue;
            }
            set
            {
                TNLog.I("value = " + value);
                // Null is accepted and stored like any other value before UpdateSliderCurrentValue
                // runs.
                this.sliderCurrentValue = value;
                UpdateSliderCurrentValue();
            }
        }

        /// <summary>
        /// Property of ProgressBar MaxValue.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public uint? ProgressMaxValue
        {
            get
            {
                return progressBarMaxValue;
            }
            set
            {
                TNLog.I("value = " + value);
                // The three progress values are stored independently, with no check that minimum
                // stays below maximum or that the current value lies between them.
                this.progressBarMaxValue = value;
                UpdateProgressBarMaxValue();
            }
        }

        /// <summary>
        /// Property of ProgressBar MinValue.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public uint? ProgressMinValue
        {
            get
            {
                return progressBarMinValue;
            }
            set
            {
                TNLog.I("value = " + value);
                this.progressBarMinValue = value;
                UpdateProgressBarMinValue();
            }
        }

        /// <summary>
        /// Property of ProgressBar CurrentValue.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public uint? ProgressCurrentValue
        {
            get
            {
                return progressBarCurrentValue;
            }
            set
            {
                TNLog.I("value = " + value);
                this.progressBarCurrentValue = value;
                UpdateProgressBarCurrentValue();
            }
        }

        /// <summary>
        /// Property of State of Focused.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public bool StateFocused
        {
            get
            {
                return isFocused;
            }
            set
            {
                TNLog.I("value = " + value);
                // Setting the same focus state again returns before UpdateFocusedState, so it does
                // not run twice for one state.
                if(this.isFocused == value)
                {
                    return;
                }
                this.isFocused = value;
                UpdateFocusedState();
            }
        }

        /// <summary>
        /// Property of State of Selected.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public bool StateSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                TNLog.I("value = " + value);
                // Same early return as StateFocused: UpdateSelectedState runs only on a real
                // change.
                if (this.isSelected == value)
                {
                    return;
                }
                this.isSelected = value;
                UpdateSelectedState();
            }
        }

        /// <summary>
        /// Property of State of Enabled.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public bool StateEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                TNLog.I("value = " + value);
                // UpdateEnabledState runs only when the enabled flag actually flips.
                if (this.isEnabled == value)
                {
                    return;
                }
                this.isEnabled = value;
                UpdateEnabledState();
            }
        }

        /// <summary>
        /// Property of State of Disable editable state.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public bool StateEditabled
        {
            get
            {
                return isEditabled;
            }
            set
            {
                // A repeated value returns early, so the check box is neither created nor
                // refreshed again.
                if (this.isEditabled == value)
                {
                    return;
                }
                this.isEditabled = value;
                // The first time the editable state changes with no check box present,
                // ApplyCheckBox takes over; later changes only refresh its state and visibility.
                if (this.checkBox==null)
                {
                    ApplyCheckBox();
                }
                else
                {
                    UpdateCheckBoxState();
                    UpdateCheckBoxShowEnabled();
                }
            }
        }

        /// <summary>
        /// Property of State of slected type of checkBox.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public SelectedStates SelectedState
        {
            // Changes the check box only; the early return below skips UpdateCheckBoxState when
            // the state is unchanged.
            get
            {
                return selectedState;
            }
            set
            {
                if (this.selectedState == value)
                {
                    return;
                }
                this.selectedState = value;
                UpdateCheckBoxState();
            }
        }

        /// <summary>
        /// Property of the Information icons.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public string[] InformaitionURLArray
        {
            // Clone gives the caller a new array holding the same string references, so replacing
            // entries in the returned array leaves this control's list untouched; when no list was
            // ever stored the null-conditional yields null.
            get
            {
                // Copy and return the array.
                return (string[])informationIconURLArray?.Clone();
            }
            set
            {
                TNLog.I("call InformationIconURLArray");
                // A null value tears down any existing information icons, then re-runs the layout
                // update for the icon-less case.
                if(value == null)
                {
                    if (informationIconArray != null)
                    {
                        int iconArrayLength = informationIconArray.Length;
                        TNLog.I("iconArrayLength = " + iconArrayLength);
                        for (int i = 0; i<iconArrayLength; i++)
                        {
                            // Each icon is detached from informationRootView before it is
                            // disposed, and its slot cleared.
                            this.informationRootView.Remove(this.informationIconArray[i]);
                            this.informationIconArray[i].Dispose();
                            this.informationIconArray[i] = null;
                        }
                        informationIconArray = null;
                    }
                    UpdateComponentsByInformationIconEnabled();
                    return;
                }

                // Input longer than informationIconArrayMaxCount is cut to its first entries; for
                // example a six-URL array keeps indexes 0 to 3.
                int length = value.Length;
                TNLog.I("value length = " + length);
                if (length>informationIconArrayMaxCount)
                {
                    length = informationIconArrayMaxCount;
                }
                // A new array is built on every set, so an empty input gives an empty list rather
                // than null.
                this.informationIconURLArray = new String[length];
                for (int i=0; i<length; i++)
                {
                    this.informationIconURLArray[i] = value[i];
                    TNLog.I("i = " + i + ", url = " + this.informationIconURLArray[i]);
                }

                // Icons are created first, then given their images, and only then does the
                // surrounding layout adapt to them.
                InitializeInformationIcon();
                ApplyInformationIcon();
                UpdateComponentsByInformationIconEnabled();
            }
        }

        /// <summary>
        /// Property of the size type of main icon.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public MainIconTypes MainIconType
        {
            get
            {
                return mainIconType;
            }
            set
            {
                // Returns before any layout work when the type is unchanged.
                if (this.mainIconType == value)
                {
                    return;
                }
                this.mainIconType = value;
                TNLog.I("mainIconType = " + mainIconType);

                // Re-runs the layout chain: the icon, then main text size and position, then sub
                // text 1 size and position, then the check icon position, and finally both scroll
                // updates.
                ApplyMainIcon();
                ApplyMainTextSize();
                ApplyMainTextPosition();
                ApplySubText1Size();
                ApplySubText1Position();
                ApplyCheckIconPosition();
                UpdateMainTextScroll();
                UpdateSubText1Scroll();
            }
        }

        /// <summary>
        /// Property of the ratio of main text occupies the TextItem.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public float? MainTextOccupyRatio
        {
            get
            {
                return mainTextOccupyRatio;
            }
            set
            {
                TNLog.I("ratio value = " + value);
                // Values of 0 or less or of 1 or more are ignored silently, leaving the previous
                // ratio. A null value makes both lifted comparisons false, so null passes and is
                // stored. For example 0.6 is accepted while 1.0 is dropped.
                if (value <= 0.0f || value >= 1.0f)
                {
                    return;
                }
                // The main text is resized before its scroll update, and sub text 1 is resized and
                // repositioned before its own scroll update.
                this.mainTextOccupyRatio = value;
                ApplyMainTextSize();
                UpdateMainTextScroll();
                ApplySubText1Size();
                ApplySubText1Position();
                UpdateSubText1Scroll();
            }
        }

        /// <summary>
        /// Property of types of State of Selected.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public SelectedTypes SelectedType
        {
            get
            {
                return selectedType;
            }
            set
            {
                // An unchanged type returns before the background, check icon and main text size
                // are touched.
                if(selectedType == value)
                {
                    return;
                }
                // This logs the type held before the assignment below, not the new one.
                TNLog.I("selectedType = " + selectedType);
                this.selectedType = value;
                // The background is redrawn first, then the check icon and the main text size
                // follow the new type.
                ApplyBgView();
                UpdateCheckIconBySelectedTypeChange();
                UpdateMainTextSizeBySelectedTypeChange();
            }
        }

        /// <summary>
        /// Property of types of Normal State.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public NormalTypes NormalType
        {
            get
            {
                return normalType;
            }
            set
            {
                if (normalType == value)
                {
                    return;
                }
                // Logs the previous type, since the assignment comes after this line.
                TNLog.I("normalType = " + normalType);
                this.normalType = value;
                // A normal type change only redraws the background, unlike SelectedType which also
                // updates the check icon and text size.
                ApplyBgView();
            }
        }

        /// <summary>
        /// Property of the state by SubText Sliding enable.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public bool StateSubTextSlidingEnabled
        {
            get
            {
                return isSubTextSlidingEnabled;
            }
            set
            {
                // Unchanged values return early; otherwise both sub text labels get their scroll
                // state refreshed.
                if (this.isSubTextSlidingEnabled == value)
                {
                    return;
                }

                this.isSubTextSlidingEnabled = value;
                UpdateSubText1Scroll();
                UpdateSubText2Scroll();
            }
        }

        /// <summary>
        /// Set the color and background image for text according hover state.
        /// </summary>
        /// <param name="bgImagePath">The path of background image.</param>
        /// <param name="textsColor">The color list of text.</param>
        /// <param name="isHovered">Whether the hover state is hovered.</param>
        /// <since_tizen> 6 </since_tizen>
        public void SetHoverStateResource(string bgImagePath, string[] textsColor, bool isHovered)
        {
            // The background is sized to this control's current Size before the image is set; it
            // is skipped when either the view or the path is null.
            if (this.backgroundView != null && bgImagePath != null)
            {
                this.backgroundView.Size = new Tizen.NUI.Size(this.Size.Width, this.Size.Height, 0.0f);
                this.backgroundView.SetImage(bgImagePath);
            }
            // A null color list stops here, after any background change has already been applied.
            if (textsColor == null)
            {
                TNLog.W("textsColor is null!");
                return;
            }

            // The whole color list goes to ChangeAllTextColorchip without a length check here.
            ChangeAllTextColorchip(textsColor);
        }

        /// <summary>
        /// Enable Markup for mainText.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        internal bool EnableMainTextMarkup
        {
            // Write-only and internal; the flag is stored even when the main label does not exist
            // yet.
            set
            {
                if (this.isMainTextEnalbeMarkup == value)
                {
                    return;
                }

                this.isMainTextEnalbeMarkup = value;
                // The label receives the flag only if it already exists.
                if (this.mainText != null)
                {
                    TNLog.I("isMainTextEnalbeMarkup = " + isMainTextEnalbeMarkup);
                    this.mainText.EnableMarkup = value;
                }
            }
        }

        /// <summary>
        /// Dispose TextItem's Resources
        /// </summary>
        /// <param name="type">DisposeTypes.</param>
        /// <since_tizen> 6 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            // The disposed flag makes a second Dispose call a no-op.
            if (disposed)
            {
                return;
            }

            // Only an explicit dispose releases the child views and animations; other dispose
            // types pass straight to the base class.
            if (type == DisposeTypes.Explicit)
            {
                // Animations are stopped and freed before the views, then labels and components
                // are removed from rootView, and the containers, rootView among them, go last.
                DisposeAni();
                DisposeText();
                DisposeOtherComp();
                DisposeView();
                // Detaches the handler added in Initialize so the disposed item no longer reacts
                // to direction changes.
                this.UIDirectionChangedEvent -= OnUIDirectionChangedEvent;
            }
            // The base class is disposed after this class has released its own children.
            base.Dispose(type);
        }

        /// <summary>
        /// Update attribute of the TextItem.
        /// </summary>
        /// <param name="attrs"> The attribute of TextItem. </param>
        /// <since_tizen> 6 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.I("OnUpdate callback");
            // The as-cast turns attributes of any other type into null, so those updates are
            // ignored.
            Attributes attributes = attrs as Attributes;
            if(attributes != null)
            {
                UpdateAttributes(attributes);
                // The attributes are merged first and then applied to the child views.
                ApplyAttributes();
            }
        }

        /// <summary>
        /// Each animation is stopped with Cancel, cleared, disposed and its field nulled; absent
        /// animations are skipped.
        /// </summary>
        private void DisposeAni()
        {
            if (focusInAni != null)
            {
                focusInAni.Stop(AnimationPlayer.EndActions.Cancel);
                focusInAni.Clear();
                focusInAni.Dispose();
                focusInAni = null;
            }

            if (focusOutAni != null)
            {
                // focusOutAni is the only animation whose Finished handler is detached before it
                // is stopped and freed.
                focusOutAni.Finished -= OnFocusOutAniFinished;
                focusOutAni.Stop(AnimationPlayer.EndActions.Cancel);
                focusOutAni.Clear();
                focusOutAni.Dispose();
                focusOutAni = null;
            }

            if (selectedInAni != null)
            {
                selectedInAni.Stop(AnimationPlayer.EndActions.Cancel);
                selectedInAni.Clear();
                selectedInAni.Dispose();
                selectedInAni = null;
            }

            if (selectedOutAni != null)
            {
                selectedOutAni.Stop(AnimationPlayer.EndActions.Cancel);
                selectedOutAni.Clear();
                selectedOutAni.Dispose();
                selectedOutAni = null;
            }

            if (dimInAni != null)
            {
                dimInAni.Stop(AnimationPlayer.EndActions.Cancel);
                dimInAni.Clear();
                dimInAni.Dispose();
                dimInAni = null;
            }

            if (dimOutAni != null)
            {
                dimOutAni.Stop(AnimationPlayer.EndActions.Cancel);
                dimOutAni.Clear();
                dimOutAni.Dispose();
                dimOutAni = null;
            }
        }

        /// <summary>
        /// Each existing label is removed from rootView when that container still exists, then
        /// disposed and its field cleared.
        /// </summary>
        private void DisposeText()
        {
            if (mainText != null)
            {
                // Removal depends on rootView, but the label is disposed either way.
                if (rootView != null)
                {
                    rootView.Remove(mainText);
                }
                mainText.Dispose();
                mainText = null;
            }

            if (subText1 != null)
            {
                if (rootView != null)
                {
                    rootView.Remove(subText1);
                }
                subText1.Dispose();
                subText1 = null;
            }

            if (subText2 != null)
            {
                if (rootView != null)
                {
                    rootView.Remove(subText2);
                }
                subText2.Dispose();
                subText2 = null;
            }

            if (iconText != null)
            {
                if (rootView != null)
                {
                    rootView.Remove(iconText);
                }
                iconText.Dispose();
                iconText = null;
            }
        }

        /// <summary>
        /// Releases icons, the list line and every component in the same remove, dispose and clear
        /// pattern as DisposeText.
        /// </summary>
        private void DisposeOtherComp()
        {
            if (mainIcon != null)
            {
                if (rootView != null)
                {
                    rootView.Remove(mainIcon);
                }
                mainIcon.Dispose();
                mainIcon = null;
            }

            if (checkIcon != null)
            {
                if (rootView != null)
                {
                    rootView.Remove(checkIcon);
                }
                checkIcon.Dispose();
                checkIcon = null;
            }

            if (listLineView != null)
            {
                if (rootView != null)
                {
                    rootView.Remove(listLineView);
                }
                listLineView.Dispose();
                listLineView = null;
            }

            if (progressBar != null)
            {
                if (rootView != null)
                {
                    rootView.Remove(progressBar);
                }
                progressBar.Dispose();
                progressBar = null;
            }

            if (switchObj != null)
            {
                if (rootView != null)
                {
                    rootView.Remove(switchObj);
                }
                switchObj.Dispose();
                switchObj = null;
            }

            if (slider != null)
            {
                if (rootView != null)
                {
                    rootView.Remove(slider);
                }
                slider.Dispose();
                slider = null;
            }

            if (checkBox != null)
            {
                if (rootView != null)
                {
                    rootView.Remove(checkBox);
                }
                checkBox.Dispose();
                checkBox = null;
            }

            // Information icons are removed from rootView here, disposed and their slots cleared;
            // the array itself is then dropped.
            if (informationIconArray != null)
            {
                for (int i = 0; i<informationIconArray.Length; i++)
                {
                    if (rootView != null)
                    {
                        rootView.Remove(informationIconArray[i]);
                    }
                    informationIconArray[i].Dispose();
                    informationIconArray[i] = null;
                }
                informationIconArray = null;
            }
        }

        /// <summary>
        /// Releases the containers after their contents, with informationRootView detached from
        /// rootView first.
        /// </summary>
        private void DisposeView()
        {
            if (this.informationRootView != null)
            {
                if (rootView != null)
                {
                    rootView.Remove(informationRootView);
                }
                informationRootView.Dispose();
                informationRootView = null;
            }

            if (backgroundView != null)
            {
                // The background view is a child of this control itself, so it is removed from
                // this rather than from rootView.
                this.Remove(backgroundView);
                backgroundView.Dispose();
                backgroundView = null;
            }

            if (rootView != null)
            {
                // rootView goes last because the earlier disposal steps removed children from it.
                this.Remove(rootView);
                rootView.Dispose();
                rootView = null;
            }
        }

        /// <summary>
        /// Create mandatory components such as root view, background view and information root view.
        /// </summary>
        private void Initialize()
        {
            // Creates the mandatory containers, root view first, then the background and the
            // information root view.
            TNLog.I("Create mandatory components");
            //Create root View.
            InitializeRootView();

            //Create background View.
            InitializeBGView();

            //Create informationRootView
            InitializeInformationRootView();

            // Subscribed here and unsubscribed in an explicit Dispose.
            this.UIDirectionChangedEvent += OnUIDirectionChangedEvent;
            // The system's current UI direction replaces the LTR default at construction time.
            uiDirection = SystemProperty.Instance.UIDirection;
        }

        /// <summary>
        /// Builds the full-size container that holds most of the item's child views.
        /// </summary>
        private void InitializeRootView()
        {
            TNLog.I("Create RootView");
            // The root view fills this control in both directions and is centered on it through a
            // centered parent origin and pivot point.
            rootView = new Tizen.NUI.BaseComponents.View()
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                Name = "RootView"
            };
            // Added to this control right away so later children can be attached beneath it.
            this.Add(rootView);
        }
    }
}
