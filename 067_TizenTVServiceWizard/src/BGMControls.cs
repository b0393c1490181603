// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// What the "control_bgm" command does to the background music.
	/// </summary>
	public enum BGMControls
	{
		Stop,
	}
}
