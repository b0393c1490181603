// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// A setup page's side of a phone's session: an activity lists these in MobilePageList under
	/// the step name the phone sends, and they hear the phone's connection, steps and messages.
	/// </summary>
	public interface IWizardMobilePage
	{
		string PageName { get; }

		void OnStepChangedForMobile(string curStep, string preStep, PageMovingDirections direction);

		void OnMobileConnected(MobileConnectionStatuses status);

		void OnMobileUnConnected(string mobileName, MobileUnConntionReasons reason = MobileUnConntionReasons.None);

		void OnMobileDelaying(string mobileName);

		bool WhetherActivityForMobile();

		bool WhetherSkipForMobile(PageMovingDirections direction);

		void OnMessageFromMobile(string message);
	}
}
