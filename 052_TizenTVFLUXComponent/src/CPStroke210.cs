/*
 * Builds a public color preset for a stroke in which focus, not selection or disabling, picks the
 * chip: Basic210 for unfocused states and Basic200 for focused ones.
 */
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for Stroke210.
    /// </summary>
    public class CPStroke210 : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        public const string Name = "CP_Stroke210";

        /// <summary>
        /// Constructor
        /// </summary>
        public CPStroke210() : base()
        {
            ColorPresetSet[StateUtility.Normal] = ColorChip.Basic210.Name;
            ColorPresetSet[StateUtility.Selected] = ColorChip.Basic210.Name;
            // Disabled shares Basic210 with normal and selected, so a disabled stroke is not told
            // apart by color.
            ColorPresetSet[StateUtility.Disabled] = ColorChip.Basic210.Name;

            // Each focused state uses Basic200 whatever its selected or disabled flag.
            ColorPresetSet[StateUtility.NormalFocused] = ColorChip.Basic200.Name;
            ColorPresetSet[StateUtility.SelectedFocused] = ColorChip.Basic200.Name;
            ColorPresetSet[StateUtility.DisabledFocused] = ColorChip.Basic200.Name;

            ColorPresetSet[StateUtility.NormalChecked] = ColorChip.Basic210.Name;
            ColorPresetSet[StateUtility.SelectedChecked] = ColorChip.Basic210.Name;
            ColorPresetSet[StateUtility.DisabledChecked] = ColorChip.Basic210.Name;

            ColorPresetSet[StateUtility.NormalFocusedChecked] = ColorChip.Basic200.Name;
            ColorPresetSet[StateUtility.SelectedFocusedChecked] = ColorChip.Basic200.Name;
            ColorPresetSet[StateUtility.DisabledFocusedChecked] = ColorChip.Basic200.Name;

            // Pressing without focus stays on Basic210, and pressing with focus stays on Basic200,
            // so a press adds no change beyond focus.
            ColorPresetSet[StateUtility.NormalPressed] = ColorChip.Basic210.Name;

            ColorPresetSet[StateUtility.NormalFocusedPressed] = ColorChip.Basic200.Name;

            // Every hovered state, including the disabled and unfocused ones, takes Basic200, so
            // hovering draws the stroke the same as focus.
            ColorPresetSet[StateUtility.NormalHovered] = ColorChip.Basic200.Name;
            ColorPresetSet[StateUtility.NormalFocusedHovered] = ColorChip.Basic200.Name;
            ColorPresetSet[StateUtility.SelectedHovered] = ColorChip.Basic200.Name;
            ColorPresetSet[StateUtility.SelectedFocusedHovered] = ColorChip.Basic200.Name;
            ColorPresetSet[StateUtility.DisabledHovered] = ColorChip.Basic200.Name;
            ColorPresetSet[StateUtility.DisabledFocusedHovered] = ColorChip.Basic200.Name;
        }
    }
}
