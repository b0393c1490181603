using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.Core;

// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// Page moves asked for by name: each invokes the wizard's command of that move through the
	/// service manager, where the command manager hands it to the wizard.
	/// </summary>
	public static class WizardPageControl
	{
		public static bool GotoNextPage()
		{
			return ServiceManager.GetInstance().InvokeService("go_to_next_page", null);
		}

		public static bool GotoPrevPage()
		{
			return ServiceManager.GetInstance().InvokeService("go_to_prev_page", null);
		}

		public static bool GotoSpecificPage(string targetPageName)
		{
			JObject param = new JObject();
			param["targetPageName"] = targetPageName;
			return ServiceManager.GetInstance().InvokeService("go_to_specific_page",
				new Dictionary<string, string> { { "param", param.ToString() } });
		}
	}
}
