// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// How the wizard reached a page: the next or previous move, a jump to a named page, or the
	/// start; the mobile's direction words "next", "prev", "jump", "start" map to them.
	/// </summary>
	public enum PageMovingDirections
	{
		Next,
		Previous,
		Jump,
		Start,
	}
}
