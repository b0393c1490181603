/*
 * Value pair of category and layout. A default instance holds None in both fields.
 */
namespace VirtualRemoteControl.Core.Shared
{
	public struct MainPadLayout
	{
		public CategoryKind category;
		public LayoutKind layoutKind;
	}
}
