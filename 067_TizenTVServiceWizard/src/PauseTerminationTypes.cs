// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// Whether the wizard may end when paused; while NotTerminated the Home key is grabbed.
	/// </summary>
	public enum PauseTerminationTypes
	{
		Default,
		NotTerminated,
	}
}
