/*
 * Shows an icon preview tile. Drawing and data binding come from VPHomeImageTileBottom06, and this
 * class only fixes the tile size and supplies its own class id and description text.
 */
using System.IO;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.FLUX;
using NUIConstants = Tizen.NUI.Constants;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// This ViewPlugin is used to display Icon Preview in LiveTV.
    /// @Required Item : focused_icon, unfocused_icon
    /// @Optional Item : title, subtitle
    /// @Extension : width
    /// </summary>
    internal class VPHomeFunctionIconView : VPHomeImageTileBottom06
    {
        public static readonly string CLASS_ID = "SourceLauncherPreview";
        /// <summary>
        /// Returned by Doxygen(). It lists which entity items the tile requires and which are
        /// optional.
        /// </summary>
        public static readonly string DOXYGEN =
            "This ViewPlugin is used to display Icon Preview in LiveTV.\n" +
            "@Required Item : focused_icon, unfocused_icon\n" +
            "@Optional Item : title, subtitle\n" +
            "@Extension : width ";

        /// <summary>
        /// Fixed tile size of 21 by 26 units, applied in Create.
        /// </summary>
        private UnitSize fountionIconSize = new UnitSize(21, 26);

        public VPHomeFunctionIconView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        /// <summary>
        /// Factory that builds the view with CLASS_ID, so instances report "SourceLauncherPreview"
        /// as their class id.
        /// </summary>
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPHomeFunctionIconView(parent, CLASS_ID, instanceId);
        }

        public override void Create(FluxView myView, Entity entity)
        {
            // Set before base.Create so the base class already sees this size while it builds the
            // tile.
            ViewSize = fountionIconSize;
            base.Create(myView, entity);
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
