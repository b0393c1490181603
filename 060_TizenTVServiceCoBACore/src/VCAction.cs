namespace Tizen.TV.Service.CoBA.Core
{
	public enum VCAction
	{
		None = 0,
		// * Focused Component
		CompSelect = 1,
		CompSetFocus = 2,
		CompCustom = 3,
		// * Extra Menu
		FocusedCompShowMenu = 4,
		FocusedCompSelectMenu = 5,
		// * Focused Layer
		// * [YB] Layer 도 selected 할 수 있게 변경
		LayerSetFocus = 6,
		LayerSelect = 7,
		ToastException = 8,
		// * The setting layer's hold-press command (006); no file gives its number
		ScreenRegionControl = 9,
	}
}
