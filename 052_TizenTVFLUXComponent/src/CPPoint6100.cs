/*
 * Builds a public color preset based on Point6100 that separates states only by the disabled flag
 * and pressing: Point6100 for enabled states and Point640 for disabled or pressed ones, regardless
 * of focus, checking or hover.
 */
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for Point6100.
    /// </summary>
    public class CPPoint6100 : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        public const string Name = "CP_Point6100";

        /// <summary>
        /// Constructor
        /// </summary>
        public CPPoint6100() : base()
        {
            ColorPresetSet[StateUtility.Normal] = ColorChip.Point6100.Name;
            ColorPresetSet[StateUtility.Selected] = ColorChip.Point6100.Name;
            // Disabled takes Point640, and this split between Point6100 and Point640 repeats
            // unchanged in the focused and checked groups.
            ColorPresetSet[StateUtility.Disabled] = ColorChip.Point640.Name;

            // Focused entries repeat the unfocused ones, so gaining focus produces no color change
            // with this preset.
            ColorPresetSet[StateUtility.NormalFocused] = ColorChip.Point6100.Name;
            ColorPresetSet[StateUtility.SelectedFocused] = ColorChip.Point6100.Name;
            ColorPresetSet[StateUtility.DisabledFocused] = ColorChip.Point640.Name;

            ColorPresetSet[StateUtility.NormalChecked] = ColorChip.Point6100.Name;
            ColorPresetSet[StateUtility.SelectedChecked] = ColorChip.Point6100.Name;
            ColorPresetSet[StateUtility.DisabledChecked] = ColorChip.Point640.Name;

            ColorPresetSet[StateUtility.NormalFocusedChecked] = ColorChip.Point6100.Name;
            ColorPresetSet[StateUtility.SelectedFocusedChecked] = ColorChip.Point6100.Name;
            ColorPresetSet[StateUtility.DisabledFocusedChecked] = ColorChip.Point640.Name;

            // Pressing, focused or not, shows Point640, the same chip used for disabled states.
            ColorPresetSet[StateUtility.NormalPressed] = ColorChip.Point640.Name;

            ColorPresetSet[StateUtility.NormalFocusedPressed] = ColorChip.Point640.Name;

            // Hovered entries follow the enabled or disabled split, with no separate hover chip.
            ColorPresetSet[StateUtility.NormalHovered] = ColorChip.Point6100.Name;
            ColorPresetSet[StateUtility.NormalFocusedHovered] = ColorChip.Point6100.Name;
            ColorPresetSet[StateUtility.SelectedHovered] = ColorChip.Point6100.Name;
            ColorPresetSet[StateUtility.SelectedFocusedHovered] = ColorChip.Point6100.Name;
            ColorPresetSet[StateUtility.DisabledHovered] = ColorChip.Point640.Name;
            ColorPresetSet[StateUtility.DisabledFocusedHovered] = ColorChip.Point640.Name;
        }
    }
}
