/*
 * Lays out a tooltip from style attributes. OnUpdate clones the first Tooltip.Attributes it
 * receives into tooltipAttrs, merges later ones into it, and then pushes text, background, icon
 * and arrow settings onto the child views that Initialize and CreateIconImage build. Sizing takes
 * one of two paths. NaturalWidth widens the background to fit the text, up to TextMaxLength.
 * Otherwise UpdateTextAlignment and UpdateSize keep the set width and only let the height grow.
 * UpdateArrowPosition places the arrow last, from the final background size. A direction change
 * mirrors the X positions of the text, icon and arrow, and a one-shot timer started by CreateTimer
 * runs the hide animation.
 */
using System;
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
        /// Attributes for Tooltip
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// The attributes of background image
            /// </summary>
            public ImageAttributes BackgroundAttrs = null;

            /// <summary>
            /// The attributes of text content
            /// </summary>
            public TextAttributes TextAttrs = null;

            /// <summary>
            /// The attributes of arrow image
            /// </summary>
            public ArrowAttributes ArrowAttrs = null;

            /// <summary>
            /// The attributes of icon image
            /// </summary>
            public ImageAttributes IconAttrs = null;

            /// <summary>
            /// The max length of text
            /// </summary>
            public float TextMaxLength = 902f;

            /// <summary>
            /// The min height of Tooltip
            /// </summary>
            public float MinHeight = 116f;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 9</since_tizen>
            public Attributes() : base()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="attrs"></param>
            /// <since_tizen> 9</since_tizen>
            public Attributes(Tooltip.Attributes attrs) : base(attrs)
            {
                // A null source is allowed: base(attrs) has already run, so the Tooltip fields
                // keep their defaults (null sub-attribute blocks, TextMaxLength 902 and MinHeight
                // 116).
                if (attrs == null)
                {
                    return;
                }

                // Each sub-attribute block is taken through its own Clone method instead of being
                // assigned, and a null block stays null in the copy.
                if (attrs.BackgroundAttrs != null)
                {
                    BackgroundAttrs = attrs.BackgroundAttrs.Clone() as ImageAttributes;
                }
                if (attrs.TextAttrs != null)
                {
                    TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;
                }
                if (attrs.ArrowAttrs != null)
                {
                    ArrowAttrs = attrs.ArrowAttrs.Clone();
                }
                if (attrs.IconAttrs != null)
                {
                    IconAttrs = attrs.IconAttrs.Clone() as ImageAttributes;
                }

                // These two plain floats copy by value.
                TextMaxLength = attrs.TextMaxLength;
                MinHeight = attrs.MinHeight;
            }

            /// <summary>
            /// Clone Tooltip Attributes
            /// </summary>
            /// <since_tizen> 9</since_tizen>
            public override Control.Attributes Clone()
            {
                // Cloning goes through the copy constructor. The first OnUpdate therefore works on
                // its own Tooltip.Attributes, whose ArrowAttrs is rebuilt field by field by the
                // ArrowAttributes copy constructor.
                return new Tooltip.Attributes(this);
            }

            /// <summary>
            /// Attributes for Arrow Image
            /// </summary>
            public class ArrowAttributes
            {
                /// <summary>
                /// The size of arrow image
                /// </summary>
                public Size Size = null;

                /// <summary>
                /// The resource URL of arrow image
                /// </summary>
                /// <remarks>
                /// @deprecated 4.1.0
                /// </remarks>
                public string[] ResourceUrl = new string[4];

                /// <summary>
                /// The position of arrow image
                /// </summary>
                /// <remarks>
                /// Not null parameter will change arrow image XOffset &amp; YOffset value. \n
                ///               @deprecated 4.1.0
                /// </remarks>
                public ArrowImagePosition? ArrowPosition = null;

                /// <summary>
                ///The extral offset on X axis relative to the position arrowImage should be.
                /// </summary>
                public float XOffset = 0f;

                /// <summary>
                /// The extral offset on Y axis relative to the position arrowImage should be.
                /// </summary>
                public float YOffset = 0f;

                /// <summary>
                /// Constructor
                /// </summary>
                /// <since_tizen> 9</since_tizen>
                public ArrowAttributes() : base()
                {
                }

                /// <summary>
                /// Constructor
                /// </summary>
                /// <param name="attrs">The ArrowAttributes</param>
                /// <since_tizen> 9</since_tizen>
                public ArrowAttributes(Tooltip.Attributes.ArrowAttributes attrs)
                {
                    // With a null source the copy keeps a null Size, its own empty four-slot
                    // ResourceUrl array, a null ArrowPosition and zero offsets.
                    if (attrs == null)
                    {
                        return;
                    }

                    // A new Size is built from the components, so the copy and the source never
                    // share one Size object.
                    if (attrs.Size != null)
                    {
                        Size = new Size(attrs.Size.Width, attrs.Size.Height, attrs.Size.Depth);
                    }
                    // Array.Clone gives the copy its own array of the same strings.
                    // UpdateArrowImageResourceURL reads slot 1 for top positions and slot 0 for
                    // bottom positions. It reads slots 2 and 3 for the side positions, swapped
                    // between LTR and RTL. If the source array is null, the copy keeps its fresh
                    // four-slot array.
                    if (attrs.ResourceUrl != null)
                    {
                        ResourceUrl = attrs.ResourceUrl.Clone() as string[];
                    }
                    // The nullable enum and the two offsets are value types and copy directly.
                    ArrowPosition = attrs.ArrowPosition;
                    XOffset = attrs.XOffset;
                    YOffset = attrs.YOffset;
                }

                /// <summary>
                /// Clone Arrow Attributes
                /// </summary>
                /// <since_tizen> 9</since_tizen>
                public ArrowAttributes Clone()
                {
                    // Equivalent to calling the copy constructor on this instance.
                    return new ArrowAttributes(this);
                }
            }
        }

        /// <summary>
        /// The position enumeration of Arrow Image
        /// </summary>
        public enum ArrowImagePosition
        {
            /// <summary>
            /// The values fall into three groups: three top positions, three bottom positions and
            /// the two side positions. UpdateArrowImageResourceURL picks an image slot per group.
            /// Only LeftCenter and RightCenter get swapped arrow dimensions and an X computed
            /// separately for each UI direction.
            /// </summary>
            TopCenter = 0,
            TopLeft,
            TopRight,
            BottomCenter,
            BottomLeft,
            BottomRight,
            LeftCenter,
            RightCenter,
        }

        /// <summary>
        /// Called by the Toolkit when a property has changed.
        /// </summary>
        /// <param name="attrs">The ToolTip attributes</param>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            // Called with new style attributes. Merges them into tooltipAttrs, applies values
            // stored earlier through the public setters, and then lays out the children in a fixed
            // order.
            TNLog.I("OnUpdate is called! ");

            // A null update changes nothing, not even the isUpdated flag.
            if (attrs == null)
            {
                return;
            }

            // On the first call the working copy is a clone and is also stored as the base attrs.
            // Later calls merge through OnUpdateInternal instead of replacing it.
            if (tooltipAttrs == null)
            {
                tooltipAttrs = attrs.Clone() as Tooltip.Attributes;
                // The as cast yields null when the clone is not Tooltip.Attributes. Then nothing
                // is laid out and tooltipAttrs stays null, so the next call tries this branch
                // again.
                if (tooltipAttrs == null)
                {
                    return;
                }

                this.attrs = tooltipAttrs;

                if (tooltipAttrs.BackgroundAttrs != null && tooltipAttrs.BackgroundAttrs.Size != null &&
                    tooltipAttrs.TextAttrs != null && tooltipAttrs.TextAttrs.Size != null)
                {
                    // margin is the background width not used by the text, and it is computed only
                    // on the first call. For example, a background 500 wide with text 440 wide
                    // gives a margin of 60. NaturalWidth later sets the background width to 60
                    // plus the text width.
                    margin = tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.TextAttrs.Size.Width;
                }
            }
            else if (attrs is Tooltip.Attributes tooltipStyleAttrs)
            {
                // Later Tooltip.Attributes are merged. Other attribute types skip the merge but
                // still run the relayout below.
                OnUpdateInternal(tooltipStyleAttrs);
            }

            // user sets neither size nor background art, the default will be used.
            if (Size == null && tooltipAttrs.BackgroundAttrs?.Size == null)
            {
                // Size reads base.Size here. Without a view size and without a background size
                // there is nothing to lay out, and isUpdated stays false.
                return;
            }
            else if (Size != null && Size.Height != 0 && Size.Width != 0 && !isNaturalWidth
                       && !originalSize.EqualTo(new Size(0f, 0f, 0f)) && tooltipAttrs.BackgroundAttrs != null)
            {
                // A non-zero size given through the Size, Size2D or SizeWidth/SizeHeight setters
                // is recorded in originalSize. When natural width is off, that size replaces the
                // style's background size.
                tooltipAttrs.BackgroundAttrs.Size = new Size(originalSize.Width, originalSize.Height, 0f);
            }

            TNLog.I("margin: " + margin);

            if (tooltipAttrs.TextAttrs != null && tooltipAttrs.TextAttrs.Size != null)
            {
                // The text box follows the view width minus margin. With SizeWidth 600 and margin
                // 60 the text becomes 540 wide.
                tooltipAttrs.TextAttrs.Size.Width = (SizeWidth - margin);
            }

            // Text set through the Text property before the first update exists only on
            // textContent. Copying it into TextAttrs keeps it in the attributes that UpdateText
            // applies below.
            if (textContent.Text != null && textContent.Text != "" && tooltipAttrs.TextAttrs != null)
            {
                tooltipAttrs.TextAttrs.Text = textContent.Text;
            }

            // arrowPosition starts as BottomCenter, so a style's own ArrowPosition survives only
            // when the ArrowPosition property was set to null.
            if (arrowPosition.HasValue && tooltipAttrs.ArrowAttrs != null)
            {
                tooltipAttrs.ArrowAttrs.ArrowPosition = arrowPosition;
            }

            if (tooltipAttrs.IconAttrs != null)
            {
                // The icon view exists only once the style has IconAttrs. Repeated updates reuse
                // it, because CreateIconImage returns early when it exists.
                CreateIconImage();
            }

            // Values given through IconSize and IconResourceURL before the update take priority
            // over the style's icon settings.
            if (iconSize != null && tooltipAttrs.IconAttrs != null)
            {
                tooltipAttrs.IconAttrs.Size = iconSize;
            }
            if (iconResourceUrl != null && tooltipAttrs.IconAttrs != null)
            {
                tooltipAttrs.IconAttrs.ResourceURL = iconResourceUrl;
            }

            // Order matters. The text is applied first so that NaturalSize reflects it. The sizing
            // step reads iconImage.Size, so the icon is updated before it. The arrow comes last
            // because its position depends on the final BackgroundAttrs.Size.
            UpdateText(tooltipAttrs.TextAttrs);
            UpdateBackgroundImage(tooltipAttrs.BackgroundAttrs);
            UpdateIconImage(tooltipAttrs.IconAttrs);

            // Natural width sizes the tooltip around the text. Otherwise the width stays fixed and
            // only the height may grow.
            if (isNaturalWidth)
            {
                NaturalWidth();
            }
            else
            {
                UpdateTextAlignment();
                UpdateSize();
            }

            UpdateArrowImage(tooltipAttrs.ArrowAttrs);

            // From now on, the public setters push their values into tooltipAttrs and relayout at
            // once. Before this point they only store values for this method to apply.
            isUpdated = true;
        }

        /// <summary>
        /// Initialize Tooltip
        /// </summary>
        private void Initialize()
        {
            // The handler is removed again in Dispose. The current system direction is read before
            // the children are created, because their anchors depend on it.
            base.UIDirectionChangedEvent += OnUIDirectionChangedEvent;
            uiDirection = SystemProperty.Instance.UIDirection;

            // The icon is not created here. It appears only when OnUpdate finds IconAttrs.
            CreateBackgroundImage();
            CreateTextContent();
            CreateArrowImage();
        }

        /// <summary>
        /// Update internally
        /// </summary>
        /// <param name="newAttrs">The ToolTip attributes</param>
        private void OnUpdateInternal(Tooltip.Attributes newAttrs)
        {
            // Only the text colour, point size and colour chip are merged. The text box size and
            // text stay as the working copy holds them.
            if (newAttrs.TextAttrs != null)
            {
                // With no text block yet, the incoming one is cloned and used as the base, so the
                // comparisons below then find equal values.
                if (tooltipAttrs.TextAttrs == null)
                {
                    tooltipAttrs.TextAttrs = newAttrs.TextAttrs.Clone() as TextAttributes;
                }

                if (newAttrs.TextAttrs.TextColor != null && !newAttrs.TextAttrs.TextColor.Equals(tooltipAttrs.TextAttrs.TextColor))
                {
                    tooltipAttrs.TextAttrs.TextColor = newAttrs.TextAttrs.TextColor;
                }

                if (newAttrs.TextAttrs.PointSize != tooltipAttrs.TextAttrs.PointSize)
                {
                    tooltipAttrs.TextAttrs.PointSize = newAttrs.TextAttrs.PointSize;
                }

                if (newAttrs.TextAttrs.ColorChip != null)
                {
                    tooltipAttrs.TextAttrs.ColorChip = newAttrs.TextAttrs.ColorChip;
                }
            }

            // Arrow and background blocks are taken over by reference when they differ, not cloned
            // as on the first call. The sizing methods write into BackgroundAttrs.Size, and so
            // those writes reach the caller's object.
            if (newAttrs.ArrowAttrs != null && newAttrs.ArrowAttrs != tooltipAttrs.ArrowAttrs)
            {
                tooltipAttrs.ArrowAttrs = newAttrs.ArrowAttrs;
            }

            if (newAttrs.BackgroundAttrs != null && newAttrs.BackgroundAttrs != tooltipAttrs.BackgroundAttrs)
            {
                tooltipAttrs.BackgroundAttrs = newAttrs.BackgroundAttrs;
            }
        }

        /// <summary>
        /// Called after the UIDirection has been changed.
        /// </summary>
        private void OnUIDirectionChangedEvent(object sender, DirectionChangedEventArgs e)
        {
            // Only a real change of direction is acted on. The relayout methods negate X
            // positions, so handling the same direction twice would flip them back.
            if (uiDirection == e.ParentUIDirection)
            {
                return;
            }

            uiDirection = e.ParentUIDirection;
            TNLog.I("UIDirection callback, uiDirection = " + uiDirection);

            // Text, icon and arrow are each mirrored for the new direction. None of these steps
            // depends on the others.
            RelayoutTextContent();
            RelayoutIconImage();
            RelayoutArrowImage();
        }

        /// <summary>
        /// Create the background image component of Tooltip.
        /// </summary>
        private void CreateBackgroundImage()
        {
            TNLog.D("CreateBackgroundImage! ");
            // Fills the tooltip through FillToParent. UpdateSize also sets its Size explicitly.
            backgroundImage = new ImageView()
            {
                Name = "MyBackgroundImageView",
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.Center,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = false
            };

            this.Add(backgroundImage);
        }

        /// <summary>
        /// Create the content component of Tooltip.
        /// </summary>
        private void CreateTextContent()
        {
            TNLog.D("CreateTextContent! ");
            // Multi-line with no ellipsis, so long text wraps. AdjustTextHeight then measures the
            // wrapped height.
            textContent = new TextLabel()
            {
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.Center,
                PositionUsesPivotPoint = true,
                Ellipsis = false,
                MultiLine = true,
                MatchSystemLanguageDirection = true
            };

            this.Add(textContent);
        }

        /// <summary>
        /// Create the image component of Arrow.
        /// </summary>
        private void CreateArrowImage()
        {
            TNLog.D("CreateArrowImage! ");
            // Anchored at the top-left corner in LTR and the top-right corner in RTL. This is why
            // UpdateArrowPosition negates X in RTL for positions other than the side ones.
            arrowImage = new ImageView()
            {
                Name = "MyArrowImageView",
                PivotPoint = (uiDirection == UIDirection.LTR) ? PivotPoint.TopLeft : PivotPoint.TopRight,
                ParentOrigin = (uiDirection == UIDirection.LTR) ? ParentOrigin.TopLeft : ParentOrigin.TopRight,
                PositionUsesPivotPoint = true
            };

            this.Add(arrowImage);
        }

        /// <summary>
        /// Create the image component of Icon.
        /// </summary>
        private void CreateIconImage()
        {
            // Only one icon view is ever created. A second call keeps the existing one and its
            // settings.
            if (iconImage != null)
            {
                TNLog.D("IconImage is already created! ");
                return;
            }

            TNLog.D("CreateIconImage! ");

            // Anchored at the vertical centre of the start edge for the current direction. Fixed
            // resize policies keep the Size from IconAttrs as set.
            iconImage = new ImageView()
            {
                ParentOrigin = (uiDirection == UIDirection.LTR) ? ParentOrigin.CenterLeft : ParentOrigin.CenterRight,
                PivotPoint = (uiDirection == UIDirection.LTR) ? PivotPoint.CenterLeft : PivotPoint.CenterRight,
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true
            };

            // When called from OnUpdate, tooltipAttrs is set, and the icon attributes are applied
            // before the view is added.
            if (tooltipAttrs != null)
            {
                UpdateIconImage(tooltipAttrs.IconAttrs);
            }

            this.Add(iconImage);
        }

        /// <summary>
        /// Create the timer component
        /// </summary>
        private void CreateTimer(uint millisecond = 10000)
        {
            // Only one countdown runs at a time. A new Show with a timeout stops, unhooks and
            // disposes the old timer and starts over.
            if (timer != null)
            {
                TNLog.D("timer is not null! ");
                timer.Stop();
                timer.Tick -= TimerTick;
                timer.Dispose();
                timer = null;
            }

            TNLog.D("CreateTimer! ");
            // The interval is Show's millisecond argument. 10000 is used only when the method is
            // called without one.
            timer = new Timer(millisecond);
            timer.Tick += TimerTick;
            timer.Start();
        }

        /// <summary>
        /// Timer handler
        /// </summary>
        private bool TimerTick(object source, EventArgs e)
        {
            // Fires once after the Show timeout and hides the tooltip with the same animation as
            // Hide.
            TNLog.I("Time out callback, Tooltip is hidden! ");

            // The timer is torn down inside its own tick. timer is then null, so a later Hide or
            // Dispose does not stop it a second time.
            timer.Stop();
            timer.Tick -= TimerTick;
            timer.Dispose();
            timer = null;

            // isAutoDestroy holds the value from Show, or from the last Hide that passed one.
            HideWithAnimation("Basic", 0, 250, 1f, 0f, "Out", 0, 850, 1f, 0.99f, isAutoDestroy);

            // Returning false stops the Timer from firing again.
            return false;
        }

        /// <summary>
        /// Update the image of background
        /// </summary>
        private void UpdateBackgroundImage(ImageAttributes attr)
        {
            // A null block leaves the current background as it is.
            if (attr == null)
            {
                return;
            }

            // The border is applied whenever given. The URL is reassigned only when it differs, so
            // an unchanged image is not set again.
            if (attr.Border != null)
            {
                backgroundImage.Border = attr.Border;
            }

            if (attr.ResourceURL != null && attr.ResourceURL != backgroundImage.ResourceUrl)
            {
                backgroundImage.ResourceUrl = tooltipAttrs.BackgroundAttrs.ResourceURL;
            }
        }

        /// <summary>
        /// Update the image of Icon
        /// </summary>
        private void UpdateIconImage(ImageAttributes attr)
        {
            // Does nothing until the icon view exists. IconSize and IconResourceURL can call this
            // before OnUpdate has created it.
            if (attr == null || iconImage == null)
            {
                return;
            }

            if (attr.ResourceURL != null && attr.ResourceURL != iconImage.ResourceUrl)
            {
                iconImage.ResourceUrl = tooltipAttrs.IconAttrs.ResourceURL;
            }
            // The size is written only when it differs from the view's current size.
            if (attr.Size != null && !iconImage.Size.EqualTo(attr.Size))
            {
                iconImage.Size = tooltipAttrs.IconAttrs.Size;
            }
            // X is mirrored for RTL, because the icon is then anchored at its right edge. With
            // Position.X 20 the icon sits 20 in from the left in LTR, and at -20 from the right
            // anchor in RTL. Y is always 0, which keeps the icon vertically centred.
            if (attr.Position != null && iconImage.Position != null && !iconImage.Position.X.Equals(attr.Position.X))
            {
                iconImage.Position = (uiDirection == UIDirection.LTR) ? new Position(tooltipAttrs.IconAttrs.Position.X, 0f, 0f) : new Position(-tooltipAttrs.IconAttrs.Position.X, 0f, 0f);
            }

            // Keeps the icon above its sibling views.
            iconImage.RaiseToTop();
        }

        /// <summary>
        /// Update the text content
        /// </summary>
        private void UpdateText(TextAttributes attr)
        {
            if (attr == null)
            {
                return;
            }

            TNLog.D("UpdateText! ");

            // The whole text block is applied to the label, including the size and text that
            // OnUpdate set just before.
            Tooltip.ApplyAttributes(textContent, attr);
        }

        /// <summary>
        /// Update the image of Arrow
        /// </summary>
        private void UpdateArrowImage(Tooltip.Attributes.ArrowAttributes attr)
        {
            if (attr == null)
            {
                return;
            }

            TNLog.D("UpdateArrowImage! ");

            // Sets the arrow to the configured size, unswapped. UpdateArrowPosition may swap it
            // below for the side positions.
            if (attr.Size != null && !arrowImage.Size.EqualTo(attr.Size))
            {
                arrowImage.Size = tooltipAttrs.ArrowAttrs.Size;
            }

            // Only a non-null ArrowPosition in the block moves the arrow. OnUpdate copies the
            // field into the block, which makes this the usual case.
            if (attr.ArrowPosition != null)
            {
                arrowPosition = tooltipAttrs.ArrowAttrs.ArrowPosition;
                UpdateArrowPosition();
            }

            // The image is chosen even when the position did not change, since the URLs may have
            // changed.
            UpdateArrowImageResourceURL();

            arrowImage.RaiseToTop();
        }

        /// <summary>
        /// Update the Arrow image position
        /// </summary>
        private void UpdateArrowPosition()
        {
            // A non-null arrowRealPosition takes over, and this method then leaves the arrow
            // untouched.
            if (arrowRealPosition != null)
            {
                TNLog.D("arrowRealPosition is not null, GUI style is invalid.");
                return;
            }

            // Placement needs both the background size and the arrow size. Without either, the
            // arrow keeps its current position.
            if (tooltipAttrs == null || tooltipAttrs.BackgroundAttrs == null || tooltipAttrs.BackgroundAttrs.Size == null)
            {
                TNLog.D("tooltipAttrs, tooltipAttrs.BackgroundAttrs or tooltipAttrs.BackgroundAttrs.Size is null.");
                return;
            }

            if (tooltipAttrs.ArrowAttrs == null || tooltipAttrs.ArrowAttrs.Size == null)
            {
                TNLog.D("tooltipAttrs.ArrowAttrs or tooltipAttrs.ArrowAttrs.Size is null.");
                return;
            }

            TNLog.D("UpdateArrowPosition: " + arrowPosition + ".");

            float arrowX = 0f;
            float arrowY = 0f;

            // For the side positions the configured width becomes the height. An arrow set as
            // 40x20 is shown as 20x40 for LeftCenter or RightCenter.
            if (arrowPosition == ArrowImagePosition.LeftCenter || arrowPosition == ArrowImagePosition.RightCenter)
            {
                // Width and Height will be exchange if the rotation is user set.
                arrowImage.Size = new Size(tooltipAttrs.ArrowAttrs.Size.Height, tooltipAttrs.ArrowAttrs.Size.Width, 0f);
            }
            else
            {
                arrowImage.Size = new Size(tooltipAttrs.ArrowAttrs.Size.Width, tooltipAttrs.ArrowAttrs.Size.Height, 0f);
            }

            // Example with background 500x116, arrow 40x20, XOffset 10 and YOffset 5. BottomCenter
            // gives x=(500-40)/2=230 and y=116-20+5=101. TopRight gives x=500-40-10=450 and y=-5.
            // Top positions subtract YOffset, bottom positions add it.
            switch (arrowPosition)
            {
                case ArrowImagePosition.TopLeft:
                    arrowX = tooltipAttrs.ArrowAttrs.XOffset;
                    arrowY = -tooltipAttrs.ArrowAttrs.YOffset;
                    break;

                case ArrowImagePosition.TopCenter:
                    arrowX = (tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.Size.Width) / 2f;
                    arrowY = -tooltipAttrs.ArrowAttrs.YOffset;
                    break;

                case ArrowImagePosition.TopRight:
                    arrowX = tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.Size.Width - tooltipAttrs.ArrowAttrs.XOffset;
                    arrowY = -tooltipAttrs.ArrowAttrs.YOffset;
                    break;

                case ArrowImagePosition.BottomLeft:
                    arrowX = tooltipAttrs.ArrowAttrs.XOffset;
                    arrowY = tooltipAttrs.BackgroundAttrs.Size.Height - tooltipAttrs.ArrowAttrs.Size.Height + tooltipAttrs.ArrowAttrs.YOffset;
                    break;

                case ArrowImagePosition.BottomCenter:
                    arrowX = (tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.Size.Width) / 2f;
                    arrowY = tooltipAttrs.BackgroundAttrs.Size.Height - tooltipAttrs.ArrowAttrs.Size.Height + tooltipAttrs.ArrowAttrs.YOffset;
                    break;

                case ArrowImagePosition.BottomRight:
                    arrowX = tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.Size.Width - tooltipAttrs.ArrowAttrs.XOffset;
                    arrowY = tooltipAttrs.BackgroundAttrs.Size.Height - tooltipAttrs.ArrowAttrs.Size.Height + tooltipAttrs.ArrowAttrs.YOffset;
                    break;

                // This case uses the swapped size, 20x40 in the example. In LTR, x=-20+8=-12, so
                // the arrow sticks out past the left edge with 8 overlapping. In RTL it moves to
                // the right side at 500-8=492. Both cases give y=(116-40)/2=38.
                case ArrowImagePosition.LeftCenter:
                    if (uiDirection == UIDirection.LTR)
                    {
                        arrowX = (-arrowImage.Size.Width + 8f);
                    }
                    else
                    {
                        arrowX = (tooltipAttrs.BackgroundAttrs.Size.Width - 8f);
                    }
                    arrowY = (tooltipAttrs.BackgroundAttrs.Size.Height - arrowImage.Size.Height) / 2f;
                    break;

                case ArrowImagePosition.RightCenter:
                    if (uiDirection == UIDirection.LTR)
                    {
                        arrowX = (tooltipAttrs.BackgroundAttrs.Size.Width - 8f);
                    }
                    else
                    {
                        arrowX = (-arrowImage.Size.Width + 8f);
                    }
                    arrowY = (tooltipAttrs.BackgroundAttrs.Size.Height - arrowImage.Size.Height) / 2f;
                    break;
            }

            // Side arrows always use the top-left anchor, and their X was already computed for the
            // direction. The other positions keep the direction-based anchor, so X is negated in
            // RTL. TopRight's 450 becomes -450, measured from the top-right corner.
            if (arrowPosition == ArrowImagePosition.LeftCenter || arrowPosition == ArrowImagePosition.RightCenter)
            {
                arrowImage.PivotPoint = PivotPoint.TopLeft;
                arrowImage.ParentOrigin = ParentOrigin.TopLeft;
                arrowImage.Position = new Position(arrowX, arrowY, 0f);
            }
            else
            {
                arrowImage.Position = (uiDirection == UIDirection.LTR) ? new Position(arrowX, arrowY, 0f) : new Position(-arrowX, arrowY, 0f);
            }
        }

        /// <summary>
        /// Update the Arrow image source
        /// </summary>
        private void UpdateArrowImageResourceURL()
        {
            // Picks the arrow image for the current position and direction.
            if (tooltipAttrs == null || tooltipAttrs.ArrowAttrs == null)
            {
                TNLog.D("tooltipAttrs or tooltipAttrs.ArrowAttrs is null.");
                return;
            }

            TNLog.D("UpdateArrowImageResourceURL.");

            // Slot 1 serves top positions and slot 0 bottom positions. Slot 2 serves LeftCenter in
            // LTR and RightCenter in RTL, and slot 3 the reverse. A null slot leaves the current
            // image in place.
            switch (arrowPosition)
            {
                case ArrowImagePosition.TopLeft:
                case ArrowImagePosition.TopCenter:
                case ArrowImagePosition.TopRight:
                    if (tooltipAttrs.ArrowAttrs.ResourceUrl[1] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[1];
                    }
                    break;

                case ArrowImagePosition.BottomLeft:
                case ArrowImagePosition.BottomCenter:
                case ArrowImagePosition.BottomRight:
                    if (tooltipAttrs.ArrowAttrs.ResourceUrl[0] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[0];
                    }
                    break;

                case ArrowImagePosition.LeftCenter:
                    if (uiDirection == UIDirection.LTR && tooltipAttrs.ArrowAttrs.ResourceUrl[2] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[2];
                    }
                    else if (uiDirection == UIDirection.RTL && tooltipAttrs.ArrowAttrs.ResourceUrl[3] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[3];
                    }
                    else
                    {
                        /* default value */
                    }
                    break;

                case ArrowImagePosition.RightCenter:
                    if (uiDirection == UIDirection.LTR && tooltipAttrs.ArrowAttrs.ResourceUrl[3] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[3];
                    }
                    else if (uiDirection == UIDirection.RTL && tooltipAttrs.ArrowAttrs.ResourceUrl[2] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[2];
                    }
                    else
                    {
                        /* default value */
                    }
                    break;
            }
        }

        /// <summary>
        /// Update the position of Text
        /// </summary>
        private void UpdateTextAlignment()
        {
            // Lays out the text for the fixed-width path and updates BackgroundAttrs height.
            // UpdateSize then applies that height to the view.
            if (tooltipAttrs?.TextAttrs?.Size == null)
            {
                return;
            }

            float textWidth = 0f;
            float textStringWidth = textContent.NaturalSize.Width;

            // The background height is first reset to the user height or MinHeight.
            // AdjustTextHeight then grows it only as far as the current text needs, so shorter
            // text can shrink the tooltip again.
            tooltipAttrs.TextAttrs.Size.Height = textContent.NaturalSize.Height;
            if (tooltipAttrs.BackgroundAttrs?.Size != null && originalSize.Height != 0)
            {
                tooltipAttrs.BackgroundAttrs.Size.Height = originalSize.Height;
            }
            else if (tooltipAttrs.BackgroundAttrs?.Size != null)
            {
                tooltipAttrs.BackgroundAttrs.Size.Height = tooltipAttrs.MinHeight;
            }

            // Without an icon, the text box takes the full text width, centred. It switches to
            // Begin alignment once the single-line width is too wide. For example, a box 540 wide
            // with text naturally 700 wide wraps and is start-aligned.
            if (iconImage == null)
            {
                textWidth = tooltipAttrs.TextAttrs.Size.Width;
                if (textStringWidth.CompareTo(textWidth) > 0)
                {
                    textContent.HorizontalAlignment = HorizontalAlignment.Begin;
                    textContent.VerticalAlignment = VerticalAlignment.Center;
                }
                else
                {
                    textContent.HorizontalAlignment = HorizontalAlignment.Center;
                    textContent.VerticalAlignment = VerticalAlignment.Center;
                }
                textContent.ParentOrigin = ParentOrigin.Center;
                textContent.PivotPoint = PivotPoint.Center;
            }
            else
            {
                // With an icon, the box narrows by the icon width and shifts past it from the
                // start edge. TextAttrs width 540, icon 48 and Position.X 30 give width 492, at X
                // 78 in LTR or -78 in RTL.
                textWidth = tooltipAttrs.TextAttrs.Size.Width - iconImage.Size.Width;
                float newTextX = tooltipAttrs.TextAttrs.Position.X + iconImage.Size.Width;
                textContent.HorizontalAlignment = HorizontalAlignment.Begin;
                textContent.VerticalAlignment = VerticalAlignment.Center;
                textContent.ParentOrigin = (uiDirection == UIDirection.LTR) ? ParentOrigin.CenterLeft : ParentOrigin.CenterRight;
                textContent.PivotPoint = (uiDirection == UIDirection.LTR) ? PivotPoint.CenterLeft : PivotPoint.CenterRight;
                textContent.Position = (uiDirection == UIDirection.LTR) ? new Position(newTextX, 0f, 0f) : new Position(-newTextX, 0f, 0f);
            }

            // Sets textHeight for this width and may raise the background height.
            AdjustTextHeight(textWidth, textStringWidth);

            // The label is resized only when the computed size differs.
            Size textSize = new Size(textWidth, textHeight, 0f);
            if (!textContent.Size.EqualTo(textSize))
            {
                textContent.Size = textSize;
            }
        }

        /// <summary>
        /// Ajust the text height
        /// </summary>
        private void AdjustTextHeight(float textWidth, float textStringWidth)
        {
            // A zero width is skipped, and textHeight keeps its previous value.
            if (textWidth == 0)
            {
                return;
            }

            // GetHeightForWidth gives the wrapped height of the label at this width.
            textHeight = textContent.GetHeightForWidth(textWidth);

            // The background grows by the text height beyond one natural line. With MinHeight 116,
            // a natural height of 40 and a wrapped height of 80, height is 156. It is applied only
            // if it exceeds the current height, so a user height of 200 stays.
            float height = tooltipAttrs.MinHeight + textHeight - textContent.NaturalSize2D.Height;
            if (tooltipAttrs.BackgroundAttrs?.Size != null && height > tooltipAttrs.BackgroundAttrs.Size.Height)
            {
                tooltipAttrs.BackgroundAttrs.Size.Height = height;
            }
        }

        /// <summary>
        /// Update the size of Tooltip
        /// </summary>
        private void UpdateSize()
        {
            // Copies the computed background size onto the tooltip and the background view.
            if (tooltipAttrs?.BackgroundAttrs?.Size == null)
            {
                return;
            }

            // A new Size is built, so later writes to BackgroundAttrs.Size do not reach the views.
            // Setting base.Size instead of the Size property leaves originalSize holding the
            // user's value.
            Size backgroundSize = new Size(tooltipAttrs.BackgroundAttrs.Size.Width, tooltipAttrs.BackgroundAttrs.Size.Height, 0f);

            backgroundImage.Size = backgroundSize;
            if (!base.Size.EqualTo(backgroundSize))
            {
                base.Size = backgroundSize;
            }
        }

        /// <summary>
        /// The width is natural in this function
        /// </summary>
        private void NaturalWidth()
        {
            // Sizes the tooltip around its text. IsNaturalWidth, Text, IconSize and OnUpdate call
            // it.
            TNLog.I("NaturalWidth");

            // Before the first OnUpdate there are no attributes, so the tooltip is collapsed to
            // zero size.
            if (tooltipAttrs == null)
            {
                TNLog.I("tooltipAttrs = null");
                base.Size2D = new Size2D(0, 0);
                return;
            }

            // Resets the height to the user value or MinHeight, as in UpdateTextAlignment.
            if (originalSize.Height != 0)
            {
                tooltipAttrs.BackgroundAttrs.Size.Height = originalSize.Height;
            }
            else
            {
                tooltipAttrs.BackgroundAttrs.Size.Height = tooltipAttrs.MinHeight;
            }

            if (textContent.Text != null && tooltipAttrs?.TextAttrs?.Size != null)
            {
                float textStringWidth = textContent.NaturalSize.Width;
                // Starts from the single-line height. AdjustTextHeight replaces it only when the
                // text must wrap.
                textHeight = textContent.NaturalSize2D.Height;

                // Example with margin 60 and TextMaxLength 902. Text 300 wide makes a background
                // 360 wide, or 408 with a 48-wide icon. Text 1200 wide is capped at 902 and wraps,
                // giving a background 962 wide (1010 with the icon) and a taller height.
                if (textStringWidth.CompareTo(tooltipAttrs.TextMaxLength) > 0)
                {
                    AdjustTextHeight(tooltipAttrs.TextMaxLength, textStringWidth);

                    Size textSize = new Size(tooltipAttrs.TextMaxLength, textHeight, 0f);
                    if (!textContent.Size.EqualTo(textSize))
                    {
                        textContent.Size = textSize;
                    }

                    tooltipAttrs.BackgroundAttrs.Size.Width = margin + tooltipAttrs.TextMaxLength;
                    if (tooltipAttrs.IconAttrs?.Size != null)
                    {
                        tooltipAttrs.BackgroundAttrs.Size.Width = margin + tooltipAttrs.TextMaxLength + tooltipAttrs.IconAttrs.Size.Width;
                    }
                }
                else
                {
                    // The text box takes exactly the natural size of the text. The label is
                    // resized only if its width differs.
                    tooltipAttrs.TextAttrs.Size = new Size(textStringWidth, textHeight, 0f);
                    if (!textContent.Size.Width.Equals(tooltipAttrs.TextAttrs.Size.Width))
                    {
                        textContent.Size = new Size(tooltipAttrs.TextAttrs.Size.Width, textHeight, 0f);
                    }

                    tooltipAttrs.BackgroundAttrs.Size.Width = margin + textStringWidth;
                    if (tooltipAttrs.IconAttrs?.Size != null)
                    {
                        tooltipAttrs.BackgroundAttrs.Size.Width = margin + textStringWidth + tooltipAttrs.IconAttrs.Size.Width;
                    }
                }

                // Applies the widened background only after its width has been set above.
                UpdateSize();

                // Without an icon the text is centred in the tooltip. With an icon it is
                // start-aligned past the icon, offset as in UpdateTextAlignment.
                if (iconImage == null)
                {
                    textContent.HorizontalAlignment = HorizontalAlignment.Center;
                    textContent.VerticalAlignment = VerticalAlignment.Center;
                    textContent.ParentOrigin = ParentOrigin.Center;
                    textContent.PivotPoint = PivotPoint.Center;
                }
                else
                {
                    float newTextX = tooltipAttrs.TextAttrs.Position.X + iconImage.Size.Width;
                    textContent.HorizontalAlignment = HorizontalAlignment.Begin;
                    textContent.VerticalAlignment = VerticalAlignment.Center;
                    textContent.ParentOrigin = (uiDirection == UIDirection.LTR) ? ParentOrigin.CenterLeft : ParentOrigin.CenterRight;
                    textContent.PivotPoint = (uiDirection == UIDirection.LTR) ? PivotPoint.CenterLeft : PivotPoint.CenterRight;
                    textContent.Position = (uiDirection == UIDirection.LTR) ? new Position(newTextX, 0f, 0f) : new Position(-newTextX, 0f, 0f);
                }
            }
        }

        /// <summary>
        /// Relayout parameters of textContent when UIDirection change.
        /// </summary>
        private void RelayoutTextContent()
        {
            // Only start-aligned text next to an icon moves. It is re-anchored to the new start
            // edge, and its X is negated because it was measured from the old edge. Centred text
            // needs no change.
            if (textContent != null && textContent.HorizontalAlignment == HorizontalAlignment.Begin)
            {
                if (iconImage != null)
                {
                    textContent.ParentOrigin = (uiDirection == UIDirection.LTR) ? ParentOrigin.CenterLeft : ParentOrigin.CenterRight;
                    textContent.PivotPoint = (uiDirection == UIDirection.LTR) ? PivotPoint.CenterLeft : PivotPoint.CenterRight;

                    if (textContent.Position != null)
                    {
                        textContent.Position = new Position(-textContent.Position.X, textContent.Position.Y, 0f);
                    }
                }
            }
            else if (textContent != null && textContent.HorizontalAlignment == HorizontalAlignment.End)
            {
                // End-aligned text next to an icon is anchored at the left centre and has its X
                // negated.
                if (iconImage != null)
                {
                    textContent.ParentOrigin = ParentOrigin.CenterLeft;
                    textContent.PivotPoint = PivotPoint.CenterLeft;

                    if (textContent.Position != null)
                    {
                        textContent.Position = new Position(-textContent.Position.X, textContent.Position.Y, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// Relayout parameters of iconImage when UIDirection change.
        /// </summary>
        private void RelayoutIconImage()
        {
            // Mirrors the icon. X 20 from the left anchor in LTR becomes -20 from the right anchor
            // in RTL, and Y is kept.
            if (iconImage != null && iconImage.Position != null)
            {
                iconImage.Position = new Position(-iconImage.Position.X, iconImage.Position.Y, 0f);
                iconImage.ParentOrigin = (uiDirection == UIDirection.LTR) ? ParentOrigin.CenterLeft : ParentOrigin.CenterRight;
                iconImage.PivotPoint = (uiDirection == UIDirection.LTR) ? PivotPoint.CenterLeft : PivotPoint.CenterRight;
            }
        }

        /// <summary>
        /// Relayout parameters of arrowImage when UIDirection change.
        /// </summary>
        private void RelayoutArrowImage()
        {
            // Recomputes or mirrors the arrow for the new direction and reselects the side-arrow
            // image.
            if (arrowImage == null)
            {
                return;
            }

            float arrowX = 0f;
            float arrowY = 0f;

            switch (arrowPosition)
            {
                // Side arrows are recomputed from scratch with the top-left anchor. The slot
                // choice is the same as in UpdateArrowImageResourceURL.
                case ArrowImagePosition.LeftCenter:
                    arrowImage.ParentOrigin = ParentOrigin.TopLeft;
                    arrowImage.PivotPoint = PivotPoint.TopLeft;

                    if (uiDirection == UIDirection.LTR && tooltipAttrs?.ArrowAttrs?.ResourceUrl[2] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[2];
                    }
                    else if (uiDirection == UIDirection.RTL && tooltipAttrs?.ArrowAttrs?.ResourceUrl[3] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[3];
                    }
                    else
                    {
                        /* default value */
                    }

                    // Here the X offset comes from YOffset plus 5. With arrow width 20 and YOffset
                    // 5, LTR gives -20+5+5=-10, and RTL on a 500-wide background gives
                    // 500-5-5=490.
                    if (uiDirection == UIDirection.LTR && tooltipAttrs?.ArrowAttrs != null)
                    {
                        arrowX = (-arrowImage.Size.Width + tooltipAttrs.ArrowAttrs.YOffset + 5f);
                    }
                    else if (uiDirection == UIDirection.RTL && tooltipAttrs?.BackgroundAttrs?.Size != null && tooltipAttrs?.ArrowAttrs != null)
                    {
                        arrowX = (tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.YOffset - 5f);
                    }
                    else
                    {
                        /* default value */
                    }

                    // Vertically centred as in UpdateArrowPosition. Without a background size, Y
                    // stays 0.
                    if (tooltipAttrs?.BackgroundAttrs?.Size != null)
                    {
                        arrowY = (tooltipAttrs.BackgroundAttrs.Size.Height - arrowImage.Size.Height) / 2f;
                    }
                    break;

                // The mirror of LeftCenter. The LTR and RTL formulas and image slots are swapped.
                case ArrowImagePosition.RightCenter:
                    arrowImage.ParentOrigin = ParentOrigin.TopLeft;
                    arrowImage.PivotPoint = PivotPoint.TopLeft;

                    if (uiDirection == UIDirection.LTR && tooltipAttrs?.ArrowAttrs?.ResourceUrl[3] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[3];
                    }
                    else if (uiDirection == UIDirection.RTL && tooltipAttrs?.ArrowAttrs?.ResourceUrl[2] != null)
                    {
                        arrowImage.ResourceUrl = tooltipAttrs.ArrowAttrs.ResourceUrl[2];
                    }
                    else
                    {
                        /* default value */
                    }

                    // LTR puts the arrow at the right edge, at 500-5-5=490 in the example. RTL
                    // puts it at the left, at -10.
                    if (uiDirection == UIDirection.LTR && tooltipAttrs?.BackgroundAttrs?.Size != null && tooltipAttrs?.ArrowAttrs != null)
                    {
                        arrowX = (tooltipAttrs.BackgroundAttrs.Size.Width - tooltipAttrs.ArrowAttrs.YOffset - 5f);
                    }
                    else if (uiDirection == UIDirection.RTL && tooltipAttrs?.ArrowAttrs != null)
                    {
                        arrowX = (-arrowImage.Size.Width + tooltipAttrs.ArrowAttrs.YOffset + 5f);
                    }
                    else
                    {
                        /* default value */
                    }

                    if (tooltipAttrs?.BackgroundAttrs?.Size != null)
                    {
                        arrowY = (tooltipAttrs.BackgroundAttrs.Size.Height - arrowImage.Size.Height) / 2f;
                    }
                    break;

                // Top and bottom positions, and a null position, are re-anchored to the new top
                // corner. X is negated and Y kept, so -450 in RTL becomes 450 in LTR.
                default:
                    arrowImage.ParentOrigin = (uiDirection == UIDirection.LTR) ? ParentOrigin.TopLeft : ParentOrigin.TopRight;
                    arrowImage.PivotPoint = (uiDirection == UIDirection.LTR) ? PivotPoint.TopLeft : PivotPoint.TopRight;

                    if (arrowImage.Position != null)
                    {
                        arrowX = -arrowImage.Position.X;
                        arrowY = arrowImage.Position.Y;
                    }
                    break;
            }

            // Always applied. A side case without attributes therefore ends at X 0.
            arrowImage.Position = new Position(arrowX, arrowY, 0f);
        }
    }
}
