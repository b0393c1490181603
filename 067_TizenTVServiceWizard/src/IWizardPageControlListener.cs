/*
 * Declares the wizard-side operations a command listener implements: page moves, screen object and
 * background music control, KPI logging, messages to pages and the phone, pause behaviour and
 * activity reloads.
 */
using Tizen.TV.Service.CoBA.Core;

// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// Carries out the page commands ("go_to_next_page", "control_object", ...) that the command
	/// manager receives.
	/// </summary>
	public interface IWizardPageControlListener
	{
		void GotoSpecificPageWithSkip(string prevPageName, string targetPageName, PageMovingDirections direction);

		void GotoNextPage();

		void GotoPrevPage();

		void GotoSpecificPage(string targetPageName);

		void GotoStartPage();

		void ExitApp();

		void RestructOrderedPage();

		/// <summary>
		/// Custom is empty by default; the ComponentControls set values carry a custom text or
		/// colour preset.
		/// </summary>
		void ControlObject(Components obj, ComponentControls control, string custom = "");

		void ControlBGM(BGMControls control);

		void SendKPILog(string message);

		/// <summary>
		/// The reply callback is optional and null by default.
		/// </summary>
		void SendPageMessage(string from, string dest, string message, ServiceManager.ReplyCallback callback = null);

		void SendMessageToMobile(string message);

		void SetPauseExitStatus(PauseTerminationTypes status);

		void ReloadActivity(string pacakgeid = "");
	}
}
