/*
 * Registers a RoundRectIconView plugin that reuses VPHomeSettingIconView as it is, except that its
 * constructor clears bBGPlateRound before the base Create runs.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using static Tizen.TV.Service.ViewPlugin.FSDefine;

using NUIAlignment = Tizen.NUI.Alignment;
using NUIApplication = Tizen.NUI.Application;
using NUIColor = Tizen.NUI.Color;
using NUIControl = Tizen.NUI.Control;
using NUIPosition2D = Tizen.NUI.Position2D;
using NUIVector2 = Tizen.NUI.Vector2;
using NUIVector3 = Tizen.NUI.Vector3;
using NUIVector4 = Tizen.NUI.Vector4;
using Tizen.Multimedia;
using Tizen.TV.FLUX.PageTransition;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.TV.Service.ViewPlugin
{
    /// \brief This ViewPlugin is used to display RoundRectIconView in Home.
    /// \type ROUND/ROUNDRECT : 99/142
    /// \type UNFOCUSED FOCUSED Icon file type : png or jpg
    /// @Option_Size : 99, 142
    /// @Option_Background_Color : CC_BG_HOME_RECENT
    class VPHomeRoundRectIconView : VPHomeSettingIconView
    {
        public static readonly string CLASS_ID = "RoundRectIconView";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display RoundRectIconView in Home.";

        public VPHomeRoundRectIconView(ViewPluginBase parent, string classId,
                                       string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.Debug();
            // Set in the constructor, before Create runs, so anything the base derives from
            // bBGPlateRound during Create already sees false.
            bBGPlateRound = false;
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : {0} {1}", instanceId, CLASS_ID);
            // Every instance created here gets CLASS_ID as its class id; only the instance id
            // varies.
            return new VPHomeRoundRectIconView(parent, CLASS_ID, instanceId);
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
        
        public override void Create(FluxView myView, Entity entity)
        {
            // Forwards without changes, so creation behaves exactly as in VPHomeSettingIconView.
            base.Create(myView, entity);
        }
        
    }
}
