/*
 * Shows an account message card: a rounded background image with a title drawn over it and a
 * secondary text line hanging below it. Create builds the components (imageBox holding bgLayout
 * with the title, plus displayTextLayout attached under imageBox with displayText) and then calls
 * UpdateView. UpdateView reads the current element's UI JSON, resolves the icon paths, sets both
 * texts and picks the background for the current text direction. UpdateSize swaps every size
 * between the landscape and portrait sets when PortraitMode changes, and a direction-change
 * handler re-picks the background. Destroy unhooks that handler and disposes the components.
 */
using System;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.NUI;

namespace Tizen.TV.Service.ViewPlugin
{
    internal class VPLauncherAccountMessageView : VPViewBase
    {
        public static readonly string CLASS_ID = "AccountMessage";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display AccountMessage in dumbTV. \n@Required Item : focused_bg_icon, title";

        internal class AccountLauncherExtension
        {
            public string displayText { get; set; }
            public string rtl_focused_bg_icon { get; set; }

            public AccountLauncherExtension()
            {
            }
        }

        protected ImageBox imageBox = null;
        protected Layout bgLayout = null;
        protected TextBox title = null;
        protected TextBox displayText = null;
        protected Layout displayTextLayout = null;

        /// <summary>
        /// These hold the resolved local paths of the focused background for left-to-right and
        /// right-to-left; UpdateResource chooses between them.
        /// </summary>
        protected string focusedBgIcon = null;
        protected string focusedBgIcon_RTL = null;

        /// <summary>
        /// Last orientation applied by UpdateSize; it starts false to match the landscape sizes set
        /// in Create.
        /// </summary>
        private bool currentPortraitMode = false;

        /// <summary>
        /// Landscape and portrait size pairs, in units, which UpdateSize swaps together.
        /// </summary>
        private readonly UnitSize unfocusedSize = new UnitSize(131, 13);
        private readonly UnitSize unfocusedSize_portrait = new UnitSize(80, 8);
        private readonly UnitSize titleSize = new UnitSize(70, 8);
        private readonly UnitSize titleSize_portrait = new UnitSize(44, 8);
        private readonly UnitSize displayTitleSize = new UnitSize(127, 6);
        private readonly UnitSize displayTitleSize_portrait = new UnitSize(78, 6);

        /// <summary>
        /// Left inset of the title inside bgLayout, one value per orientation.
        /// </summary>
        private readonly int leftPadding = 58;
        private readonly int leftPadding_portrait = 35;

        public VPLauncherAccountMessageView(ViewPluginBase parent, string classId, string instanceId)
            : base(parent, classId, instanceId)
        {
            FSLogger.Debug();
        }

        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.Debug(ClassID + " - " + InstanceID);
            base.Create(myView, entity);
            // The tile, the image and the background layout all start at the landscape size of 131
            // by 13 units; UpdateSize changes them only once PortraitMode differs.
            myView.UnitSize = unfocusedSize;
            FocusLine = FocusLineEffect.None;

            imageBox = new ImageBox()
            {
                LayoutParam =
                {
                    WidthResizePolicy = ResizePolicyTypes.Fixed,
                    HeightResizePolicy = ResizePolicyTypes.Fixed
                },
                UnitCornerRadius = new Vector4(2.0f),
                InputEnabler =
                {
                    ["Touch"] = false,
                    ["Tap"] = false
                },
                UnitSize = unfocusedSize
            };
            // Re-picks the background when the UI direction changes; Destroy removes this handler
            // again.
            imageBox.UIDirectionChangedEvent += UIDirectionChangedEvent;
            myView.Add(imageBox);

            // This absolute layout covers the whole image and is left-padded by 58 units, so the
            // title starts inset from the edge.
            bgLayout = new Layout(LayoutTypes.Absolute)
            {
                UnitSize = unfocusedSize,
                LayoutParam = {
                    Padding = {
                        Left = leftPadding
                    },
                    WidthResizePolicy = ResizePolicyTypes.Fixed,
                    HeightResizePolicy = ResizePolicyTypes.Fixed,
                    Align = Aligns.LeftCenter
                }
            };
            imageBox.Add(bgLayout);

            title = new TextBox("C_TextBoxMultiLine_01")
            {
                Name = "title",
                HorizontalAlign = HorizontalAlignment.Begin,
                ThemeTextColorChip = "CC_Basic1100",
                PointSize = Constant.T20,
                UnitSize = titleSize,
                TextWeight = "QuavilorOneUI_600"
            };
            bgLayout.Add(title);
            title.InputEnabler["Touch"] = false;
            title.InputEnabler["Tap"] = false;

            // Pivot at top-center placed at the parent's bottom-center, so the display text sits
            // just below the image.
            displayTextLayout = new Layout(LayoutTypes.FlexH)
            {
                PivotPoint = PivotPoint.TopCenter,
                ParentOrigin = ParentOrigin.BottomCenter,
                PositionUsesPivotPoint = true
            };
            displayTextLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
            displayTextLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
            displayTextLayout.LayoutParam.Align = Aligns.BottomCenter;
            displayTextLayout.LayoutParam.Padding.Top = 1;
            displayTextLayout.UpdateLayout();
            imageBox.Attach(displayTextLayout);

