/*
 * Builds and refreshes the text and progress widgets of one notification banner inside a root
 * layout supplied by the caller. Create picks the widgets from the banner type. Progress banners
 * get a title, a description and a progress bar with a caption. Every other type gets a title, a
 * description and, optionally, a PIN or additional-info line. The widgets sit in two child layouts
 * that the first Create* helper to run builds lazily and that join the root last. Update patches
 * the widgets in place or rebuilds them on a type change, and reports whether a relayout is
 * needed.
 */
using System;
using TFComponent = Tizen.TV.FLUX.Component;
using TConstant = Tizen.TV.FLUX.Component.Constant;
using Tizen.NUI;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    public class BannerContent : IDisposable
    {
        /// <summary>
        /// Selects the style of the optional third text line: PinCode gives a large single-line
        /// box, and AdditionInfo gives a multi-line box at the description's size.
        /// </summary>
        public enum ExtraTextType
        {
            PinCode = 0,         // PIN code
            AdditionInfo = 1,    // additional information
        }

        /// <summary>
        /// Once assigned, this object owns the layout: Dispose disposes it, and Create adds
        /// textLayout and progressLayout into it.
        /// </summary>
        public TFComponent.Layout RootLayout { get; set; } = null; // set from outside
        /// <summary>
        /// Vertical layout for the title, description, extra text and timestamp, built on demand by
        /// whichever Create*Text or CreateTimestamp call runs first.
        /// </summary>
        public TFComponent.Layout textLayout = null;
        /// <summary>
        /// Vertical layout for the progress bar and its caption, built only for progress banners.
        /// </summary>
        public TFComponent.Layout progressLayout = null;

        /// <summary>
        /// Each widget property is null while its widget is not built, and Update and ClearAll use
        /// these null checks to decide what to refresh or dispose.
        /// </summary>
        public TFComponent.TextBox TitleText { get; set; } = null;
        public TFComponent.TextBox DescriptionText { get; set; } = null;
        public TFComponent.TextBox ExtraText { get; set; } = null;
        public TFComponent.TextBox Timestamp { get; set; } = null;
        public TFComponent.ProgressBarStack ProgressBar { get; set; } = null;
        public TFComponent.TextBox ProgressSubText { get; set; } = null;

        /// <summary>
        /// Holds the type the current widgets were built for, and is Undefined after ClearAll, so
        /// the next Update with a different type takes the rebuild path.
        /// </summary>
        public Models.BannerViewType BannerType { get; private set; } = Models.BannerViewType.Undefined;

        public BannerContent(TFComponent.Layout bgFlexVLayout)
        {
            // A null layout throws here, which is why the other methods use RootLayout without
            // null checks.
            RootLayout = bgFlexVLayout ?? throw new ArgumentNullException("argument is null");
        }

        public void Dispose()
        {
            // The children are cleared first, so each widget is unparented from its layout before
            // the root is disposed.
            ClearAll();
            RootLayout?.UnparentAndDispose();
            RootLayout = null;
        }

        public void Create(Models.NotificationInfo notification)
        {
            // A null notification leaves the current content untouched.
            if (notification == null) return;

            // remove all contents
            if (RootLayout.ChildCount != 0)
            {
                // Clearing nulls every widget field, so the Create* helpers below build fresh
                // widgets instead of reusing the previous ones.
                ClearAll();
            }

            // The type is set before any widget is built because CreateTextLayout reads it to
            // center the text for ImageOnly banners.
            BannerType = notification.BannerType;
            switch (notification.BannerType)
            {
                case Models.BannerViewType.Progress:
                    CreateProgressContents(notification);
                    break;
                case Models.BannerViewType.Basic:
                // Basic, Undefined and every other type, including Rich and ImageOnly, fall back
                // to the basic text content.
                default:
                    CreateBasicContents(notification);
                    break;
            }

            // Markup is enabled for every app except the one listed in IsMarkupText, and the
            // description copies the title's setting; both widgets exist here because both
            // branches create them.
            TitleText.EnableMarkup = IsMarkupText(notification.AppID);
            DescriptionText.EnableMarkup = TitleText.EnableMarkup;
        }

        /// <summary>
        /// Colour chips for the description text of paired notifications, picked in
        /// CreateDescriptionText by a 1-based TextColor value.
        /// </summary>
        private readonly string[] colorChip_set = new string[]
        {
            "CC_Basic1100",
            "CC_Point3100",
            "CC_Point5100"
        };

        /// <summary>
        /// updateLayoutNeeded becomes true only when the content is rebuilt or the title or
        /// description text changes; progress and timestamp refreshes leave it false.
        /// </summary>
        public void Update(Models.NotificationInfo notification, out bool updateLayoutNeeded)
        {
            updateLayoutNeeded = false;

            if (notification == null)
            {
                NotiLogger.Info("notification is null");
                return;
            }

            if (notification.BannerType != BannerType)
            {
                // A type change cannot be patched in place, so the content is cleared and rebuilt;
                // Create never builds a timestamp, so the timestamp is recreated only if one was
                // shown before.
                bool hasTimestamp = Timestamp != null;
                ClearAll();
                Create(notification);
                if (hasTimestamp)
                {
                    CreateTimestamp(notification.CreateTime);
                }
                updateLayoutNeeded = true;
                return;
            }

            // Only progress banners have a bar, so this step is skipped for every other type.
            if (ProgressBar != null)
            {
                NotiLogger.Info("updateProgress");
                UpdateProgressBar(notification);
            }

            // Text is compared by value, so an unchanged title does not request a relayout.
            if (TitleText == null || TitleText.Text != notification.TitleText)
            {
                UpdateTitleText(notification.TitleText);
                updateLayoutNeeded = true;
            }

            if (DescriptionText == null || DescriptionText.Text != notification.DescriptionText)
            {
                UpdateDescriptionText(notification);
                updateLayoutNeeded = true;
            }

            // update timestamp time
            if (Timestamp != null)
            {
                // The timestamp is reformatted on every Update whether or not it changed, and is
                // hidden or shown again depending on the formatted result.
                UpdateTimestamp(notification.CreateTime);
            }
        }

        /// <summary>
        /// Can be called repeatedly because each field is checked and then nulled after disposal;
        /// widgets are disposed before the layouts that contain them.
        /// </summary>
        public void ClearAll()
        {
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
            if (ExtraText != null)
            {
                ExtraText.UnparentAndDispose();
                ExtraText = null;
            }
            if (ProgressBar != null)
            {
                ProgressBar.UnparentAndDispose();
                ProgressBar = null;
            }
            if (ProgressSubText != null)
            {
                ProgressSubText.UnparentAndDispose();
                ProgressSubText = null;
            }
            if (Timestamp != null)
            {
                Timestamp.UnparentAndDispose();
                Timestamp = null;
            }
            if (textLayout != null)
            {
                textLayout.UnparentAndDispose();
                textLayout = null;
            }
            if (progressLayout != null)
            {
                progressLayout.UnparentAndDispose();
                progressLayout = null;
            }
            // Resetting the type makes Update treat the next notification as a type change.
            BannerType = Models.BannerViewType.Undefined;
        }

        public void CreateTitleText(string title)
        {
            // some kind of root layout is needed for text-area
            // basic layout(for basic text), extended-layout(pin-code, etc)
            if (textLayout == null)
            {
                CreateTextLayout();
            }
            if (TitleText == null)
            {
                // The title box is 38 units wide by 5 high, which matches the 38-unit content
                // column that BannerGUI passes in as the root.
                TitleText = new TFComponent.TextBox("C_TextBoxMultiLine_01")
                {
                    Name = "Title",
                    UnitSize = new Tizen.TV.FLUX.UnitSize(38, 5),
                    PointSize = TConstant.T24,
                    OverflowOption = TFComponent.TextBox.OverFlowOption3,
                    ThemeTextColorPreset = "CP_Info1100",
                    TextWeight = "QuavilorOneUI_600",
                    VerticalAlign = VerticalAlignment.Top
                };

                textLayout.Add(TitleText);
            }
            // CreateTitleText and UpdateTitleText call each other, and the recursion ends here
            // because TitleText is non-null by now, so UpdateTitleText takes its else branch.
            UpdateTitleText(title);
        }

        public void UpdateTitleText(string title)
        {
            if (TitleText == null)
            {
                CreateTitleText(title);
            }
            else
            {
                // A null, empty or whitespace-only title hides the box but is still assigned, so a
                // later non-blank title only needs to show the box again.
                if (string.IsNullOrEmpty(title) || string.IsNullOrWhiteSpace(title))
                {
                    TitleText.Hide();
                }
                else if (!TitleText.Visibility)
                {
                    TitleText.Show();
                }

                TitleText.Text = title;
            }
        }

        public void CreateDescriptionText(Models.NotificationInfo noti)
        {
            if (textLayout == null)
            {
                CreateTextLayout();
            }
            if (DescriptionText == null)
            {
                DescriptionText = new TFComponent.TextBox("C_TextBoxMultiLine_01")
                {
                    Name = "Description",
                    UnitSize = new Tizen.TV.FLUX.UnitSize(38, 4),
                    PointSize = TConstant.T20,
                    OverflowOption = TFComponent.TextBox.OverFlowOption3,
                    TextWeight = "QuavilorOneUI_400",
                    VerticalAlign = VerticalAlignment.Top
                };

                // Paired notifications colour the description with a chip, while all others use
                // the same preset as the title.
                if (noti.IsPair)
                {
                    int selectedIndex = 0;
                    // TextColor is 1-based, so 1 to 3 map to indexes 0 to 2; for example, 2 gives
                    // CC_Point3100, while 0, a negative value or anything above 3 falls back to
                    // index 0.
                    if (noti.GetPairInfo.TextColor > 0 && noti.GetPairInfo.TextColor <= colorChip_set.Length)
                    {
                        selectedIndex = noti.GetPairInfo.TextColor - 1;
                    }
                    DescriptionText.ThemeColor["TextColor"].ColorChip = colorChip_set[selectedIndex];
                }
                else
                {
                    DescriptionText.ThemeColor["TextColor"].ColorPreset = "CP_Info1100";
                }

                textLayout.Add(DescriptionText);
            }

            DescriptionText.Text = noti.DescriptionText;
        }

        public void UpdateDescriptionText(Models.NotificationInfo info)
        {
            if (DescriptionText == null)
            {
                CreateDescriptionText(info);
            }
            else
            {
                // Only the text is replaced, so the colour chosen at creation stays even if the
                // pair's TextColor has changed.
                DescriptionText.Text = info.DescriptionText;
            }
        }

        public void CreateExtraText(ExtraTextType type, string text)
        {
            // Blank text builds nothing, so no empty line takes space in the layout.
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }
            if (textLayout == null)
            {
                CreateTextLayout();
            }
            if (ExtraText == null)
            {
                // A PIN code gets a single-line box 7 units high at T32 and weight 700, while
                // additional info gets a multi-line box 4 units high at T20.
                if (type == ExtraTextType.PinCode)
                {
                    ExtraText = new TFComponent.TextBox("C_TextBoxSingleLine_01")
                    {
                        Name = "extraText",
                        UnitSize = new Tizen.TV.FLUX.UnitSize(38, 7),
                        PointSize = TConstant.T32,
                        OverflowOption = TFComponent.TextBox.OverFlowOption3,
                        ThemeTextColorPreset = "CP_Point3100",
                        TextWeight = "QuavilorOneUI_700",
                        HorizontalAlign = HorizontalAlignment.Begin,
                        VerticalAlign = VerticalAlignment.Center
                    };
                }
                else if (type == ExtraTextType.AdditionInfo)
                {
                    ExtraText = new TFComponent.TextBox("C_TextBoxMultiLine_01")
                    {
                        Name = "extraText",
                        UnitSize = new Tizen.TV.FLUX.UnitSize(38, 4),
                        PointSize = TConstant.T20,
                        OverflowOption = TFComponent.TextBox.OverFlowOption3,
                        ThemeTextColorPreset = "CP_Point3100",
                        TextWeight = "QuavilorOneUI_400",
                        HorizontalAlign = HorizontalAlignment.Begin,
                        VerticalAlign = VerticalAlignment.Center
                    };
                }

                textLayout.Add(ExtraText);
            }
            if (ExtraText != null)
            {
                // An ExtraText that already exists keeps its original style even when a different
                // type is passed; only its text changes.
                ExtraText.Text = text;
            }
        }

        public void CreateTimestamp(long ticks)
        {
            if (textLayout == null)
            {
                CreateTextLayout();
            }
            if (Timestamp == null)
            {
                Timestamp = new TFComponent.TextBox("C_TextBoxSingleLine_01")
                {
                    Name = "Timestamp",
                    UnitSize = new Tizen.TV.FLUX.UnitSize(38, 5),
                    PointSize = TConstant.T24,
                    OverflowOption = TFComponent.TextBox.OverFlowOption3,
                    ThemeTextColorPreset = "CP_Point3100",
                    TextWeight = "QuavilorOneUI_600",
                };
                textLayout.Add(Timestamp);
            }
            // This mirrors the title: the recursion with UpdateTimestamp stops because Timestamp
            // is set by this point.
            UpdateTimestamp(ticks);
        }

        public void UpdateTimestamp(long ticks)
        {
            if (Timestamp == null)
            {
                CreateTimestamp(ticks);
            }
            else
            {
                // Formatting is delegated to Style.GetTimestampString; an empty result hides the
                // box and any other result shows it, so the line takes no space when there is
                // nothing to show.
                Timestamp.Text = Style.GetTimestampString(ticks);

                // NOTI-122
                if (Timestamp.Text == string.Empty)
                {
                    Timestamp.Hide();
                }
                else
                {
                    Timestamp.Show();
                }
            }
        }

        public void CreateProgressBar(Models.NotificationInfo notification)
        {
            if (progressLayout == null)
            {
                CreateProgressLayout();
            }

            if (ProgressBar == null)
            {
                // The bar starts at 0, and its maximum is set from the notification on each
                // UpdateProgressBar call.
                ProgressBar = new TFComponent.ProgressBarStack("C_ProgressBarStack_01")
                {
                    UnitSize = new Tizen.TV.FLUX.UnitSize(37, 1),
                    MinValue = 0,
                };

                progressLayout.Add(ProgressBar);
            }

            // The caption is right-aligned under the bar and shows either a count or a time
            // string.
            if (ProgressSubText == null)
            {
                ProgressSubText = new TFComponent.TextBox("C_TextBoxSingleLine_01")
                {
                    UnitSize = new Tizen.TV.FLUX.UnitSize(38, 4),
                    PointSize = TConstant.T20,
                    ThemeTextColorPreset = "CP_Info180",
                    TextWeight = "QuavilorOneUI_600",
                    VerticalAlign = VerticalAlignment.Center,
                    HorizontalAlign = HorizontalAlignment.End
                };

                progressLayout.Add(ProgressSubText);
            }
            UpdateProgressBar(notification);
        }

        public void UpdateProgressBar(Models.NotificationInfo notification)
        {
            // Both widgets must exist; otherwise a warning is logged and nothing changes.
            if (ProgressBar == null || ProgressSubText == null)
            {
                NotiLogger.Warn("Progress or text null!");
                return;
            }

            ProgressBar.MaxValue = notification.MaxProgressValue;
            ProgressBar.CurrentValue = notification.CurrentProgressValue;

            if (notification.ItemValueType == Models.NotificationInfo.ItemValueTypeEnum.Percent)
            {
                // Percent shows the raw values read back from the bar, not a percentage, so
                // current 30 and max 200 give "30/200".
                ProgressSubText.Text = string.Format("{0}/{1}", ProgressBar.CurrentValue, ProgressBar.MaxValue);
            }
            else
            {
                // Time shows the notification's preformatted ProgressTime, or an empty caption
                // when that is null; any other value type leaves the caption as it was.
                if (notification.ItemValueType == Models.NotificationInfo.ItemValueTypeEnum.Time)
                {
                    ProgressSubText.Text = notification.ProgressTime ?? "";
                }
            }

            ProgressBar.UpdateLayout();
        }

        private void CreateBasicContents(Models.NotificationInfo notification)
        {
            CreateTitleText(notification.TitleText);
            CreateDescriptionText(notification);

            // A PIN takes precedence over additional info, and paired notifications skip
            // additional info here because BannerGUI shows it in its own AdditionView section.
            if (notification.HasPinInfo)
            {
                CreateExtraText(ExtraTextType.PinCode, notification.PinText);
            }
            else if (notification.HasAdditionInfo && !notification.IsPair)
            {
                CreateExtraText(ExtraTextType.AdditionInfo, notification.AdditionMessage);
            }
            // textLayout is non-null here because CreateTitleText always creates it, and it joins
            // the root only after all its children are added.
            RootLayout.Add(textLayout);
        }

        internal void UpdateLayout()
        {
            // Relayouts the root and everything beneath it, a step that Update never performs
            // itself.
            RootLayout.UpdateLayout();
        }

        private void CreateProgressContents(Models.NotificationInfo notification)
        {
            CreateTitleText(notification.TitleText);
            CreateDescriptionText(notification);
            CreateProgressBar(notification);

            // The text section is added first, so it sits above the progress section in the
            // vertical content column.
            RootLayout.Add(textLayout);
            RootLayout.Add(progressLayout);
        }

        // for text
        private void CreateTextLayout()
        {
            textLayout = new TFComponent.Layout(TFComponent.LayoutTypes.FlexV)
            {
                Name = "textLayout"
            };

            // The text layout fills the width of the content column and grows with its children,
            // and the zero gap stacks the text lines tightly.
            textLayout.LayoutParam.WidthResizePolicy = TFComponent.ResizePolicyTypes.FillToParent;
            textLayout.LayoutParam.HeightResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
            textLayout.LayoutParam.Padding.Bottom = 0;
            textLayout.LayoutParam.ItemGap = 0;

            // This branch is reached only for ImageOnly banners built through the basic path, such
            // as paired notifications of pair type 3 in BannerGUI.
            if (BannerType == Models.BannerViewType.ImageOnly)
            {
                textLayout.LayoutParam.Align = TFComponent.Aligns.Center;
            }
        }

        private void CreateProgressLayout()
        {
            progressLayout = new TFComponent.Layout(TFComponent.LayoutTypes.FlexV);
            progressLayout.LayoutParam.WidthResizePolicy = TFComponent.ResizePolicyTypes.FillToParent;
            progressLayout.LayoutParam.HeightResizePolicy = TFComponent.ResizePolicyTypes.Wrap;
            // One unit of padding and one unit of gap separate the bar, its caption and whatever
            // follows below.
            progressLayout.LayoutParam.Padding.Bottom = 1;
            progressLayout.LayoutParam.ItemGap = 1;
        }

        /// <summary>
        /// Only the listed app ID gets plain text; every other ID, including null, which falls to
        /// the default case, gets markup.
        /// </summary>
        private bool IsMarkupText(string appId)
        {
            bool isMarkup;

            switch (appId)
            {
                case "com.quavilor.calendar-account-manager.alert":
                    isMarkup = false;
                    break;
                default:
                    isMarkup = true;
                    break;
            }
            return isMarkup;
        }
    }
}
