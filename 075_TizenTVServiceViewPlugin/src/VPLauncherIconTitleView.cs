/*
 * Draws a launcher tile inside the base class's main image box: a centered column with an icon and
 * an optional subtitle, and a second centered layout holding a title. Create builds both layouts
 * and their children, then UpdateView, which Update also runs, sets the icon from focusedBGURL,
 * rebuilds the title when the view size changed, and fills title and subtitle through property
 * setters that show or hide each element and adjust paddings. smallIcon, true when the view is
 * under 10 units tall, picks smaller icon and title sizes and suppresses the subtitle. Focus
 * handlers pass text focus to both text boxes and, on an unfocus caused by selection, stop
 * overflow scrolling. Destroy releases the children before their layouts and then the base.
 */
using System;

using Rect = Tizen.NUI.Rectangle;

using Tizen.NUI;
using Tizen.NUI.Components;

using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.NUI.VideoWindowControl;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;


using BPIEntity = Tizen.TV.Service.CoBA.BPI.Entity;

namespace Tizen.TV.Service.ViewPlugin
{
    internal class VPLauncherIconTitleView : VPHomeImageView
    {
        public static readonly String CLASS_ID = "IconTitleLauncher";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display preview for liveTV Launcher Icon.\n"
                        +"@Required Item : focused_icon, Unfosuced_icon, title, subtitle";

        private Layout iconSubtitleLayout = null;
        private Layout titleLayout = null;

        private TextBox title = null;
        /// <summary>
        /// Hides an inherited member of the same name; every use in this class refers to this
        /// TextBox.
        /// </summary>
        private new TextBox subtitle = null;
        private ImageBox icon = null;

        /// <summary>
        /// Set in Create and recomputed at the start of each UpdateView from viewSize.
        /// </summary>
        private bool smallIcon = false;