            displayText = new TextBox("C_TextBoxMultiLine_01")
            {
                Name = "displayText",
                HorizontalAlign = HorizontalAlignment.End,
                VerticalAlign = VerticalAlignment.Top,
                ThemeTextColorChip = "CC_Basic180",
                PointSize = Constant.T12,
                UnitSize = titleSize,
                TextWeight = "QuavilorOneUI_400"
            };
            // Overrides the titleSize given in the initializer, so displayText uses the wider 127
            // by 6 size.
            displayText.UnitSize = displayTitleSize;
            displayTextLayout.Add(displayText);
            displayText.InputEnabler["Touch"] = false;
            displayText.InputEnabler["Tap"] = false;

            // Layouts are refreshed from the innermost components outward before the first data is
            // applied.
            displayText.UpdateLayout();
            displayTextLayout.UpdateLayout();
            title.UpdateLayout();
            bgLayout.UpdateLayout();
            imageBox.UpdateLayout();

            UpdateView(entity);
        }

        private void UIDirectionChangedEvent(object sender, FluxView.DirectionChangedEventArgs e)
        {
            FSLogger.Info();
            UpdateResource();
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.Debug("Alloc : " + instanceId + " " + CLASS_ID);
            return new VPLauncherAccountMessageView(parent, CLASS_ID, instanceId);
        }

        private void UpdateSize()
        {
            // Does nothing unless the orientation changed, so repeated updates cost no layout
            // work. For example, switching to portrait gives an 80 by 8 tile, a padding of 35, a
            // 44 by 8 title at T16 and a 78 by 6 display text.
            if (currentPortraitMode != PortraitMode)
            {
                currentPortraitMode = PortraitMode;

                MyFluxView.UnitSize = currentPortraitMode ? unfocusedSize_portrait : unfocusedSize;
                imageBox.UnitSize = currentPortraitMode ? unfocusedSize_portrait : unfocusedSize;
                bgLayout.UnitSize = currentPortraitMode ? unfocusedSize_portrait : unfocusedSize;
                bgLayout.LayoutParam.Padding.Left = currentPortraitMode ? leftPadding_portrait : leftPadding;
                displayText.UnitSize = currentPortraitMode ? displayTitleSize_portrait : displayTitleSize;
                title.UnitSize = currentPortraitMode ? titleSize_portrait : titleSize;
                title.PointSize = currentPortraitMode ? Constant.T16 : Constant.T20;
                displayTextLayout.UpdateLayout();
                bgLayout.UpdateLayout();
                imageBox.UpdateLayout();
            }
        }

        private void UpdateResource()
        {
            // This method can be reached from the direction-change event, so it returns early when
            // imageBox has not been built.
            if (imageBox == null)
                return;
            // Any direction other than LTR uses the RTL path; UpdateView sets that path equal to
            // the LTR one when no RTL icon is given.
            String newResourceUrl = SystemProperty.Instance.UIDirection == UIDirection.LTR ? focusedBgIcon : focusedBgIcon_RTL;
            // The path is assigned only when it differs, which leaves an image already shown
            // untouched.
            if (imageBox.ResourceUrl != newResourceUrl)
            {
                imageBox.ResourceUrl = newResourceUrl;
            }
        }

        public override void Update(Entity entity)
        {
            base.Update(entity);
            UpdateView(entity);
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            base.OnFocused(notifyEvent);
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            base.OnUnfocused(selected, notifyEvent);
        }

        private void UpdateView(Entity entity)
        {
            JsonMap jsonMap = new JsonMap();
            jsonMap.Parse(entity.CurrentElement.UIJson);

            string unfocusedBgIcon;
            // Both focused and unfocused icon names are resolved to local paths, but only the
            // focused one is kept in a field.
            rmInstance.GetLocalPath(
                    entity,
                    jsonMap.GetValueStr(jsonMap.GetNode("focused_bg_icon")),
                    jsonMap.GetValueStr(jsonMap.GetNode("unfocused_bg_icon")),
                    out focusedBgIcon,
                    out unfocusedBgIcon);

            title.Text = jsonMap.GetValueStr(jsonMap.GetNode("title"));

            // A non-blank extension.rtl_focused_bg_icon gives the RTL background its own resolved
            // path; otherwise it reuses the focused LTR path.
            if (!string.IsNullOrWhiteSpace(jsonMap.GetValueStr(jsonMap.GetNode("extension.rtl_focused_bg_icon"))))
            {
                rmInstance.GetLocalPath(
                    entity,
                    jsonMap.GetValueStr(jsonMap.GetNode("extension.rtl_focused_bg_icon")),
                    out focusedBgIcon_RTL);
            }
            else { focusedBgIcon_RTL = focusedBgIcon; }
            // A null result becomes an empty string, so text from earlier data is cleared.
            displayText.Text = jsonMap.GetValueStr(jsonMap.GetNode("extension.displayText"))??"";
            // The background is chosen after both paths are set; UpdateSize then applies any
            // orientation change.
            UpdateResource();
            UpdateSize();
            imageBox.UpdateLayout();

            // The JsonMap is disposed once all values have been read from it.
            jsonMap.Dispose();
        }

        public override void Destroy()
        {
            // The handler is removed before the components are disposed, so a later direction
            // change does not reach a released imageBox.
            base.Destroy();
            if (imageBox != null)
            {
                imageBox.UIDirectionChangedEvent -= UIDirectionChangedEvent;
            }
            EraseUtil.DisposeAndErase(ref imageBox);
            EraseUtil.DisposeAndErase(ref bgLayout);
            EraseUtil.DisposeAndErase(ref title);
            EraseUtil.DisposeAndErase(ref displayText);
            EraseUtil.DisposeAndErase(ref displayTextLayout);
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
