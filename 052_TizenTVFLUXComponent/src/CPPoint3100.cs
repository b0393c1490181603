/*
 * Builds a public color preset based on Point3100, mapping each widget state to one of four chips
 * chosen by focus and by the disabled flag: Point3100 and Point340 unfocused, Point4100 and
 * Point440 focused.
 */
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for Point3100.
    /// </summary>
    public class CPPoint3100 : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        public const string Name = "CP_Point3100";

        /// <summary>
        /// Constructor
        /// </summary>
        public CPPoint3100() : base()
        {
            ColorPresetSet[StateUtility.Normal] = ColorChip.Point3100.Name;
            ColorPresetSet[StateUtility.Selected] = ColorChip.Point3100.Name;
            // Disabling swaps Point3100 for Point340; checked states repeat the same split, so
            // checking alone never changes the color.
            ColorPresetSet[StateUtility.Disabled] = ColorChip.Point340.Name;

            ColorPresetSet[StateUtility.NormalFocused] = ColorChip.Point4100.Name;
            ColorPresetSet[StateUtility.SelectedFocused] = ColorChip.Point4100.Name;
            ColorPresetSet[StateUtility.DisabledFocused] = ColorChip.Point440.Name;

            ColorPresetSet[StateUtility.NormalChecked] = ColorChip.Point3100.Name;
            ColorPresetSet[StateUtility.SelectedChecked] = ColorChip.Point3100.Name;
            ColorPresetSet[StateUtility.DisabledChecked] = ColorChip.Point340.Name;

            ColorPresetSet[StateUtility.NormalFocusedChecked] = ColorChip.Point4100.Name;
            ColorPresetSet[StateUtility.SelectedFocusedChecked] = ColorChip.Point4100.Name;
            ColorPresetSet[StateUtility.DisabledFocusedChecked] = ColorChip.Point440.Name;

            // The two pressed entries reuse the disabled chip for their focus level instead of a
            // dedicated pressed chip.
            ColorPresetSet[StateUtility.NormalPressed] = ColorChip.Point340.Name;

            ColorPresetSet[StateUtility.NormalFocusedPressed] = ColorChip.Point440.Name;

            // Any enabled hovered state takes the focused chip Point4100, so hovering looks like
            // focus; disabled hovered states take Point440 whether focused or not.
            ColorPresetSet[StateUtility.NormalHovered] = ColorChip.Point4100.Name;
            ColorPresetSet[StateUtility.NormalFocusedHovered] = ColorChip.Point4100.Name;
            ColorPresetSet[StateUtility.SelectedHovered] = ColorChip.Point4100.Name;
            ColorPresetSet[StateUtility.SelectedFocusedHovered] = ColorChip.Point4100.Name;
            ColorPresetSet[StateUtility.DisabledHovered] = ColorChip.Point440.Name;
            ColorPresetSet[StateUtility.DisabledFocusedHovered] = ColorChip.Point440.Name;
        }
    }
}
