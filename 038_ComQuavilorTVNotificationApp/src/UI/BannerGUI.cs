/*
 * Assembles one notification banner as a vertical stack of sections chosen from the notification.
 * The sections are a basic row with an icon and text, a rich section, an addition section for
 * paired notifications, and a button area that every banner gets. Each section has its own layout,
 * filled by a helper object: BannerContent, RichView, AdditionView or ButtonContent. The
 * constructor builds the sections in order, so their order from top to bottom follows the order of
 * the Add calls. Calls from outside about video, post-show and rotation are forwarded to RichView
 * and do nothing when there is no rich section.
 */
using TFComponent = Tizen.TV.FLUX.Component;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    public class BannerGUI : TFComponent.Layout
    {
        private TFComponent.Layout iconAreaLayout = null;
        private TFComponent.Layout contentAreaLayout = null;

        private TFComponent.Layout richLayout = null;
        private TFComponent.Layout additionLayout = null;
        private TFComponent.Layout btnLayout = null;

        /// <summary>
        /// These fields are public so callers can update a section in place, and each stays null
        /// when its section is not built for the notification.
        /// </summary>
        public BannerIcon icon = null;
        public BannerContent content = null;
        public RichView richContent = null;
        public AdditionView additionView = null;
        public ButtonContent btnContent = null;

        /// <summary>
        /// The helpers are disposed before the section layouts they fill, and the base Layout is
        /// disposed last.
        /// </summary>
        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            icon?.UnparentAndDispose();
            btnContent?.Dispose();
            additionView?.Dispose();
            content?.Dispose();
            richContent?.Dispose();
            contentAreaLayout?.UnparentAndDispose();
            iconAreaLayout?.UnparentAndDispose();
            basicLayout?.UnparentAndDispose();
            additionLayout?.UnparentAndDispose();
            richLayout?.UnparentAndDispose();
            btnLayout?.UnparentAndDispose();

            icon = null;
            btnContent = null;
            additionView = null;
            content = null;
            richContent = null;
            contentAreaLayout = null;
            iconAreaLayout = null;
            basicLayout = null;
            additionLayout = null;
            richLayout = null;

            base.Dispose(type);
            return;
        }

        // for icon and content
        private void CreateIconAndContent(Models.NotificationInfo notification)
        {
            // left area : image
            iconAreaLayout = new TFComponent.Layout(TFComponent.LayoutTypes.FlexV) { UnitSizeWidth = 6, UnitSizeHeight = 5 };
            // The icon column is 6 units wide, so together with the 38-unit content column the row
            // measures 44 units, the same width given to the addition and button sections.
            iconAreaLayout.LayoutParam.HeightResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
            iconAreaLayout.LayoutParam.Align = TFComponent.Aligns.TopCenter;
            basicLayout.Add(iconAreaLayout);

            icon = new BannerIcon();
            iconAreaLayout.Add(icon);

            // Load Icon image
            if (notification.IsPair && notification.GetPairInfo.IsLoading)
            {
                // A paired notification that is still loading shows a loading indicator, and no
                // icon path is set.
                icon.EnableLoading = true;
                icon.DisableResourceSet();
            }
            else
            {
                icon.ResourceUrl = notification.IconPath;
            }

            contentAreaLayout = new TFComponent.Layout(TFComponent.LayoutTypes.FlexV) { UnitSizeWidth = 38 };
            contentAreaLayout.LayoutParam.HeightResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
            contentAreaLayout.LayoutParam.Align = TFComponent.Aligns.LeftCenter;
            contentAreaLayout.LayoutParam.Padding.Bottom = 0;

            // BannerContent takes contentAreaLayout as its root and fills it before the column is
            // added to the row.
            content = new BannerContent(contentAreaLayout);
            content.Create(notification);
            basicLayout.Add(contentAreaLayout);
        }

        /// <summary>
        /// Horizontal row holding the icon and the content; it must exist before
        /// CreateIconAndContent runs, and the constructor creates it first.
        /// </summary>
        private TFComponent.Layout basicLayout = null;      // icon & contents & additional

        // for rich
        public BannerGUI(Models.NotificationInfo notification) : base(TFComponent.LayoutTypes.FlexV)
        {
            // uses layout padding
            LayoutParam.Padding.Top = 3;
            // The banner has three units of padding on each side and wraps its content in both
            // directions.
            LayoutParam.Padding.Bottom = 3;
            LayoutParam.Padding.Left = 3;
            LayoutParam.Padding.Right = 3;
            LayoutParam.ItemGap = 0;
            LayoutParam.Align = TFComponent.Aligns.Center;
            LayoutParam.WidthResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
            LayoutParam.HeightResizePolicy = TFComponent.ResizePolicyTypes.Wrap;

            // The basic row is built for every type except Rich and ImageOnly, and also for pair
            // type 3 even then, so such a banner shows both the basic row and the rich section.
            if ((notification.IsPair && notification.GetPairInfo.PairType == 3) ||
                (notification.BannerType != Models.BannerViewType.Rich && notification.BannerType != Models.BannerViewType.ImageOnly))
            {
                NotiLogger.Info("title icon and title/description");
                basicLayout = new TFComponent.Layout(TFComponent.LayoutTypes.Linear);
                basicLayout.LayoutParam.ItemGap = 0;
                basicLayout.LayoutParam.WidthResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
                basicLayout.LayoutParam.HeightResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
                Add(basicLayout);
                CreateIconAndContent(notification);
            }

            // RichView fills richLayout and is relaid out right after it is created.
            if (notification.BannerType == Models.BannerViewType.Rich || notification.BannerType == Models.BannerViewType.ImageOnly)
            {
                NotiLogger.Info("rich content");
                richLayout = new TFComponent.Layout(TFComponent.LayoutTypes.FlexV);
                richLayout.LayoutParam.ItemGap = 0;
                richLayout.LayoutParam.WidthResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
                richLayout.LayoutParam.HeightResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
                Add(richLayout);

                richContent = new RichView(richLayout);
                richContent.Create(notification);
                richContent.UpdateLayout();
            }

            // Additional info of paired notifications gets its own 44-unit section here, and
            // BannerContent skips it for pairs, so it appears only once.
            if (notification.IsPair && notification.HasAdditionInfo)
            {
                NotiLogger.Info(notification.AdditionMessage ?? "");
                additionLayout = new TFComponent.Layout(TFComponent.LayoutTypes.FlexV);
                additionLayout.LayoutParam.ItemGap = 0;

                additionLayout.LayoutParam.WidthResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
                additionLayout.LayoutParam.HeightResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
                additionLayout.UnitSizeWidth = 44;
                Add(additionLayout);

                additionView = new AdditionView(additionLayout);
                additionView.Create(notification);
                additionView.UpdateLayout();
            }
            // The button area is added last, so it sits at the bottom of the stack.
            CreateButtonContent(notification);

            // A single relayout runs after all sections are added.
            UpdateLayout();
        }

        private void CreateButtonContent(Models.NotificationInfo notification)
        {
            btnLayout = new TFComponent.Layout(TFComponent.LayoutTypes.FlexV) { UnitSizeWidth = 44 };
            btnLayout.LayoutParam.WidthResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
            btnLayout.LayoutParam.HeightResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
            btnLayout.LayoutParam.Align = TFComponent.Aligns.RightCenter;

            btnContent = new ButtonContent(btnLayout);
            btnContent.Create(notification);

            Add(btnLayout);
        }

        /// <summary>
        /// RequestHideVideoView
        /// </summary>
        public void RequestHideVideoView()
        {
            // The null-conditional call makes this forward, like the two below it, do nothing for
            // banners without a rich section.
            richContent?.RequestHideVideo();
        }

        /// <summary>
        /// ProcessContentPostShow
        /// </summary>
        public void ProcessContentPostShow(Models.NotificationInfo notification)
        {
            richContent?.ProcessPostShow(notification);
        }

        public void OnWindowRotated()
        {
            richContent?.OnWindowRotated();
        }
    }
}
