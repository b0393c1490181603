/*
 * Shows one image tile built from the entity's unfocused icon, centred in a frame layout that
 * fills the parent view and sized as a square of the parent height. Create builds the layout and
 * the tile, then calls UpdateView, which Update also calls. Focus changes are passed straight to
 * the tile.
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Windows;
using Tizen.TV.NUI.VideoWindowControl;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin
{
    ///@privatesection @{
    /// <summary>
    /// @brief This ViewPlugin is used to display HomeImageTileBasic03 in Home.
    /// @Required Item : focused_icon
    /// </summary>
    internal class VPHomeImageTileBasic03 : VPFlexibleViewBase
    {
        public static readonly string CLASS_ID = "HomeImageTileBasic03";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display HomeImageTileBasic03 in Home.\n@Required Item : focused_icon\n";
        ///@}

        ///@publicsection @{
        protected ImageTileBasic imageTile = null;
        protected Layout bgLayout = null;
        ///@}

        public VPHomeImageTileBasic03(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        public override void Create(FluxView myView, Entity entity)
        {
            base.Create(myView, entity);

            bgLayout = new Layout(LayoutTypes.Frame);
            bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.Align = Aligns.Center;

            myView.Add(bgLayout);

            imageTile = new ImageTileBasic("C_ImageTileBasic_03")
            {
                Name = "ImageTileBasic03"
            };

            // The focused scale is set to 1 on every axis, so the tile keeps its size when
            // focused.
            imageTile.UpdateStateProperty(StateUtility.Focused, "Scale", new Tizen.NUI.Vector3(1.00f, 1.00f, 1.00f));
            bgLayout.Add(imageTile);
            UpdateView(entity);
        }

        ///@brief Create new ViewPlugin
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPHomeImageTileBasic03(parent, CLASS_ID, instanceId);
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused %s1 - %s2", ClassID, InstanceID);
            base.OnFocused(notifyEvent);
            imageTile.SetFocus();
            FSLogger.DebugC("OnFocused - end %s1 - %s2", ClassID, InstanceID);
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused %s1 - %s2", ClassID, InstanceID);
            base.OnUnfocused(selected, notifyEvent);
            imageTile.KillFocus();
        }

        public override void Update(Entity entity)
        {
            base.Update(entity);
            UpdateView(entity);
        }

        private void UpdateView(Entity entity)
        {
            UIData uiData = GetUIData(entity);

            // Both icon paths are resolved, but only the unfocused path is put on the tile, and
            // only when it differs from the current URL.
            rmInstance.GetLocalPath(entity, uiData.focused_icon, uiData.unfocused_icon, out string focusedIconPath, out string unfocusedIconPath);
            if (imageTile.MainImageResourceURL != unfocusedIconPath)
            {
                imageTile.MainImageResourceURL = unfocusedIconPath;
            }

            CalculateImageSize(unfocusedIconPath);
        }

        /// <summary>
        /// Makes viewSize a square of the parent height, so a height of 40 gives 40 by 40. When
        /// ParentHeight is 0 or less, the previous viewSize is kept and returned.
        /// </summary>
        public override UnitSize CalculateImageSize(string imagePath)
        {
            if (ParentHeight > 0)
            {
                viewSize = new UnitSize(ParentHeight, ParentHeight);
            }

            return viewSize;
        }

        public override void Destroy()
        {
            // The tile is disposed before the layout that holds it, and both before base.Destroy.
            EraseUtil.DisposeAndEraseComponent(ref imageTile);
            EraseUtil.DisposeAndEraseLayout(ref bgLayout);
            base.Destroy();
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
