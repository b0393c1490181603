using Interop = Tizen.NUI.Interop;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A component for display prompt information
    /// </summary>
    public partial class Tooltip : Control
    {
        /// <summary>
        /// A member for keeping the Attributes
        /// </summary>
        private Tooltip.Attributes tooltipAttrs = null;

        /// <summary>
        /// The content of Tooltip, it's a text component
        /// </summary>
        private TextLabel textContent = null;

        /// <summary>
        /// The image of background
        /// </summary>
        private ImageView backgroundImage = null;

        /// <summary>
        /// The image of arrow
        /// </summary>
        private ImageView arrowImage = null;

        /// <summary>
        /// The image of icon
        /// </summary>
        private ImageView iconImage = null;

        /// <summary>
        /// The timer of hide animation
        /// </summary>
        private Timer timer = null;

        /// <summary>
        /// The position of arrow image
        /// </summary>
        private ArrowImagePosition? arrowPosition = ArrowImagePosition.BottomCenter;

        /// <summary>
        /// Whether the Tooltip is updated, for adaptive layout
        /// </summary>
        private bool isUpdated = false;

        /// <summary>
        /// The real position of arrow image, only for Normal Arrow Image Position invalid
        /// </summary>
        private Position arrowRealPosition = null;

        /// <summary>
        /// Whether the width of component is natural
        /// </summary>
        private bool isNaturalWidth = false;

        /// <summary>
        /// Whether the Tooltip is auto destroy after hide animation
        /// </summary>
        private bool isAutoDestroy = false;

        /// <summary>
        /// The original width and height of component
        /// </summary>
        private Size originalSize = new Size(0f, 0f, 0f);

        /// <summary>
        /// The resource URL of icon image.
        /// </summary>
        private string iconResourceUrl = null;

        /// <summary>
        /// The size of icon image.
        /// </summary>
        private Size iconSize = null;

        /// <summary>
        /// The sum of value of margin
        /// </summary>
        private float margin = 0f;

        /// <summary>
        /// User interface direction.
        /// </summary>
        private UIDirection uiDirection = UIDirection.LTR;

        /// <summary>
        /// The text height of text content
        /// </summary>
        private float textHeight = 0f;

        /// <summary>
        /// Constructor, used internally when constructing Tooltip via SWIG.
        /// </summary>
        public Tooltip()
        {
            // The parameterless constructor skips the base attributes path, so no Attributes exist
            // until OnUpdate runs; property setters only store their values until then.
            TNLog.I("Initialize Tooltip by null! ");

            Initialize();
        }

        /// <summary>
        /// Constructor, used internally when constructing Tooltip from Toolkit.
        /// </summary>
        /// <param name="attrs">The attributes to construct a new instance</param>
        /// <since_tizen> 9</since_tizen>
        public Tooltip(Tooltip.Attributes attrs = null) :
            base(attrs, null)
        {
            // Initialize must run after the base constructor so the child views exist before any
            // property setter touches them.
            TNLog.D("Initialize Tooltip by Attributes! ");

            Initialize();
        }

        /// <summary>
        /// Constructor for changing style.
        /// </summary>
        /// <param name="style">The style of control.</param>
        /// <since_tizen> 9</since_tizen>
        public Tooltip(string style) :
            base(style, null)
        {
            TNLog.D("Initialize Tooltip by style! ");

            // The style name is stored before Initialize so the base class can resolve it when
            // attributes are applied.
            this.style = style;
            Initialize();
        }

        /// <summary>
        /// Create an instance of Tooltip.
        /// </summary>
        /// <returns>A pointer to the Tooltip.</returns>
        /// <since_tizen> 9</since_tizen>
        private static Tooltip CreateInstance()
        {
            // Used by the toolkit's type registration to build an instance with default state.
            return new Tooltip();
        }

        static Tooltip()
        {
        }

        /// <summary>
        /// Gets or sets the content of Tooltip
        /// </summary>
        /// <since_tizen> 9</since_tizen>
        public string Text
        {
            get
            {
                return textContent.Text;
            }
            set
            {
                TNLog.D("Text string is called! ");
                textContent.Text = value;

                // Before the first OnUpdate, only the label text changes; OnUpdate later copies it
                // into the attributes and lays out once.
                if (isUpdated && tooltipAttrs?.TextAttrs != null)
                {
                    tooltipAttrs.TextAttrs.Text = value;

                    if (isNaturalWidth)
                    {
                        // With natural width, a text change resizes the whole tooltip, so width,
                        // height and arrow-free layout are recomputed together.
                        NaturalWidth();
                    }
                    else
                    {
                        // Alignment must run before UpdateSize because it may raise the background
                        // height that UpdateSize then applies.
                        UpdateTextAlignment();
                        UpdateSize();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the position of Arrow image
        /// </summary>
        /// <remarks>
        /// This property will set the Arrow image specified position. LeftCenter and RightCenter are the only locations that are fixed regardless of Tooltip size.\n
        ///           Other than those position, use tooltipAttrs.ArrowAttributes.Size, XOffset and YOffset property to change the style of Arrow image.
        /// </remarks>
        /// <since_tizen> 9</since_tizen>
        public ArrowImagePosition? ArrowPosition
        {
            get
            {
                return arrowPosition;
            }
            set
            {
                TNLog.D("ArrowPosition is called! ");

                arrowPosition = value;

                // Before the first OnUpdate, the value is only remembered; OnUpdate copies it into
                // ArrowAttrs and places the arrow.
                if (isUpdated && tooltipAttrs?.ArrowAttrs != null)
                {
                    tooltipAttrs.ArrowAttrs.ArrowPosition = arrowPosition;

                    // The image is picked before positioning because top, bottom and side
                    // positions each use a different ResourceUrl slot.
                    UpdateArrowImageResourceURL();
                    UpdateArrowPosition();
                }
            }
        }

        /// <summary>
        /// Gets or sets the icon resource URL
        /// </summary>
        /// <since_tizen> 9</since_tizen>
        public string IconResourceURL
        {
            get
            {
                return iconResourceUrl;
            }
            set
            {
                TNLog.D("IconResourceURL is called! ");

                iconResourceUrl = value;

                // Stored until OnUpdate has run, which then pushes it into IconAttrs and creates
                // the icon view.
                if (isUpdated && tooltipAttrs?.IconAttrs != null)
                {
                    tooltipAttrs.IconAttrs.ResourceURL = value;

                    UpdateIconImage(tooltipAttrs.IconAttrs);
                }
            }
        }

        /// <summary>
        /// Gets or sets the icon Size
        /// </summary>
        /// <since_tizen> 9</since_tizen>
        public Size IconSize
        {
            get
            {
                return iconSize;
            }
            set
            {
                TNLog.D("IconSize is called! ");

                iconSize = value;

                if (isUpdated && tooltipAttrs?.IconAttrs != null)
                {
                    tooltipAttrs.IconAttrs.Size = value;

                    UpdateIconImage(tooltipAttrs.IconAttrs);

                    // The icon width is part of the natural background width, so a new size
                    // changes the tooltip width too.
                    if (isNaturalWidth)
                    {
                        NaturalWidth();
                    }
                    else
                    {
                        UpdateTextAlignment();
                    }
                }
            }
        }

        /// <summary>
        /// Size of the UI component
        /// </summary>
        /// <since_tizen> 9</since_tizen>
        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // The requested size is always remembered so it can be restored when natural width
                // is turned off.
                originalSize = value;

                // A zero size is recorded but not applied, leaving the styled background size in
                // charge.
                if (!isNaturalWidth && !originalSize.EqualTo(new Size(0f, 0f, 0f)))
                {
                    base.Size = value;
                }
            }
        }

        /// <summary>
        /// Size of the UI component
        /// </summary>
        /// <since_tizen> 9</since_tizen>
        public new Size2D Size2D
        {
            get
            {
                return base.Size2D;
            }
            set
            {
                Size2D b = value;
                // Depth is dropped; only width and height are kept as the restorable size.
                originalSize = new Size(b.Width, b.Height, 0f);

                if (!isNaturalWidth && !originalSize.EqualTo(new Size(0f, 0f, 0f)))
                {
                    base.Size2D = value;
                }
            }
        }

        /// <summary>
        /// Width of the UI component
        /// </summary>
        /// <since_tizen> 9</since_tizen>
        public new float SizeWidth
        {
            get
            {
                return base.SizeWidth;
            }
            set
            {
                TNLog.E("SizeWidth is called! isNaturalWidth is " + isNaturalWidth);

                originalSize.Width = value;

                // While natural width is on, the width is only recorded; the text drives the real
                // width.
                if (!isNaturalWidth)
                {
                    base.SizeWidth = value;
                }
            }
        }

        /// <summary>
        /// Height of the UI component
        /// </summary>
        /// <since_tizen> 9</since_tizen>
        public new float SizeHeight
        {
            get
            {
                return base.SizeHeight;
            }
            set
            {
                TNLog.E("SizeHeight is called! isNaturalWidth is " + isNaturalWidth);

                originalSize.Height = value;

                // Height is also only recorded under natural width; NaturalWidth reads
                // originalSize.Height instead.
                if (!isNaturalWidth)
                {
                    base.SizeHeight = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the width of component is natural
        /// </summary>
        /// <remarks>
        /// Set width according to text length
        /// SizeWidth or Size property will be invalid while IsNaturalWidth is true.
        /// </remarks>
        /// <since_tizen> 9</since_tizen>
        public bool IsNaturalWidth
        {
            get
            {
                return isNaturalWidth;
            }
            set
            {
                TNLog.D("isNaturalWidth is called! ");

                isNaturalWidth = value;

                if (isNaturalWidth)
                {
                    // Turning natural width on resizes immediately, even before OnUpdate; with no
                    // attributes yet it collapses the size to zero.
                    NaturalWidth();
                }
                else
                {
                    UpdateTextAlignment();

                    // Restores the size last set by the caller; the background is resized too
                    // since natural mode changed it directly.
                    base.Size = new Size(originalSize.Width, originalSize.Height, 0f);
                    backgroundImage.Size = base.Size;
                }
            }
        }

        /// <summary>
        /// Show Tooltip with Animation
        /// </summary>
        /// <param name="millisecond">The hide time of auto dismiss. When millisecond is 0, the Tooltip will never dismiss.</param>
        /// <param name="autoDestroy">Whether the Tooltip is destroyed after hide animation.</param>
        /// <param name="scaleStartTime">The show Animation delay time.</param>
        /// <since_tizen> 9</since_tizen>
        public void Show(uint millisecond = 0, bool autoDestroy = false, int scaleStartTime = 0)
        {
            isAutoDestroy = autoDestroy;

            // Fades in over 700 ms and scales from 0.83 to full size with an elastic curve,
            // delayed by scaleStartTime.
            ShowWithAnimation("Basic", 0, 700, 1f, 1f, "Elastic", scaleStartTime, 600, 0.83f, 1f);

            // Zero means stay shown; any other value arms a one-shot timer that runs the hide
            // animation.
            if (millisecond != 0)
            {
                CreateTimer(millisecond);
            }
        }

        /// <summary>
        /// Hide Tooltip
        /// </summary>
        /// <param name="animation">Remain in separate control timing of bool.</param>
        /// <param name="autoDestroy">Whether the Tooltip is destroyed after hide animation.</param>
        /// <since_tizen> 9</since_tizen>
        public void Hide(bool animation = true, bool? autoDestroy = null)
        {
            TNLog.D("Hide! " + animation);

            if (!animation)
            {
                // Without animation the view is hidden at once; the auto-hide timer stays armed
                // and may still fire later.
                base.Hide();
            }
            else
            {
                // The pending auto-hide timer is dropped so it cannot start a second hide
                // animation.
                if (timer != null)
                {
                    timer.Stop();
                    timer.Tick -= TimerTick;
                    timer.Dispose();
                    timer = null;
                }

                // Null keeps the autoDestroy choice made by Show.
                if (autoDestroy != null)
                {
                    isAutoDestroy = (bool)autoDestroy;
                }

                TNLog.D("Visibility is " + base.Visibility.ToString() + ", isAutoDestroy is " + isAutoDestroy);

                // Skipped when already hidden so the hide animation does not replay.
                if (base.Visibility == true)
                {
                    // Fades out over 250 ms and scales to 0.99 over 850 ms, destroying the view
                    // afterwards if isAutoDestroy is set.
                    HideWithAnimation("Basic", 0, 250, 1f, 0f, "Out", 0, 850, 1f, 0.99f, isAutoDestroy);
                }
            }
        }

        /// <summary>
        /// Dispose the object
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            // Guards against a second dispose releasing the children twice.
            if (disposed)
            {
                return;
            }

            // Children and the timer are released only on explicit dispose; during finalization
            // only the base is disposed.
            if (type == DisposeTypes.Explicit)
            {
                // The timer is stopped and unhooked first so its tick cannot reach the children
                // being disposed.
                if (timer != null)
                {
                    timer.Stop();
                    timer.Tick -= TimerTick;
                    timer.Dispose();
                    timer = null;
                }

                if (backgroundImage != null)
                {
                    this.Remove(backgroundImage);
                    backgroundImage.Dispose();
                    backgroundImage = null;
                }

                if (arrowImage != null)
                {
                    this.Remove(arrowImage);
                    arrowImage.Dispose();
                    arrowImage = null;
                }

                if (iconImage != null)
                {
                    this.Remove(iconImage);
                    iconImage.Dispose();
                    iconImage = null;
                }

                if (textContent != null)
                {
                    this.Remove(textContent);
                    textContent.Dispose();
                    textContent = null;
                }

                // Unhooked so a direction change after disposal does not call into released
                // children.
                base.UIDirectionChangedEvent -= OnUIDirectionChangedEvent;
            }

            base.Dispose(type);
        }
    }
}
