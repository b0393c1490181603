// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// The wizard's own screen objects around a page, which a page shows, hides or recolours
	/// through the "control_object" command and whose clicks it hears.
	/// </summary>
	public enum Components
	{
		IndicatorAll,
		StepIndicator,
		SkipText,
		PreviousButton,
		NextButton,
		DimmingBG,
		DeveloperInfo,
		BGImage,
		PillarboxImage,
	}
}
