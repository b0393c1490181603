/*
 * Shows the recent video preview on the home screen as a small subclass of VPHomeVideoView. Its
 * constructor adds a "Home" prefix to the inherited label and marks HomeRecent as having a recent
 * entry. Its Doxygen returns its own text.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// @brief VPHomeVideoRecentView (inherited from ViewPluginBase)
    /// </summary>
    class VPHomeVideoRecentView : VPHomeVideoView
    {
#region VP methods

        public static readonly string CLASS_ID = "HomeVideoRecentPreview";
        public static readonly string DOXYGEN = @"This ViewPlugin is used to display current broadcast with detail information.";

        public VPHomeVideoRecentView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            // Prefixes whatever label the base constructor set, so the log below shows the
            // combined label.
            this.label = "Home" + this.label;
            // Set to true on every construction; nothing here ever sets it back to false.
            HomeRecent.IsRecentExist = true;
            FSLogger.DebugC("[%s1]", this.label);
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPHomeVideoRecentView(parent, CLASS_ID, instanceId);
        }
        public override string Doxygen()
        {
            return DOXYGEN;
        }
#endregion
    }

}