        public VPLauncherIconTitleView(ViewPluginBase parent, String classId, String instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("");
            this.NoBG = true;
            this.defaultImageRatio = 1.0f;
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, String instanceId)
        {
            FSLogger.DebugC("Alloc : {0} {1}", instanceId, CLASS_ID);
            return new VPLauncherIconTitleView(parent, CLASS_ID, instanceId);
        }
        /// <summary>
        /// Does nothing before Create builds the icon. Null or empty hides the icon but leaves its
        /// old ResourceUrl, so the getter still returns the previous URL and UpdateView keeps
        /// reapplying the empty value on each update.
        /// </summary>
        private string IconResourceUrl
        {
            get => this.icon?.ResourceUrl;
            set
            {
                if (this.icon != null)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        this.icon.Hide();
                    }
                    else
                    {
                        if (this.icon.ResourceUrl != value)
                        {
                            this.icon.ResourceUrl = value;
                        }
                        this.icon.Show();
                    }
                }
            }
        }
        /// <summary>
        /// Assumes title exists, which CreateTitle guarantees before UpdateView uses it. Blank text
        /// hides the box without clearing its old text.
        /// </summary>
        private string TitleText
        {
            get => this.title.Text;
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.title.Hide();
                }
                else
                {
                    if (this.title.Text != value)
                    {
                        this.title.Text = value;
                    }
                    this.title.Show();
                }
            }
        }

        /// <summary>
        /// Example: with a subtitle, the icon column gets top padding 0 and the title bottom
        /// padding 3; without one, both get 1 on a normal tile or 0 on a small tile. UpdateView
        /// passes null for small tiles, so they always take the hidden branch.
        /// </summary>
        private string SubtitleText
        {
            get => this.subtitle.Text;
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.subtitle.Hide();
                    this.iconSubtitleLayout.LayoutParam.Padding.Top = this.smallIcon ? 0 : 1;
                    this.titleLayout.LayoutParam.Padding.Bottom = this.smallIcon? 0 : 1;
                }
                else
                {
                    if (this.subtitle.Text != value)
                    {
                        this.subtitle.Text = value;
                    }
                    this.subtitle.Show();
                    this.iconSubtitleLayout.LayoutParam.Padding.Top = 0;
                    this.titleLayout.LayoutParam.Padding.Bottom = 3;
                }
            }
        }

        public override void Create(FluxView myView, BPIEntity entity)
        {
            FSLogger.DebugC("Create: {0} - {1}", ClassID, InstanceID);
            base.Create(myView, entity);

            // Example: height 8 gives a small tile with a 5x5 icon and a 6x3 title at point size
            // 12; height 13 gives an 8x8 icon and a 12x5 title.
            this.smallIcon = viewSize.Height < 10;

            //1. Icon & subtitle
            this.iconSubtitleLayout = new Layout(LayoutTypes.Linear)
            {
                UnitSize = viewSize,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center
            };
            this.iconSubtitleLayout.LayoutParam.Align = Aligns.Center;
            this.iconSubtitleLayout.LayoutParam.ItemGap = 1;
            this.iconSubtitleLayout.LayoutParam.Padding.Top = this.smallIcon ? 0 : 1;
            this.iconSubtitleLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            this.iconSubtitleLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            mainImageBox.Add(this.iconSubtitleLayout);
            // Falls back to CC_Point440 when the chip table has no CC_Home_Device entry.
            mainImageBox.ThemeBackgroundColorChip = ColorChipTable.Instance.ExistColorChip("CC_Home_Device") ? "CC_Home_Device" : "CC_Point440";

            this.icon = new ImageBox
            {
                UnitSize = this.smallIcon ? new UnitSize(5, 5) : new UnitSize (8, 8),
            };

            this.icon.InputEnabler["Touch"] = false;
            this.icon.InputEnabler["Tap"] = false;
            this.iconSubtitleLayout.Add(this.icon);

            this.subtitle = new TextBox("C_TextBoxSingleLine_01")
            {
                UnitSize = new UnitSize(12, 5),
                ThemeTextColorChip = "CC_Basic180",
                TextWeight = "QuavilorOneUI_600",
                PointSize = Constant.T16,
                HorizontalAlign = HorizontalAlignment.Center,
                VerticalAlign = VerticalAlignment.Center,
                OverflowOption = 4
            };
            this.subtitle.InputEnabler["Touch"] = false;
            this.subtitle.InputEnabler["Tap"] = false;
            // Starts hidden; SubtitleText shows it once a non-blank subtitle arrives.
            this.subtitle.Hide();
            this.iconSubtitleLayout.Add(this.subtitle);

            ///2. Title
            this.titleLayout = new Layout(LayoutTypes.Linear)
            {
                UnitSize = viewSize,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center
            };
            this.titleLayout.LayoutParam.Align = Aligns.TopLeft;
            this.titleLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            this.titleLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            this.titleLayout.LayoutParam.Padding.Bottom = this.smallIcon ? 0 : 1;
            mainImageBox.Add(this.titleLayout);


            // Must follow the titleLayout creation because CreateTitle adds the title to that
            // layout.
            CreateTitle();


            UpdateView(entity);
        }

        public override void Destroy()
        {
            FSLogger.DebugC("Destroy {0} - {1}", ClassID, InstanceID);
            // Text boxes and icon are released before the layouts that contain them.
            EraseUtil.DisposeAndErase(ref this.subtitle);
            EraseUtil.DisposeAndErase(ref this.title);
            EraseUtil.DisposeAndErase(ref this.icon);

            EraseUtil.DisposeAndErase(ref this.titleLayout);
            EraseUtil.DisposeAndErase(ref this.iconSubtitleLayout);

            base.Destroy();
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused {0} - {1}", ClassID, InstanceID);
            // Restores the overflow option that a selection unfocus sets to 1, before the boxes
            // take text focus.
            this.title.OverflowOption = 4;
            this.subtitle.OverflowOption = 4;

            this.title.SetFocus();
            this.subtitle.SetFocus();

            base.OnFocused(notifyEvent);
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused {0} - {1}", ClassID, InstanceID);

            // Only an unfocus caused by selection changes overflow and auto-scroll; a plain
            // unfocus just removes text focus.
            if(selected)
            {
                this.title.OverflowOption = 1;
                this.title.EnableAutoScroll = false;
                this.subtitle.OverflowOption = 1;
                this.subtitle.EnableAutoScroll = false;
            }

            this.title.KillFocus();
            this.subtitle.KillFocus();

            base.OnUnfocused(selected, notifyEvent);
        }
        public override void Update(BPIEntity entity)
        {
            FSLogger.DebugC("Update {0} - {1}", ClassID, InstanceID);
            base.Update(entity);
            UpdateView(entity);
        }

        private void CreateTitle()
        {
            if (title == null)
            {
                title = new TextBox("C_TextBoxSingleLine_01")
                {
                    UnitSize = this.smallIcon ? new UnitSize(6,3) : new UnitSize(12, 5),
                    ThemeTextColorChip = "CC_Basic1100",
                    TextWeight = "QuavilorOneUI_700",
                    PointSize = this.smallIcon ? 12 : Constant.T20,
                    HorizontalAlign = HorizontalAlignment.Center,
                    VerticalAlign = VerticalAlignment.Center,
                    OverflowOption = 4
                };
                title.InputEnabler["Touch"] = false;
                title.InputEnabler["Tap"] = false;
                titleLayout.Add(title);
            }
        }

        private void UpdateView(BPIEntity entity)
        {
            this.smallIcon = viewSize.Height < 10;

            UIData uiData = GetUIData(entity);

            // The icon mirrors the base class's focusedBGURL.
            if(IconResourceUrl != focusedBGURL)
            {
                IconResourceUrl = focusedBGURL;
            }

            //3. layout unitsize
            FSLogger.DebugC("viewSize = {0}x{1}", viewSize.Width, viewSize.Height);

            // The title's size and point size are fixed when it is built from smallIcon, so a size
            // change disposes it and builds a new one; the icon is resized in place. The new title
            // gets its text back from TitleText below, since its text differs.
            if(iconSubtitleLayout.UnitSize != viewSize)
            {
                EraseUtil.DisposeAndErase(ref this.title);
                this.iconSubtitleLayout.UnitSize = viewSize;
                titleLayout.UnitSize = viewSize;
                CreateTitle();

                if (this.smallIcon)
                {
                    this.icon.UnitSize = new UnitSize(5, 5);
                }
                else
                {
                    this.icon.UnitSize = new UnitSize(8, 8);
                }

                this.title.UpdateLayout();
            }

            //4. title & subtitle
            this.TitleText = uiData.title;
            // Small tiles never show a subtitle, which also sets their paddings to 0 through the
            // setter.
            this.SubtitleText =  this.smallIcon ? null : uiData.subtitle;

            //5. layout updateLayout
            iconSubtitleLayout.UpdateLayout();
            titleLayout.UpdateLayout();
        }


        /// <summary>
        /// Reports the FluxView's current size as the unfocused size.
        /// </summary>
        public override UnitSize UnfocusedUnitSize()
        {
            return this.MyFluxView.UnitSize;
        }
        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
