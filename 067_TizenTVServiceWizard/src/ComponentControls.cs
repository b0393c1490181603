// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// What the "control_object" command does to a wizard object: show or hide it, set or unset its
	/// custom text, set or unset its custom colour preset.
	/// </summary>
	public enum ComponentControls
	{
		Show,
		Hide,
		CustomTextSet,
		CustomTextUnset,
		CustomColorSet,
		CustomColorUnset,
	}
}
