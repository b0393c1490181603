/*
 * Shows a LiveTV default-channel tile on the VPHomeImageTileBottom06 layout and adds one centred,
 * non-interactive text box that shows the channel name. Create sets a fixed view size before the
 * base builds its tile, places the text box inside the tile's AdditionalInfo2 element and then
 * fills it. Update lets the base refresh first and then applies the name again. Focus changes are
 * passed on to the text box, and Destroy disposes it before the base tears down the rest.
 */
using System.Diagnostics;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;

using static Tizen.TV.Service.ViewPlugin.FSDefine;


using NUIAlignment = Tizen.NUI.Alignment;
using NUIApplication = Tizen.NUI.Application;
using NUIColor = Tizen.NUI.Color;
using NUIControl = Tizen.NUI.Control;
using NUIPosition2D = Tizen.NUI.Position2D;
using NUIVector2 = Tizen.NUI.Vector2;
using NUIVector3 = Tizen.NUI.Vector3;
using NUIVector4 = Tizen.NUI.Vector4;

namespace Tizen.TV.Service.ViewPlugin
{
    /// \brief This ViewPlugin is used to display default channel in LiveTV. LiveTVDefaultChPreview is the Subclass of IconPreview.
    /// \type ROUND/ROUNDRECT : 317/154  \n 
    /// \type UNFOCUSED FOCUSED Icon file type : png or jpg \n
    /// \type Background file type : png \n
    /// @Option_Size : 317, 154
    /// @Option_Outline :  04pt, CC_WT
    /// @Option_Line : 02pt, CC_WT
    /// @Option_Background_Color : CC_WT, 60%
    /// @Option_Channel_Size : 20, 26
    /// @Option_Size : 20, 26
    /// @Option_Text_Size : TA24, LH28
    /// @Option_Text_Size : TA24, LH28
    /// @Option_Text_Size : TA24, LH28
    /// @Option_TextColor_Focused : xxx CP_XXX
    /// @Option_TextColor_Unfocused : xxx CP_XXX
    /// @Option_Left_Top : O - CP_XXX
    /// @Option_Left_Bottom : O - CP_XXX
    /// @Option_Right_Top : X
    /// @Option_Right_Bottom : 24pt, S - CP_WT, M - CP_WT, L - CP_WT
    /// @Required Item : focused_icon, unfocused_icon
    /// @Optional Item : title, subtitle
    /// @Extension : channel_name
    class VPHomeLiveTVDefaultChView : VPHomeImageTileBottom06
    {
        public static readonly string CLASS_ID = "LiveTVDefaultChPreview";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display default channel in LiveTV. LiveTVDefaultChPreview is the Subclass of IconPreview.\n" +
            "@Required Item : focused_icon, unfocused_icon\n" +
            "@Optional Item : title, subtitle\n" +
            "@Extension : channel_name";
        /// <summary>
        /// Holds the last channel name written by UpdateView. It is an empty string, not null, when
        /// the entity has no home extension or no channel_name.
        /// </summary>
        protected string channelName;
        /// <summary>
        /// Fixed 20 by 26 unit size that Create assigns to ViewSize, so every instance gets this
        /// size whatever the entity data holds.
        /// </summary>
        private UnitSize channelIconSize = new UnitSize(20, 26);
        /// <summary>
        /// Created in Create and disposed in Destroy. UpdateView and the focus handlers use it
        /// without a null check, so they rely on Create having run first.
        /// </summary>
        private TextBox channelTextBox = null;

        public VPHomeLiveTVDefaultChView(ViewPluginBase parent, string classId,
                                       string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.Debug();
        }
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : {0} {1}", instanceId, CLASS_ID);
            return new VPHomeLiveTVDefaultChView(parent, CLASS_ID, instanceId);
        }

        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC("Create: {0} - {1}", ClassID, InstanceID);
            // Assigned before base.Create, so the size is already in place while the base builds
            // the tile.
            ViewSize = channelIconSize;
            base.Create(myView, entity);

            channelTextBox = new TextBox("C_TextBoxSingleLine_01")
            {
                UnitSize = new UnitSize(12, 5),
                ThemeTextColorPreset = "CP_Info190",
                PointSize = Constant.T24,
                HorizontalAlign = HorizontalAlignment.Center,
                VerticalAlign = VerticalAlignment.Center,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center
            };
            // Touch and tap input are switched off on the label only; the tile keeps its own input
            // settings.
            channelTextBox.InputEnabler["Touch"] = false;
            channelTextBox.InputEnabler["Tap"] = false;

            ((imageTile.GetElement("AdditionalInfo2") as ImageTileBasic))?.Add(channelTextBox);

            UpdateView(entity);
        }

        public override void Destroy()
        {
            FSLogger.DebugC("Destroy {0} - {1}", ClassID, InstanceID);

            EraseUtil.DisposeAndErase(ref channelTextBox);

            base.Destroy();
        }

        private void UpdateView(Entity entity)
        {
            UIData uiData = GetUIData(entity);
            HomeExtension homeExtension = GetHomeExtension(uiData);

            MyFluxView.UnitSize = ViewSize;
            channelName = homeExtension?.channel_name ?? string.Empty;
            channelTextBox.Text = channelName;
            // The label is raised after its text changes, so it stays above sibling elements
            // inside AdditionalInfo2.
            channelTextBox.RaiseToTop();

            // Relayout runs last, so the tile reflects both the new size and the new text.
            imageTile.UpdateLayout();
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            // The label takes focus before the base focus logic runs, and OnUnfocused removes it
            // only after the base has finished, so the label's focus brackets the tile's focus.
            channelTextBox.SetFocus();
            base.OnFocused(notifyEvent);
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            base.OnUnfocused(selected, notifyEvent);
            channelTextBox.KillFocus();
        }
        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update {0} - {1}", ClassID, InstanceID);
            // The base refresh runs first, and UpdateView then applies the size and channel name
            // again on top of it.
            base.Update(entity);
            UpdateView(entity);
        }


        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }

}
