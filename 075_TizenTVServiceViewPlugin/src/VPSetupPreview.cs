/*
 * Renders a setup preview card showing a background image, a title, a subtitle and an optional
 * button, all read from the current element's UI JSON of an entity. Create builds a nested tree:
 * dummyBgLayout holds bgLayout, which holds the title, the subtitle and buttonLayout, and
 * buttonLayout holds the button. Create then calls CreateParts and UpdateView; later Update calls
 * run UpdateView again. UpdateView first calls UpdateSize, which reapplies the precomputed size
 * fields when portrait mode has changed since the last call. Focus changes are passed to the
 * button, so Create must run before any focus or update call.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using static Tizen.TV.Service.ViewPlugin.Common.WindowSizeUtil;

namespace Tizen.TV.Service.ViewPlugin
{
    class VPSetupPreview : ViewPluginBase
    {
        /// <summary>
        /// Identifier passed to the base constructor by Alloc.
        /// </summary>
        public readonly static String CLASS_ID = "SetupPreview";
        /// <summary>
        /// Returned as-is by Doxygen().
        /// </summary>
        public readonly static String DOXYGEN = "This ViewPlugin is used to display preview for setup(ex: SmartThings setup).\n" +
                                                "@Required Item : unfocused_bg_icon, title, subtitle\n" +
                                                "@Extension : btn_text";

        public VPSetupPreview(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        /// <summary>
        /// Factory that always builds the instance with CLASS_ID as its class id, so callers supply
        /// only the parent and instance id.
        /// </summary>
        public static ViewPluginBase Alloc(ViewPluginBase parent, String instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPSetupPreview(parent, CLASS_ID, instanceId);
        }

        Layout dummyBgLayout = null;
        Layout bgLayout = null;
        Layout buttonLayout = null;

        TextBox title = null;
        TextBox subtitle = null;
        ButtonBasicText button = null;

        /// <summary>
        /// These size fields are computed once, from the window width at construction. For example,
        /// with a width of 320, myViewSize is 282x17, totalSize is 300x29 and titleSize is 288x7.
        /// The _Wide variants use fixed widths instead, and the _Portrait ones use the width
        /// reported for portrait mode.
        /// </summary>
        UnitSize myViewSize = new UnitSize(GetWindowSize(false).Width - 38, 17);
        UnitSize totalSize = new UnitSize(GetWindowSize(false).Width - 20, 29);

        UnitSize titleSize = new UnitSize(GetWindowSize(false).Width - 32, 7);
        UnitSize subtitleSize = new UnitSize(GetWindowSize(false).Width - 32, 8);
        UnitSize buttonSize = new UnitSize(39, 8);

        UnitSize myViewSize_Wide = new UnitSize(284, 17);
        UnitSize totalSize_Wide = new UnitSize(302, 29);

        UnitSize titleSize_Wide = new UnitSize(290, 7);
        UnitSize subtitleSize_Wide = new UnitSize(290, 8);

        UnitSize myViewSize_Portrait = new UnitSize(GetWindowSize(true).Width - 38, 17);
        UnitSize totalSize_Portrait = new UnitSize(GetWindowSize(true).Width - 20, 29);

        UnitSize titleSize_Portrait = new UnitSize(GetWindowSize(true).Width - 32, 7);
        UnitSize subtitleSize_Portrait = new UnitSize(GetWindowSize(true).Width - 32, 8);

        /// <summary>
        /// Starts false. UpdateSize compares it with PortraitMode and only resizes when the two
        /// differ, so the first update in landscape leaves the sizes chosen in Create in place.
        /// </summary>
        bool currentPortraitMode = false;


        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC("Create: %s1 - %s2", ClassID, InstanceID);
            // Set before base.Create.
            UpdateByRotation = true;
            base.Create(myView, entity);

            dummyBgLayout = new Layout();
            // The wide or normal size is picked here only. UpdateSize switches between the
            // portrait and normal sizes, so wide sizes can be replaced after a portrait change.
            dummyBgLayout.UnitSize = (CurrentState.IsWideWindow ? myViewSize_Wide : myViewSize);
            // The horizontal offset is mirrored: -3 for right-to-left UI, 3 otherwise.
            dummyBgLayout.UnitPositionX = (SystemProperty.Instance.UIDirection == UIDirection.RTL ? -3 : 3);
            dummyBgLayout.UnitPositionY = -8;
            MyFluxView.UnitSize = (CurrentState.IsWideWindow ? myViewSize_Wide : myViewSize);
            dummyBgLayout.LayoutParam.Align = Aligns.BottomLeft;
            myView.Add(dummyBgLayout);

            bgLayout = new Layout();
            bgLayout.UnitSize = (CurrentState.IsWideWindow ? totalSize_Wide : totalSize);
            bgLayout.LayoutParam.Align = Aligns.BottomRight;
            bgLayout.LayoutParam.ItemGap = 0;
            bgLayout.UnitCornerRadius = 2f;
            dummyBgLayout.Add(bgLayout);

            // The inner layout is updated before its parent so the parent measures the resized
            // child.
            bgLayout.UpdateLayout();
            dummyBgLayout.UpdateLayout();

            CreateParts();
            UpdateView(entity);
        }

        void CreateParts()
        {
            title = new TextBox("C_TextBoxSingleLine_01");
            title.UnitSize = (CurrentState.IsWideWindow ? titleSize_Wide : titleSize);
            title.ThemeTextColorChip = "CC_Basic1100";
            title.TextWeight = "QuavilorOneUI_700";
            title.PointSize = Constant.T40;
            title.OverflowOption = TextBox.OverFlowOption3;
            title.HorizontalAlign = HorizontalAlignment.Begin;
            title.InputEnabler["Touch"] = false;
            title.InputEnabler["Tap"] = false;
            bgLayout.Add(title);

            subtitle = new TextBox("C_TextBoxMultiLine_01");
            subtitle.UnitSize = (CurrentState.IsWideWindow ? subtitleSize_Wide : subtitleSize);
            subtitle.ThemeTextColorChip = "CC_Basic180";
            subtitle.TextWeight = "QuavilorOneUI_600";
            subtitle.PointSize = Constant.T20;
            subtitle.OverflowOption = TextBox.OverFlowOption3;
            subtitle.HorizontalAlign = HorizontalAlignment.Begin;
            subtitle.VerticalAlign = VerticalAlignment.Top;
            subtitle.InputEnabler["Touch"] = false;
            subtitle.InputEnabler["Tap"] = false;
            bgLayout.Add(subtitle);

            buttonLayout = new Layout();
            buttonLayout.Name = "buttonLayout";
            buttonLayout.UnitSize = (CurrentState.IsWideWindow ? titleSize_Wide : titleSize);
            buttonLayout.LayoutParam.Align = Aligns.RightCenter;
            bgLayout.Add(buttonLayout);

            // Setting the size, minimum and maximum to the same 39x8 keeps the button from growing
            // with its text.
            button = new ButtonBasicText("C_ButtonBasicText_01");
            button.UnitSize = buttonSize;
            button.MinimumUnitSize = buttonSize;
            button.MaximumUnitSize = buttonSize;
            button.InputEnabler["Touch"] = false;
            button.InputEnabler["Tap"] = false;


            // If the button template has no TextBox element named "Label", the ellipsis override
            // is skipped and the default overflow stays.
            TextBox label = button.GetElement("Label") as TextBox;
            if(label != null)
            {
                label.OverflowOption = TextOverflowMode.Ellipsis;
            }

            buttonLayout.Add(button);

            bgLayout.UpdateLayout();
        }

        void DestroyParts()
        {
            EraseUtil.DisposeAndErase(ref button);
            EraseUtil.DisposeAndErase(ref subtitle);
            EraseUtil.DisposeAndErase(ref title);
            EraseUtil.DisposeAndErase(ref bgLayout);
            EraseUtil.DisposeAndErase(ref dummyBgLayout);
            // buttonLayout is disposed after dummyBgLayout.
            EraseUtil.DisposeAndErase(ref buttonLayout);
        }

        public override void Destroy()
        {
            FSLogger.DebugC("Destroy %s1 - %s2", ClassID, InstanceID);
            DestroyParts();
            EraseUtil.DisposeAndErase(ref bgLayout);
            base.Destroy();
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused %s1 - %s2", ClassID, InstanceID);
            base.OnFocused(notifyEvent);
            // Assumes CreateParts has already run. The button is null before Create, so this would
            // throw.
            button.SetFocus();
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused %s1 - %s2", ClassID, InstanceID);
            base.OnUnfocused(selected, notifyEvent);
            button.KillFocus();
        }

        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);
            base.Update(entity);
            UpdateView(entity);
        }

        void UpdateSize()
        {
            // Reapplied on every update so a change of UI direction moves the offset even when the
            // portrait mode is unchanged.
            dummyBgLayout.UnitPositionX = (SystemProperty.Instance.UIDirection == UIDirection.RTL ? -3 : 3);

            if (currentPortraitMode != PortraitMode)
            {
                // The new mode is stored before resizing, so repeated calls with the same mode do
                // nothing past this check.
                currentPortraitMode = PortraitMode;
                MyFluxView.UnitSize = (currentPortraitMode ? myViewSize_Portrait : myViewSize);

                dummyBgLayout.UnitSize = (currentPortraitMode ? myViewSize_Portrait : myViewSize);
                title.UnitSize = (currentPortraitMode ? titleSize_Portrait : titleSize);
                subtitle.UnitSize = (currentPortraitMode ? subtitleSize_Portrait : subtitleSize);
                buttonLayout.UnitSize = (currentPortraitMode ? titleSize_Portrait : titleSize);
                // buttonLayout is updated first, then bgLayout, then dummyBgLayout, so each
                // container lays out after its children have their new sizes.
                buttonLayout.UpdateLayout();

                bgLayout.UnitSize = (currentPortraitMode ? totalSize_Portrait : totalSize);
                bgLayout.UpdateLayout();
                dummyBgLayout.UpdateLayout();
            }
        }

        void UpdateView(Entity entity)
        {
            UpdateSize();

            NoScale = true;

            JsonMap uiJson = new JsonMap();
            // The keys read below are "unfocused_bg_icon", "title", "subtitle" and the nested
            // "extension.btn_text".
            uiJson.Parse(entity.CurrentElement.UIJson);

            string imagePath = uiJson.GetValueStr(uiJson.GetNode("unfocused_bg_icon"));
            // An empty image path keeps the previous background. An unchanged path is not
            // reassigned.
            if (!string.IsNullOrEmpty(imagePath) && bgLayout.BackgroundImage != imagePath)
            {
                FSLogger.DebugC("imagePath = %s1", imagePath);
                bgLayout.BackgroundImage = imagePath;
            }

            // Title and subtitle are assigned on every update, unlike the image, so a missing key
            // replaces the old text with whatever GetValueStr returns.
            title.Text = uiJson.GetValueStr(uiJson.GetNode("title"));
            title.UpdateLayout();

            subtitle.Text = uiJson.GetValueStr(uiJson.GetNode("subtitle"));
            subtitle.UpdateLayout();

            string btnText = uiJson.GetValueStr(uiJson.GetNode("extension.btn_text"));
            // A button label makes the plugin focusable and shows the button. Without one, the
            // plugin is not focusable and the button is hidden.
            if (!string.IsNullOrEmpty(btnText))
            {
                Focusable = true;
                button.Text = btnText;
                button.Show();
                // The button's focus is synced to the plugin's current focus, because the text can
                // arrive while the plugin is already focused.
                if (Focused)
                {
                    button.SetFocus();
                }
                else
                {
                    button.KillFocus();
                }
            }
            else
            {
                Focusable = false;
                button.Hide();
            }

            bgLayout.UpdateLayout();
        }

        public override UnitSize UnfocusedUnitSize()
        {
            // Returns only the portrait or normal size, never the wide size, based on the mode
            // last seen by UpdateSize.
            return (currentPortraitMode ? myViewSize_Portrait : myViewSize);
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }

        /// <summary>
        /// Describes an extension object that carries a btn_text string.
        /// </summary>
        class ButtonExtension
        {
            public string btn_text { get; set; }
        }
    }
}
