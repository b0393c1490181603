/*
 * Groups two colour preset tables, one for fill and one for outer stroke, with a font family and a
 * point size.
 */
namespace Tizen.TV.NUI
{
    public class ColorPreset
    {
        public ColorPresetTable ColorPresetSet = new ColorPresetTable();
        public ColorPresetTable OutStrokeColorPresetSet = new ColorPresetTable();
        public string FontFamily = null;
        public int PointSize = 0;

        public ColorPreset()
        {
        }

        /// <summary>
        /// Gets new tables from each table's own Clone and copies the font family reference and
        /// point size into a fresh preset.
        /// </summary>
        public ColorPreset Clone()
        {
            ColorPreset cp = new ColorPreset();
            cp.ColorPresetSet = ColorPresetSet.Clone();
            cp.OutStrokeColorPresetSet = OutStrokeColorPresetSet.Clone();
            cp.FontFamily = FontFamily;
            cp.PointSize = PointSize;

            return cp;
        }
    }
}
