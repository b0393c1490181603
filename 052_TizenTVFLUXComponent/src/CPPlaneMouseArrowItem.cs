/*
 * Builds the color preset for a mouse arrow item by mapping widget states to color chip names:
 * BG270 at rest, BG1100 when focused, pressed chips on press and Hover300 on hover, with disabled
 * states taking their own chips in several cases. Unlike the image tile presets, it assigns every
 * pressed and hovered combination of normal, selected and disabled.
 */
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for PlaneMouseArrowItem.
    /// </summary>
    internal class CPPlaneMouseArrowItem : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        internal const string Name = "CP_PlaneMouseArrowItem";

        /// <summary>
        /// Constructor
        /// </summary>
        internal CPPlaneMouseArrowItem() : base()
        {
            ColorPresetSet[StateUtility.Normal] = ColorChip.BG270.Name;
            ColorPresetSet[StateUtility.Selected] = ColorChip.BG270.Name;
            // Disabled is the only unfocused, unchecked state that differs, dropping to BG220;
            // once checked, disabled returns to BG270.
            ColorPresetSet[StateUtility.Disabled] = ColorChip.BG220.Name;

            // Focus overrides the disabled flag: all three focused states share BG1100.
            ColorPresetSet[StateUtility.NormalFocused] = ColorChip.BG1100.Name;
            ColorPresetSet[StateUtility.SelectedFocused] = ColorChip.BG1100.Name;
            ColorPresetSet[StateUtility.DisabledFocused] = ColorChip.BG1100.Name;

            ColorPresetSet[StateUtility.NormalChecked] = ColorChip.BG270.Name;
            ColorPresetSet[StateUtility.SelectedChecked] = ColorChip.BG270.Name;
            ColorPresetSet[StateUtility.DisabledChecked] = ColorChip.BG270.Name;

            ColorPresetSet[StateUtility.NormalFocusedChecked] = ColorChip.BG1100.Name;
            ColorPresetSet[StateUtility.SelectedFocusedChecked] = ColorChip.BG1100.Name;
            ColorPresetSet[StateUtility.DisabledFocusedChecked] = ColorChip.BG1100.Name;

            ColorPresetSet[StateUtility.NormalPressed] = ColorChip.Pressed360.Name;
            ColorPresetSet[StateUtility.NormalFocusedPressed] = ColorChip.Pressed3100.Name;

            ColorPresetSet[StateUtility.SelectedPressed] = ColorChip.Pressed360.Name;
            ColorPresetSet[StateUtility.SelectedFocusedPressed] = ColorChip.Pressed3100.Name;

            // Disabled pressed uses Basic120 without focus, but with focus it uses the same
            // Pressed3100 as the enabled states.
            ColorPresetSet[StateUtility.DisabledPressed] = ColorChip.Basic120.Name;
            ColorPresetSet[StateUtility.DisabledFocusedPressed] = ColorChip.Pressed3100.Name;

            ColorPresetSet[StateUtility.NormalHovered] = ColorChip.Hover300.Name;
            ColorPresetSet[StateUtility.NormalFocusedHovered] = ColorChip.Hover300.Name;
            ColorPresetSet[StateUtility.SelectedHovered] = ColorChip.Hover300.Name;
            ColorPresetSet[StateUtility.SelectedFocusedHovered] = ColorChip.Hover300.Name;
            // Disabled hovered without focus is the only hovered state not on Hover300, using
            // BG240 instead.
            ColorPresetSet[StateUtility.DisabledHovered] = ColorChip.BG240.Name;
            ColorPresetSet[StateUtility.DisabledFocusedHovered] = ColorChip.Hover300.Name;
        }
    }
}
