/*
 * Registers a launcher icon view plugin that adds nothing beyond its base title view: Alloc builds
 * an instance under the fixed CLASS_ID, and Doxygen returns the fixed description string.
 */
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using a = Tizen.TV.FLUX.Component;
using s = System.Text.Json;
using v = Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.System.Boost;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin
{
	internal class VPLauncherIconView : VPLauncherIconTitleView
	{
		public static readonly string CLASS_ID = "SourceLauncherIcon";
		public static readonly string DOXYGEN = "This ViewPlugin is used to display preview for source Launcher Icon.\n@Required Item : focused_icon, Unfosuced_icon, title";
		public VPLauncherIconView(ViewPluginBase parent, string classId, string instanceId) :
			base(parent, classId, instanceId)
		{
			FSLogger.DebugC("");
		}

		/// <summary>
		/// Factory entry point; each instance it makes carries CLASS_ID as its class id, and only
		/// the instance id comes from the caller.
		/// </summary>
		public static ViewPluginBase? Alloc(ViewPluginBase parent, string instanceId)
		{
			FSLogger.DebugC("Alloc : %s1 %s2", s1: instanceId, s2: CLASS_ID);
			return new VPLauncherIconView(parent, CLASS_ID, instanceId);
		}

		public override string Doxygen()
		{
			return DOXYGEN;
		}
	}
}
