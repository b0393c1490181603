/*
 * Draws one rounded-corner image that fills the view and switches between a focused and an
 * unfocused image as focus changes. Create builds the image box and fills it through UpdateView.
 * UpdateView resolves both image paths, sizes the view after passing the unfocused path to
 * CalculateImageSize, and picks the path that matches the current focus state. OnFocused and
 * OnUnfocused read the two paths from fields, so UpdateView must have resolved them before the
 * first focus change. On signage devices the image is also dimmed according to the entity's dim
 * flag.
 */
using System.Diagnostics;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Multimedia;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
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
    /// \brief This ViewPlugin is used to display RoundedView in EdneView
    /// @Option_Size : 317 185 \n
    /// @Option_Size : 317 185 \n
    /// @Option_Right_Bottom : 24pt, S - CP_WT, M - CP_WT, L - CP_WT
    /// @Required Item : focused_icon. Unfosuced_icon
    class VPHomeRoundedView : VPFlexibleViewBase
    {
        public static readonly string CLASS_ID = "VPHomeRoundedView";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display RoundedView in EdneView\n" +
            "@Required Item : focused_icon. Unfosuced_icon\n";

        /// <summary>
        /// Created in Create and disposed in Destroy. The focus handlers and UpdateView use it
        /// without a null check.
        /// </summary>
        protected ImageBox mainImageBox = null;
        /// <summary>
        /// Local paths that GetLocalPath fills in UpdateView from the entity's focused_icon and
        /// unfocused_icon.
        /// </summary>
        protected string unfocusedBGURL = null;
        protected string focusedBGURL = null;

        public VPHomeRoundedView(ViewPluginBase parent, string classId,
                                       string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.Debug();
        }
        public override void Create(FluxView myView, Entity entity)
        {
            base.Create(myView, entity);
            // Set after base.Create, so this value replaces any focus line the base set during
            // creation.
            FocusLine = FocusLineEffect.None;

            mainImageBox = new ImageBox();
            // Both resize policies fill the parent, and UpdateView also gives the box an explicit
            // UnitSize taken from viewSize.
            mainImageBox.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            mainImageBox.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            mainImageBox.InputEnabler["Touch"] = false;
            mainImageBox.InputEnabler["Tap"] = false;
            mainImageBox.UnitCornerRadiusSizeType = UnitCornerRadiusSizeTypes.Middle;
            mainImageBox.RoundCornerEnabled = true;
            mainImageBox.RoundCornerStrokeEnabled = true;
            mainImageBox.UpdateLayout();
            myView.Add(mainImageBox);
            UpdateView(entity);
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : {0} {1}", instanceId, CLASS_ID);
            return new VPHomeRoundedView(parent, CLASS_ID, instanceId);
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused {0} - {1}", ClassID, InstanceID);
            base.OnFocused(notifyEvent);
            // Base focus handling runs before the image swap, here and in OnUnfocused alike.
            mainImageBox.ResourceUrl = focusedBGURL;
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            base.OnUnfocused(selected, notifyEvent);
            mainImageBox.ResourceUrl = unfocusedBGURL;
        }

        public override void Update(Entity entity)
        {
            base.Update(entity);
            UpdateView(entity);
        }

        private void UpdateView(Entity entity)
        {
            UIData uiData = GetUIData(entity);
            rmInstance.GetLocalPath(entity, uiData.focused_icon, uiData.unfocused_icon, out focusedBGURL, out unfocusedBGURL);
            // Only the unfocused path is passed to CalculateImageSize. viewSize, read on the next
            // lines, sizes both the view and the image box whichever image is shown.
            CalculateImageSize(unfocusedBGURL);
            MyFluxView.UnitSize = viewSize;

            mainImageBox.UnitSize = viewSize;
            // Chooses by the current focus state, so an update that arrives while the view is
            // focused keeps the focused image.
            mainImageBox.ResourceUrl = Focused ? focusedBGURL : unfocusedBGURL;

            if (FSSystemProperty.IsSignage)
            {
                HomeExtension homeExt = GetHomeExtension(uiData);
                // Dimming happens only when dim is exactly true, which gives 0.4. A null extension
                // or a false flag gives 1.0. Off signage devices, Opacity is left unchanged.
                mainImageBox.Opacity = homeExt?.dim == true ? 0.4f : 1.0f;
            }

            mainImageBox.UpdateLayout();
        }


        public override void Destroy()
        {
            EraseUtil.DisposeAndEraseComponent(ref mainImageBox);

            base.Destroy();
        }
        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }

}
