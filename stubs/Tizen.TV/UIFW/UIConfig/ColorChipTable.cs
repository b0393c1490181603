// Stand-in for the TV's UI configuration (Tizen.TV.UIFW.UIConfig.ColorChipTable): the theme's colour chips; no colour table is loaded here, so no chip exists.
namespace Tizen.TV.UIFW.UIConfig
{
    public class ColorChipTable
    {
        public static ColorChipTable Instance { get; } = new ColorChipTable();

        /// <summary>Whether the loaded colour tables hold the chip: none is loaded here (false).</summary>
        public bool ExistColorChip(string colorChip) => false;
    }
}
