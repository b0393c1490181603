/*
 * Builds, replaces and tears down the visual parts of a rich notification banner inside one
 * layout. Create clears an already populated layout and then lays out a title, one media element
 * (a video, a frame animation or a still image) and a description, in that vertical order. All
 * parts are kept in properties so that ClearAll can stop and dispose each one and drop RootLayout;
 * later creation steps then build a fresh linear layout on demand. The caller drives the rest of
 * the life cycle: ProcessPostShow starts a frame animation after the banner is shown,
 * RequestHideVideo hides the video, OnWindowRotated repositions it and Dispose releases
 * everything.
 */
using System;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.UI.Components;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Notification = Com.Quavilor.TV.NotificationApp.Models.NotificationInfo;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    public class RichView : IDisposable
    {
        /// <summary>
        /// The RootLayout property contains all the layout where the notification will be created.
        /// </summary>
        public Layout RootLayout { get; set; } = null;

        /// <summary>
        /// Thumbnail image of the rich notification banner
        /// </summary>
        private ImageBox Thumbnail { get; set; } = null;

        /// <summary>
        /// FrameImage for ImageOnly type banner.
        /// </summary>
        private FrameImageBox FrameImage { get; set; } = null;
        /// <summary>
        /// VideoPlayer of the rich notification banner
        /// </summary>
        private RichVideo Video { get; set; } = null;

        /// <summary>
        /// Title of the rich notification banner
        /// </summary>
        private TextBox TitleText { get; set; } = null;

        /// <summary>
        /// Description of the rich notification banner
        /// </summary>
        private TextBox DescriptionText { get; set; } = null;

        /// <summary>
        /// Only stores the caller's layout; nothing is added until Create runs.
        /// </summary>
        public RichView(Layout bgFlexVLayout)
        {
            if (bgFlexVLayout is null)
                throw new ArgumentNullException("argument is null");

            RootLayout = bgFlexVLayout;
        }

        /// <summary>
        /// ClearAll also disposes RootLayout, so the layout passed to the constructor does not
        /// survive disposal.
        /// </summary>
        public void Dispose()
        {
            ClearAll();
        }

        /// <summary>
        /// Creates the contents of the rich notification to the view object
        /// </summary>
        public void Create(Notification notification)
        {
            if (notification is null)
                return;

            // A layout with no children is reused as it is. A populated one is disposed with all
            // its parts, leaving RootLayout null. For example, the first Create fills the
            // constructor's layout; a second Create finds children there, clears it, and the new
            // parts go into a layout built by CreateRichLayout.
            if (RootLayout != null && RootLayout.ChildCount != 0)
                ClearAll();

            CreateRichContents(notification);
        }

        /// <summary>
        /// Create the layout to be added
        /// </summary>
        private void CreateRichLayout()
        {
            // Sizes the new layout to fill its parent, centres its items and sets zero item gap
            // and bottom padding, so the children stack with no spacing.
            RootLayout = new Layout(LayoutTypes.Linear);
            RootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            RootLayout.LayoutParam.Align = Aligns.Center;
            RootLayout.LayoutParam.Padding.Bottom = 0;
            RootLayout.LayoutParam.ItemGap = 0;
        }

        /// <summary>
        /// Creates the thumbnail to the view object
        /// </summary>
        private void CreateThumbnail(Notification notification)
        {
            // Thumbnails are made only for Rich banners; any other type logs a warning and adds
            // nothing.
            if (notification.BannerType != BannerViewType.Rich)
            {
                NotiLogger.Warn("trying to create a thumbnail on " + notification.BannerType.ToString());
            }
            else if (String.IsNullOrEmpty(notification.ThumbnailPath) || String.IsNullOrWhiteSpace(notification.ThumbnailPath))
            {
                NotiLogger.Warn("Invalid url");
            }
            else
            {
                NotiLogger.Info("CreateThumbnail " + notification.ThumbnailPath);

                if (RootLayout is null)
                    this.CreateRichLayout();

                // The width is 44 units and the height depends on pairing: 23 for a paired
                // notification, which has no title or description, and 25 otherwise.
                Thumbnail = new ImageBox()
                {
                    Name = "thumbnail",
                    UnitSize = new UnitSize(44, notification.IsPair ? 23 : 25),
                    ResourceUrl = notification.ThumbnailPath,
                    ScaleType = ImageBox.ScaleTypes.Fill
                };
                RootLayout.Add(Thumbnail);
            }
        }

        /// <summary>
        /// Creates the FrameImage to the view object
        /// </summary>
        private void CreateFrameImage(Notification.ImageOnlyInfo imageOnlyInfo)
        {
            if (RootLayout is null)
                this.CreateRichLayout();

            // The frame image and the still thumbnail share one slot, so any earlier one of either
            // kind is disposed first.
            if (FrameImage != null)
            {
                FrameImage.UnparentAndDispose();
                FrameImage = null;
            }

            if (Thumbnail != null)
            {
                Thumbnail.UnparentAndDispose();
                Thumbnail = null;
            }

            if (imageOnlyInfo.IsFrameImage)
            {
                // A folder with a file list takes priority over a JSON path. Each full path is the
                // folder string joined directly to a file name with no separator added, so "dir/"
                // plus "a.png" gives "dir/a.png".
                if (imageOnlyInfo.ArrayFolder != null && imageOnlyInfo.ArrayFiles != null)
                {
                    string[] fullpaths = new string[imageOnlyInfo.ArrayFiles.Length];
                    for (int i = 0; i < fullpaths.Length; ++i)
                    {
                        fullpaths[i] = imageOnlyInfo.ArrayFolder + imageOnlyInfo.ArrayFiles[i];
                    }
                    FrameImage = new FrameImageBox()
                    {
                        Name = "thumbnail",
                        ImageArray = fullpaths,
                        UnitSize = new UnitSize(44, 18),
                        ScaleType = FrameImageBox.ScaleTypes.Fill,
                        LiteAnimationOff = false
                    };
                }
                else if (imageOnlyInfo.JsonUrl != null)
                {
                    FrameImage = new FrameImageBox()
                    {
                        Name = "thumbnail",
                        JsonFilePath = imageOnlyInfo.JsonUrl,
                        UnitSize = new UnitSize(44, 18),
                        ScaleType = FrameImageBox.ScaleTypes.Fill,
                        LiteAnimationOff = false
                    };
                }
                else
                {
                    // This exception is not caught here or in Create, so it reaches Create's
                    // caller; no media element is added, although a title may already have been
                    // added.
                    throw new ArgumentNullException("wrong frameimage set : all null !");
                }
                // The animation is only added here; ProcessPostShow starts it.
                RootLayout.Add(FrameImage);
            }
            else
            {
                // A non-frame image-only entry becomes a static image 18 units high, the same
                // height as the frame animation.
                Thumbnail = new ImageBox()
                {
                    Name = "thumbnail",
                    UnitSize = new UnitSize(44, 18),
                    ResourceUrl = imageOnlyInfo.Url,
                    ScaleType = ImageBox.ScaleTypes.Fill
                };
                RootLayout.Add(Thumbnail);
            }
        }

        /// <summary>
        /// Creates the Video to the view object
        /// </summary>
        private void CreateVideo(Notification notification)
        {
            if (notification is null || notification.VideoInfo is null)
                return;

            if (notification.BannerType != BannerViewType.Rich)
            {
                NotiLogger.Warn("trying to create a thumbnail on " + notification.BannerType.ToString());
            }
            else
            {
                if (RootLayout is null)
                    this.CreateRichLayout();

                // The video reuses the thumbnail path as its thumbnail URL and takes the same 44
                // by 25 unit slot that an unpaired thumbnail uses.
                Video = new RichVideo(notification.VideoInfo, false)
                {
                    Name = "video",
                    ThumbnailUrl = notification.ThumbnailPath,
                    UnitSize = new UnitSize(44, 25)
                };

                RootLayout.Add(Video);
                // The layout pass runs before Start, so the video has been placed in the layout by
                // the time playback begins.
                RootLayout.UpdateLayout();
                Video.Start();
            }
        }

        /// <summary>
        /// Creates the TitleText to the view object
        /// </summary>
        private void CreateTitleText(string title)
        {
            NotiLogger.Info("CreateTitleText " + title);

            if (RootLayout is null)
                CreateRichLayout();

            // An existing title box is kept and only its text is replaced; ClearAll nulls it, so
            // each Create that clears the layout builds a new one.
            if (TitleText is null)
            {
                // The title is 5 units high in T24 and centred vertically; the description below
                // is 4 units in T20 and aligned to the top.
                TitleText = new TextBox(@"C_TextBoxMultiLine_01")
                {
                    Name = "Title",
                    UnitSize = new UnitSize(38, 5),
                    PointSize = Constant.T24,
                    OverflowOption = TextBox.OverFlowOption4,
                    ThemeTextColorPreset = "CP_Info1100",
                    TextWeight = "QuavilorOneUI_600", //T24 need to treat as Bold
                    VerticalAlign = Tizen.NUI.VerticalAlignment.Center,
                };
                RootLayout.Add(TitleText);
            }
            TitleText.Text = title;
        }

        /// <summary>
        /// Creates the DescriptionText to the view object
        /// </summary>
        private void CreateDescriptionText(string description)
        {
            NotiLogger.Info("CreateDescriptionText " + description);

            if (RootLayout is null)
                CreateRichLayout();

            // The description box is reused in the same way as the title box.
            if (DescriptionText is null)
            {
                DescriptionText = new TextBox(@"C_TextBoxMultiLine_01")
                {
                    Name = "Description",
                    UnitSize = new UnitSize(38, 4),
                    PointSize = Constant.T20,
                    OverflowOption = TextBox.OverFlowOption4,
                    ThemeTextColorPreset = "CP_Info1100",
                    TextWeight = "QuavilorOneUI_500",
                    VerticalAlign = Tizen.NUI.VerticalAlignment.Top
                };
                RootLayout.Add(DescriptionText);
            }
            DescriptionText.Text = description;
        }

        /// <summary>
        /// Creates the rich contents in the form of rich notification banner
        /// </summary>
        private void CreateRichContents(Notification notification)
        {
            // Paired notifications get media only, with no title or description.
            if (!notification.IsPair)
                CreateTitleText(notification.TitleText);

            //check video first
            if (notification.IsVideoNotification)
            {
                // When video cannot play, this returns before the description and the final layout
                // update, so the banner holds only the title.
                if (!SystemConfig.IsVideoPlayable)
                {
                    NotiLogger.Error("Video is not supported by spec!");
                    return;
                }
                // While the NotiCenterHome view exists, a still thumbnail stands in for the video.
                // CreateThumbnail still requires a Rich banner, otherwise the slot stays empty.
                if ((ViewManager.Instance.GetView("NotiCenterHome") != null)) //NotiCenter Home is visible.
                {
                    NotiLogger.Info("Video can not be provided in case of NotiCenter state");
                    CreateThumbnail(notification);
                }
                else
                {
                    NotiLogger.Error("Video is playing in Landscape Mode");
                    CreateVideo(notification);
                }
            }
            else if (notification.HasImageOnlyInfo)
            {
                // Image-only info is used whatever the banner type, unlike the thumbnail and video
                // paths.
                CreateFrameImage(notification.GetImageOnlyInfo);
            }
            else
            {
                CreateThumbnail(notification);
            }

            if (!notification.IsPair)
                CreateDescriptionText(notification.DescriptionText);

            // RootLayout can still be null here, for example after a clear followed by a paired
            // notification for which no thumbnail was created.
            RootLayout?.UpdateLayout();
        }

        /// <summary>
        /// Clears all of the layouts and thumbnails in the view object
        /// </summary>
        private void ClearAll()
        {
            // Children are disposed before RootLayout, and each reference is nulled so that later
            // Create steps rebuild the parts instead of reusing disposed ones.
            if (TitleText != null)
            {
                TitleText.UnparentAndDispose();
                TitleText = null;
            }

            if (DescriptionText != null)
            {
                DescriptionText.UnparentAndDispose();
                DescriptionText = null;
            }

            if (FrameImage != null)
            {
                // The animation is stopped with the Discard end action before it is disposed.
                FrameImage.Stop(FrameImageBox.EndActions.Discard);
                FrameImage.UnparentAndDispose();
                FrameImage = null;
            }

            if (Thumbnail != null)
            {
                Thumbnail.UnparentAndDispose();
                Thumbnail = null;
            }

            if (Video != null)
            {
                Video.UnparentAndDispose();
                Video = null;
            }

            if (RootLayout != null)
            {
                RootLayout.UnparentAndDispose();
                RootLayout = null;
            }
        }

        /// <summary>
        /// Assumes RootLayout is set; after Dispose or a clear with nothing rebuilt, it is null and
        /// this call throws.
        /// </summary>
        internal void UpdateLayout()
        {
            RootLayout.UpdateLayout();
        }

        public void RequestHideVideo()
        {
            if (Video != null && Video.videoView != null)
            {
                // Moves the video surface to the right edge of the window and shrinks it to one
                // pixel before hiding it. With a 1920-pixel-wide window it goes to (1920, 0) at 1
                // by 1.
                Video.videoView.Position2D = new Tizen.NUI.Position2D(Tizen.NUI.Window.Instance.Size.Width, 0);
                Video.videoView.Size2D = new Tizen.NUI.Size2D(1, 1);
                Video.videoView.Hide();
            }
        }

        public void ProcessPostShow(Notification notification)
        {
            NotiLogger.Error("content post show");
            // Only an ImageOnly banner whose info produced a frame animation plays here; a static
            // image or any other banner type does nothing.
            if (notification.BannerType == BannerViewType.ImageOnly && FrameImage != null)
            {
                NotiLogger.Error("play frame image");
                FrameImage.Play();
            }
        }

        public void OnWindowRotated()
        {
            // Does nothing when no video was created.
            Video?.UpdateVideoPosition();
        }
    }
}
