/*
 * Registers an image-and-text home tile under the class id "InternetPreview". All drawing and
 * focus handling come from VPHomeImageTextView. This class adds only its own factory, constructor
 * and description text.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin;
using Tizen.NUI;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// InternetPreview view plugin.
    /// </summary>
    internal class VPHomeInternetImageView : VPHomeImageTextView
    {
        public static readonly string CLASS_ID = "InternetPreview";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display internet preivew in EdenView. InternetPreview is the Subclass of VPAdvancedImageView\n" +
                                                "@Required Item : focused_icon. Unfosuced_icon\n" +
                                                "@Extension : isLock, dim";

        /// <summary>
        /// Factory that hides the base Alloc so instances carry the InternetPreview class id.
        /// </summary>
        public new static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            CLog.Info("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPHomeInternetImageView(parent, CLASS_ID, instanceId);
        }

        public VPHomeInternetImageView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            CLog.Info("");
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
