/*
 * Gives callers a static, read-only view of wizard state. Most getters read one property of the
 * shared WizardContext singleton, the page list comes from the WizardPageManager singleton, and
 * IsReversed defers to WizardConfigUtil. Several getters return fixed values rather than state.
 */
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.Wizard.Core.Utils;

// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	public class WizardData
	{
		/// <summary>
		/// The result is always true, so it tells nothing about whether data actually holds any
		/// pages.
		/// </summary>
		public static bool GetPageList(out Dictionary<string, IWizardProdPage> data)
		{
            data = Singleton<Core.WizardPageManager>.GetInstance().GetPageList();
            return true;
		}

        public static bool GetAllPageListFromJson(out List<string> data)
        {
            data = Singleton<Core.WizardContext>.GetInstance().AllPageListFromJson;
            return true;
        }

		public static int GetWizardType()
		{
			// Exposes the context's WizardType as an int, so callers compare against the numeric
			// values of SetupTypes.
			return (int)Singleton<Core.WizardContext>.GetInstance().WizardType;
		}

		public static string GetCurrentPageName()
		{
			return Singleton<Core.WizardContext>.GetInstance().CurrentPageName;
		}

		public static string GetBeforePageName()
		{
			return Singleton<Core.WizardContext>.GetInstance().BeforePageName;
		}

		public static int GetCurrentStepNum()
		{

			return 1;
		}

		public static int GetTotalStepCount()
		{
			return 1;
		}

		public static string GetStartPageParameter()
		{
			return Singleton<Core.WizardContext>.GetInstance().StartPageParam;
		}

		public static string GetLauncherApp()
		{
			return Singleton<Core.WizardContext>.GetInstance().Launcher;
		}

		public static Bundle GetLauncherBundle()
		{
			// Each call returns a new, empty Bundle that carries none of the received launch data.
			return new Bundle();
		}

		public static string GetFirstPageName()
		{
			return Singleton<Core.WizardContext>.GetInstance().FirstPageName;
		}

		public static bool IsStepVisible()
		{

			return false;
		}

		/// <summary>
		/// Unlike most getters here, this reads configuration through WizardConfigUtil rather than
		/// the context.
		/// </summary>
		public static bool IsReversed()
        {

            return WizardConfigUtil.IsReversed();
		}

		public static bool IsOOBERestarted()
		{
			return Singleton<Core.WizardContext>.GetInstance().OOBERestarted;
		}

		public static bool IsMobileOOBEStaus()
		{
			return false;
		}

		public static string GetMobileOOBEVersion()
		{
			return "";
		}

		public static string GetWizardBGImgName()
		{
			return "";
		}

		public static string GetBGMPath()
		{
			return Singleton<Core.WizardContext>.GetInstance().BGMPath;
		}

		public static string GetURI()
		{
			return Singleton<Core.WizardContext>.GetInstance().JsonUri;
		}
	}
}
