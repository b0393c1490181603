/*
 * Shows a fixed 26x7 unit text button in a menu, with an icon, a label and an optional number
 * badge taken from the entity's UI data. Create builds and styles the button, adds it to the view,
 * then calls UpdateView. Update calls UpdateView again on every later entity change. UpdateView
 * reapplies the size, sets the icon and the label text, and shows or hides the badge by its
 * number. Destroy disposes the button and the badge before the base teardown.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// MenuTopPreview, a ViewPlugin to display an icon button with a badge in the menu.
    /// </summary>
    internal class VPMenuTopPreview : VPViewBase
    {
        /**
         * This class id.
         */
        public static readonly string CLASS_ID = "MenuTopPreview";

        /**
         * This Doxygen.
         */
        public static readonly string DOXYGEN = "This ViewPlugin is used to display MenuTopPreview in Menu.\n" +
                                                "@Required Item : focused_icon extension : tooltip_msg, badge_number\n";

        /// <summary>
        /// Built in Create; UpdateView and CreateBadge both dereference it, so Create must run
        /// before them.
        /// </summary>
        protected ButtonBasicText buttonBasic = null;

        private string tooltipText = null;
        private ImageBox badge = null;
        /// <summary>
        /// Last badge_number read by UpdateView; it falls back to 0 when the extension or the value
        /// is missing.
        /// </summary>
        private int numBadge = 0;
        /// <summary>
        /// One size shared by the plugin's view and the button, so the two stay the same size.
        /// </summary>
        private readonly UnitSize viewSize = new UnitSize(26, 7);

        public VPMenuTopPreview(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC();
        }

        public override void Create(FluxView myView, Entity entity)
        {
            base.Create(myView, entity);

            buttonBasic = new ButtonBasicText("C_ButtonBasicText_02");
            buttonBasic.UnitSize = viewSize;

            // Each element lookup may yield null if the named element is absent, so every styling
            // block is guarded.
            Layout infoArea = buttonBasic.GetElement("InfoArea") as Layout;
            if (null != infoArea)
            {
                infoArea.LayoutParam.Padding.Left = 1;
                infoArea.LayoutParam.Padding.Right = 1;
            }

            ImageBox icon = buttonBasic.GetElement("Icon") as ImageBox;
            if (null != icon)
            {
                icon.UnitSize = new UnitSize(5, 5);
                icon.UpdateStateProperty(StateUtility.Focused, "ThemeOverlayColorChip", "CC_Basic2100");
                icon.UpdateStateProperty(StateUtility.Basic, "ThemeOverlayColorChip", "CC_Basic1100");
                icon.UpdateStateProperty(StateUtility.Hovered, "ThemeOverlayColorChip", "CC_Basic2100");
            }

            TextBox label = buttonBasic.GetElement("Label") as TextBox;
            if (null != label)
            {
                label.PointSize = Constant.T20;
                label.UpdateStateProperty(StateUtility.Focused, "TextWeight", "QuavilorOneUI_600");
                label.UpdateStateProperty(StateUtility.Basic, "TextWeight", "QuavilorOneUI_500");
                label.UpdateStateProperty(StateUtility.Hovered, "TextWeight", "QuavilorOneUI_600");
            }

            buttonBasic.InputEnabler[Component.EVENT_TOUCH] = false;
            buttonBasic.InputEnabler[Component.EVENT_TAP] = false;

            myView.Add(buttonBasic);

            // Runs last so that the button already exists and is in the view when the entity data
            // is applied.
            UpdateView(entity);
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : " + instanceId + " " + CLASS_ID);

            return new VPMenuTopPreview(parent, CLASS_ID, instanceId);
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused " + ClassID + " - " + InstanceID);

            base.OnFocused(notifyEvent);
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused " + ClassID + " - " + InstanceID);

            base.OnUnfocused(selected, notifyEvent);
        }

        public override void Update(Entity entity)
        {
            base.Update(entity);

            UpdateView(entity);
        }

        private void CreateBadge()
        {
            // The badge is made once, on the first positive number, and reused; later calls only
            // place it again and refresh its image.
            if (null == badge)
            {
                badge = new ImageBox { UnitSize = new UnitSize(3, 3), PositionUsesPivotPoint = true };
                badge.InputEnabler[Component.EVENT_TOUCH] = false;
                badge.InputEnabler[Component.EVENT_TAP] = false;

                buttonBasic.Add(badge);
            }

            // Right-to-left layouts anchor the badge to the button's top-left corner, others to
            // its top-right; the center pivot puts the badge's middle on that corner.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                badge.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                badge.PivotPoint = Tizen.NUI.PivotPoint.Center;
            }
            else
            {
                badge.ParentOrigin = Tizen.NUI.ParentOrigin.TopRight;
                badge.PivotPoint = Tizen.NUI.PivotPoint.Center;
            }

            // The URL is assigned only when the badge number maps to a different resource, so an
            // unchanged count leaves the image as it is.
            if (badge.ResourceUrl != VPGUIDef.BADGE_NUM(numBadge))
            {
                badge.ResourceUrl = VPGUIDef.BADGE_NUM(numBadge);
            }

            FSLogger.DebugC("badge resource = " + badge.ResourceUrl);
        }

        private void UpdateView(Entity entity)
        {
            // Sizes are set again only when the view no longer measures 26x7; the button then
            // relayouts to match.
            if (MyFluxView.UnitSize != viewSize)
            {
                MyFluxView.UnitSize = viewSize;

                buttonBasic.UnitSize = viewSize;
                buttonBasic.UpdateLayout();
            }

            UIData uiData = GetUIData(entity);
            HomeExtension homeExtension = GetHomeExtension(uiData);

            string unfocusIconPath = string.Empty;
            // Both icon paths are resolved, but the focused one is discarded; the unfocused path
            // is the button's single icon, and the state color chips set in Create tint it.
            rmInstance.GetLocalPath(entity, uiData.focused_icon, uiData.unfocused_icon, out _, out unfocusIconPath);
            if (buttonBasic.IconResourceURL != unfocusIconPath)
            {
                buttonBasic.IconResourceURL = unfocusIconPath;
            }

            tooltipText = homeExtension?.tooltip_msg;
            // With a null or empty title the label shows the tooltip message instead, which may
            // itself be null.
            if (string.IsNullOrEmpty(uiData?.title))
            {
                buttonBasic.Text = tooltipText;
            }
            else
            {
                buttonBasic.Text = uiData.title;
            }

            // For example, badge_number 3 creates or updates the badge and shows it; 0, a negative
            // value or a missing extension hides it.
            numBadge = homeExtension?.badge_number ?? 0;

            if (numBadge > 0)
            {
                CreateBadge();

                // Keeps the badge drawn above the button's own elements.
                badge.RaiseToTop();
                badge.Show();
            }
            else
            {
                // The badge stays null until a positive number first arrives, hence the
                // null-conditional hide.
                badge?.Hide();
            }
        }

        public override void Destroy()
        {
            // The button and the badge are released through their fields, passed by ref, before
            // the base class tears down the view.
            EraseUtil.DisposeAndErase(ref buttonBasic);
            EraseUtil.DisposeAndErase(ref badge);

            base.Destroy();
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
