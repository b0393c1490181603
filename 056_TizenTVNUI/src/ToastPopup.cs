using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Class ToastPopup
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public partial class ToastPopup : Control
    {
        /// <summary>
        /// The label and background are created in Initialize, so every constructor leaves these
        /// non-null until an explicit Dispose.
        /// </summary>
        private TextLabel textContent = null;
        private ImageView backgroundImage = null;
        /// <summary>
        /// At most one timer is live: CreateTimer disposes the previous one and TimerTick clears
        /// this field.
        /// </summary>
        private Timer timer = null;
        private Attributes toastPopupAttrs = null;
        /// <summary>
        /// Stays false until the first OnUpdate has applied attributes. Before that, setting Text
        /// only changes the label.
        /// </summary>
        private bool isUpdated = false;
        private bool isAutoDestroy = false;
        private UIDirection uiDirection = UIDirection.LTR;
        // variable for NaturalWidth()
        private bool isNaturalWidth = false;
        /// <summary>
        /// The last size the caller asked for. It is kept even in natural-width mode so that
        /// turning that mode off can put it back.
        /// </summary>
        private Size originalSize = new Size();

        /// <summary>
        /// Initializes a new instance of the <see cref="ToastPopup"/> class.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public ToastPopup() : base()
        {
            TNLog.I("Initalize ToastPopup by null! ", "Controls.ToastPopup", "Controls/ToastPopup.cs", 080);
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToastPopup"/> class.
        /// </summary>
        /// <param name="attrs">.</param>
        /// <since_tizen> 6 </since_tizen>
        public ToastPopup(Attributes attrs = null) : base(attrs)
        {
            // A call with no arguments binds to the parameterless constructor, because C# prefers
            // an overload that needs no defaulted optional parameter. This one runs only when an
            // argument is passed.
            TNLog.D("Initalize ToastPopup by Attributes! ", "Controls.ToastPopup", "Controls/ToastPopup.cs", 088);
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToastPopup"/> class.
        /// </summary>
        /// <param name="style">The style name.</param>
        /// <since_tizen> 6 </since_tizen>
        public ToastPopup(string style) : base(style)
        {
            TNLog.D("Initalize ToastPopup by style! ", "Controls.ToastPopup", "Controls/ToastPopup.cs", 96);
            Initialize();
        }

        private static ToastPopup CreateInstance()
        {
            return new ToastPopup();
        }

        /// <summary>
        /// The string to display in the Text.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public string Text
        {
            get
            {
                return textContent.Text;
            }
            set
            {
                TNLog.I("Text string is called! ", "Text", "Controls/ToastPopup.cs", 123);
                textContent.Text = value;
                // TextAttrs also gets the text so that a later OnUpdate, which applies TextAttrs
                // to the label, does not bring back older text.
                if(isUpdated && toastPopupAttrs?.TextAttrs != null)
                {
                    toastPopupAttrs.TextAttrs.Text = value;
                    if(isNaturalWidth)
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
        /// Size2D.<br />
        /// The size is used to set/get the size of ToastPopup. When you set the last size, The control will update size if isNaturalWidth is false.
        /// If user don't set size , The size is caculated naturally according to px.
        /// And the size besides (0, 0) is considered to be effective.
        /// </summary>
        /// <remarks>
        /// Existing Size2D property exposes the size in pixel type property using new Size2D.
        /// </remarks>
        /// <since_tizen> 6 </since_tizen>
        public new Tizen.NUI.Size2D Size2D
        {
            get
            {
                return base.Size2D;
            }
            set
            {
                var size = value;
                // Recorded even when it is not applied, so IsNaturalWidth = false and OnUpdate can
                // restore it later.
                originalSize = new Size(size.Width, size.Height, 0);
                // A (0,0) size is stored but not applied, so the current size stays. For example,
                // setting (0,0) while 600x130 is shown leaves 600x130.
                if(!isNaturalWidth && !originalSize.EqualTo(new Size(0.0f, 0.0f, 0.0f)))
                {
                    base.Size2D = value;
                }
            }
        }

        /// <summary>
        /// Size.<br />
        /// The size is used to set/get the size of ToastPopup. When you set the last size, The control will update size if isNaturalWidth is false.
        /// If user don't set size , The size is caculated naturally according to px.
        /// And the size besides (0, 0) is considered to be effective.
        /// </summary>
        /// <remarks>
        /// /// Existing Size property exposes the size in pixel type property using new Size. By setting this value, ResizePolicy.Fixed will be used.<br />
        /// </remarks>
        /// <since_tizen> 6 </since_tizen>
        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                originalSize = value;
                if(!isNaturalWidth && !originalSize.EqualTo(new Size(0.0f, 0.0f, 0.0f)))
                {
                    base.Size = value;
                }
            }
        }

        /// <summary>
        /// Width.<br />
        /// The width is used to set/get the width of ToastPopup. When you set the last width, The control will update width if isNaturalWidth is false.
        /// If user don't set size , The width is caculated naturally according to px.
        /// And the width besides 0 is considered to be effective.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public new float SizeWidth
        {
            get
            {
                return base.SizeWidth;
            }
            set
            {
                originalSize.Width = value;
                // Unlike Size and Size2D, a width of 0 is applied here; only natural-width mode
                // holds it back.
                if(!isNaturalWidth)
                {
                    base.SizeWidth = value;
                }
            }
        }

        /// <summary>
        /// Height.<br />
        /// The depth is used to set/get the height of ToastPopup. When you set the last height, The control will update height if isNaturalWidth is false.
        /// If user don't set size , The height is caculated naturally according to px.
        /// And the height besides 0 is considered to be effective.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public new float SizeHeight
        {
            get
            {
                return base.SizeHeight;
            }
            set
            {
                originalSize.Height = value;
                if(!isNaturalWidth)
                {
                    base.SizeHeight = value;
                }
            }
        }

        /// <summary>
        /// IsNaturalWidth.<br />
        /// The IsNaturalWidth is used to set/get the natural Width of ToastPopup. When you set isNaturalWidth true, The control will update width according text.
        /// If isNaturalWidth is set false, it will reset Size.
        /// The default value of IsNaturalWidth is false.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public bool IsNaturalWidth
        {
            get
            {
                return isNaturalWidth;
            }
            set
            {
                isNaturalWidth = value;
                if(!isNaturalWidth && !originalSize.EqualTo(new Size(0.0f, 0.0f, 0.0f)))
                {
                    // Leaving natural-width mode goes back to the last size the caller set, and
                    // then the text is fitted into it.
                    base.Size = new Size(originalSize.Width, originalSize.Height, 0);
                }
                if(isNaturalWidth)
                {
                    NaturalWidth();
                }
                else if(toastPopupAttrs != null)
                {
                    UpdateTextAlignment();
                }
            }
        }

        /// <summary>
        /// Show the ToastPopup
        /// </summary>
        /// <param name="millisecond"> The millisecond to display ToastPopup on the screen. </param>
        /// <param name="autoDestroy"> The auto destory flag whether finish with animation dispose itself. </param>
        /// <since_tizen> 6 </since_tizen>
        public void Show(uint millisecond, bool autoDestroy = false)
        {
            isAutoDestroy = autoDestroy;
            // The timer starts right after the show animation is requested, so the display time is
            // counted from this call.
            ShowWithAnimation("Basic", 0, 700, 0.5f, 1.0f, "Elastic", 0, 700, 0.97f, 1.0f);
            // dispose ToastPopup itself after the showing time.
            CreateTimer(millisecond);
        }

        /// <summary>
        /// Dispose ToastPopup.
        /// </summary>
        /// <param name="type">Dispose type.</param>
        /// <since_tizen> 6 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            if(disposed)
            {
                return;
            }

            // Only an explicit dispose touches the timer and child views. A finalizer-driven
            // dispose leaves managed objects alone, as the usual dispose pattern requires.
            if(type == DisposeTypes.Explicit)
            {
                if(timer != null)
                {
                    // The timer is stopped before it is released, so TimerTick and its hide
                    // animation do not fire after teardown.
                    timer.Stop();
                    timer.Dispose();
                    timer = null;
                }

                if(backgroundImage != null)
                {
                    // Each child is detached from this view before it is disposed.
                    base.Remove(backgroundImage);
                    backgroundImage.Dispose();
                    backgroundImage = null;
                }

                if(textContent != null)
                {
                    base.Remove(textContent);
                    textContent.Dispose();
                    textContent = null;
                }
                UIDirectionChangedEvent -= OnUIDirectionChangedEvent;
            }

            base.Dispose(type);

            return;
        }

        /// <summary>
        /// Update Attributes form user.
        /// </summary>
        /// <param name="attrs">The attributes to use</param>
        /// <since_tizen> 6 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.I("OnUpdate is called! ", "OnUpdate", "Controls/ToastPopup.cs", 303);

            // Attributes meant for another control type are ignored, and isUpdated stays false.
            toastPopupAttrs = attrs as Attributes;
            if(toastPopupAttrs == null)
            {
                TNLog.I("toastPopupAttrs is null! ", "OnUpdate", "Controls/ToastPopup.cs", 310);
                return;
            }

            // Know a Control.size is just size which user what to change.
            // It will always be caculate according to px and natural contet.
            if(Size == null && toastPopupAttrs.Size == null)
            {
                return;
            }
            // If the control already has a size but the attributes have none, that size becomes
            // the attribute size.
            if(Size != null && toastPopupAttrs.Size == null)
            {
                toastPopupAttrs.Size = new Size(Size.Width, Size.Height, 0);
            }
            else if(Size != null && Size.Height != 0 && Size.Width != 0)
            {
                // A non-zero size the caller set directly takes priority over the attribute size.
                // For example, with attrs at 400x130 and Size2D set to 600x130, attrs.Size becomes
                // 600x130.
                if(!isNaturalWidth && !Size.EqualTo(originalSize) && !originalSize.EqualTo(new Size(0.0f, 0.0f, 0.0f)))
                {
                    toastPopupAttrs.Size = new Size(originalSize.Width, originalSize.Height, 0);
                }
            }

            // Text set through the Text property is copied into TextAttrs before it is applied, so
            // applying the style keeps it.
            if(textContent.Text != null)
            {
                if(toastPopupAttrs.TextAttrs != null)
                {
                    toastPopupAttrs.TextAttrs.Text = textContent.Text;
                }
            }
            UpdateText(toastPopupAttrs.TextAttrs);
            UpdateBackgroundImage(toastPopupAttrs.BackgroundAttrs);
            if(isNaturalWidth)
            {
                NaturalWidth();
            }
            else
            {
                UpdateSize();
                UpdateTextAlignment();
            }
            // Set last, so the Text setter re-lays out only once the attributes and sizes above
            // are in place.
            isUpdated = true;
        }

        private void Initialize()
        {
            CreateBackgroundImage();
            CreateTextContent();
            // Customer called function to know that UI direction has been changed.
            UIDirectionChangedEvent += OnUIDirectionChangedEvent;
            // The starting direction is read after subscribing, and later changes arrive through
            // the event.
            uiDirection = SystemProperty.Instance.UIDirection;
        }

        private void OnUIDirectionChangedEvent(object sender, ControlBase.DirectionChangedEventArgs e)
        {
            // A repeated notification with the same direction is ignored. Only the stored value
            // changes, and nothing is re-laid out here.
            if(uiDirection == e.ParentUIDirection)
            {
                return;
            }
            uiDirection = e.ParentUIDirection;
            TNLog.I("UIDirection callback, uiDirection = " + uiDirection.ToString(), "OnUIDirectionChangedEvent", "Controls/ToastPopup.cs", 349);
        }

        private void CreateBackgroundImage()
        {
            // FillToParent keeps the background matching the popup size, including the width
            // changes made by NaturalWidth.
            backgroundImage = new ImageView()
            {
                Name = "MyBackgroundImageView",
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = true,
            };
            this.Add(backgroundImage);
        }

        private void CreateTextContent()
        {
            // The label is centred on the popup. Its size and alignment are set later by
            // UpdateTextAlignment or NaturalWidth.
            textContent = new TextLabel()
            {
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                PositionUsesPivotPoint = true,
                MatchSystemLanguageDirection = true,
            };
            this.Add(textContent);
        }

        /// <summary>
        /// Create a timer to hide and destory ToastPopup when Time out.
        /// </summary>
        /// <param name="millisecond"> The time of showing ToastPopup.</param>
        /// <since_tizen> 6 </since_tizen>
        private void CreateTimer(uint millisecond = 3000)
        {
            if(timer != null)
            {
                // A second Show replaces the pending timer, so the countdown restarts from the
                // latest call.
                timer.Dispose();
                timer = null;
            }
            TNLog.I("CreateTimer! ", "CreateTimer", "Controls/ToastPopup.cs", 397);
            timer = new Timer(millisecond);
            timer.Tick += TimerTick;
            timer.Start();
        }

        private bool TimerTick(object source, EventArgs e)
        {
            TNLog.I("Time out callback, dispose ToastPopup itself! ", "TimerTick", "Controls/ToastPopup.cs", 405);
            // The timer is released before hiding, so a Show during the hide animation builds a
            // fresh timer.
            timer.Stop();
            timer.Tick -= TimerTick;
            timer.Dispose();
            timer = null;
            // Destory itself when hiding layout finish.
            HideWithAnimation("Basic", 0, 200, 1.0f, 0.5f, "Out", 0, 200, 1.0f, 0.95f, isAutoDestroy);

            // Returning false asks the timer not to fire again.
            return false;
        }

        private void UpdateBackgroundImage(ImageAttributes attr)
        {
            if(attr == null)
            {
                return;
            }

            if(attr.Border != null)
            {
                backgroundImage.Border = attr.Border;
            }

            // The URL is compared first, so setting the same image again does not reassign it.
            if(attr.ResourceURL != null && attr.ResourceURL != backgroundImage.ResourceUrl)
            {
                backgroundImage.ResourceUrl = toastPopupAttrs.BackgroundAttrs.ResourceURL;
            }

        }

        private void UpdateText(TextAttributes attr)
        {
            if(attr == null)
            {
                return;
            }
            ApplyAttributes(textContent, attr);
        }

        /// <summary>
        /// Reads toastPopupAttrs.Size, so it expects OnUpdate to have stored attributes with a
        /// size.
        /// </summary>
        private void UpdateTextAlignment()
        {
            // For example, width 600 with the default 44 + 44 margins leaves 512 for the text.
            float textContentWidth = toastPopupAttrs.Size.Width - toastPopupAttrs.LeftMargin - toastPopupAttrs.RightMargin;
            textContent.Size = new Size(textContentWidth, toastPopupAttrs.Size.Height, 0);
            // LineCount depends on the width set just above, so the size has to be set before this
            // check.
            if(textContent.LineCount == 1)
            {
                // Set the text alignment to center if Text is at a line.
                textContent.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
                textContent.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            }
            else
            {
                // Set the text alignment to begin if Text is at least 2 lines.
                textContent.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Begin;
                textContent.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            }
        }

        private void UpdateSize()
        {
            TNLog.I("UpdateSize", "UpdateSize", "Controls/ToastPopup.cs", 489);
            // Each dimension is raised to at least MinSize2D, and the result is written back into
            // toastPopupAttrs.Size. For example, 200x100 with the default minimum becomes 326x130.
            toastPopupAttrs.Size.Width = toastPopupAttrs.Size.Width < toastPopupAttrs.MinSize2D.Width ? toastPopupAttrs.MinSize2D.Width : toastPopupAttrs.Size.Width;
            toastPopupAttrs.Size.Height = toastPopupAttrs.Size.Height < toastPopupAttrs.MinSize2D.Height ? toastPopupAttrs.MinSize2D.Height : toastPopupAttrs.Size.Height;
            // The content of ToastPopup maybe too big or too small. It should be restricted by the minSize of ToastPopup,
            Size sz = new Size(toastPopupAttrs.Size.Width, toastPopupAttrs.Size.Height, 0);
            // base.Size is used so this computed size does not overwrite originalSize.
            if(!Size.EqualTo(sz))
            {
                base.Size = sz;
            }
        }

        // isNaturalWidth to make ToastPopup follow the length of text
        // to change control width to natural text width - margin.
        private void NaturalWidth()
        {
            // Before any attributes are known there are no margins to add, so the popup collapses
            // to 0x0.
            if(toastPopupAttrs == null)
            {
                TNLog.I("toastPopupAttrs = null", "NaturalWidth", "Controls/ToastPopup.cs", 504);
                base.Size2D = new Size2D(0, 0);
                return;
            }

            // For example, a natural text width of 300 with the default margins gives 388. A width
            // of 200 gives 288, which UpdateSize raises to 326.
            float width = textContent.NaturalSize.Width + toastPopupAttrs.LeftMargin + toastPopupAttrs.RightMargin;
            // With the default margins the width is at least 88. An unchanged width returns early
            // and also skips resizing the label.
            if(width == 0 || toastPopupAttrs.Size.Width == width)
            {
                return;
            }
            toastPopupAttrs.Size.Width = width;

            UpdateSize();

            // The label keeps its natural width and is centred, so any extra width from the
            // minimum clamp is split evenly on both sides.
            textContent.Size = new Size(textContent.NaturalSize.Width, toastPopupAttrs.Size.Height, 0);
            textContent.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
            textContent.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;

        }
    }
}
