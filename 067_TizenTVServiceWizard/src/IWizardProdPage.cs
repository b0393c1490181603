using System.Collections.Generic;
using Tizen.TV.FLUX.Component;

// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// A setup page shown on the TV: an activity lists its pages in ProdPageList, and the wizard
	/// asks each whether it takes part and is skipped, prepares, shows and hides it on each move
	/// and shows its PageLayout in the content layer.
	/// </summary>
	public interface IWizardProdPage
	{
		string ActivityId { get; }

		string PageName { get; }

		Layout PageLayout { get; }

		void OnCreate();

		void OnDestroy();

		void OnPrepare(PageMovingDirections direction);

		void OnShow(PageMovingDirections direction);

		void OnHide(PageMovingDirections direction);

		bool WhetherActivity();

		bool WhetherSkip();

		void OnWizardObjectClick(Components obj);

		void OnPageChanged(string curPage, string prePage);

		void OnPagePassed(List<string> passedpage, PageMovingDirections direction);

		void DeveloperInfo(ref DeveloperInfos info);

		void OnPageMessage(string from, string message, ref string reply);
	}
}
