/*
 * Builds an internal color preset for a plate stroke that switches only on focus: Point11100 when
 * unfocused and Basic1100 when focused, across normal, selected, disabled and checked states.
 */
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for UIPlateStroke.
    /// </summary>
    internal class CPUIPlateStroke : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        internal const string Name = "CP_Internal_UIPlateStroke";

        /// <summary>
        /// Constructor
        /// </summary>
        internal CPUIPlateStroke() : base()
        {
            // Selected and disabled do not change the unfocused stroke color.
            ColorPresetSet[StateUtility.Normal] = ColorChip.Point11100.Name;
            ColorPresetSet[StateUtility.Selected] = ColorChip.Point11100.Name;
            ColorPresetSet[StateUtility.Disabled] = ColorChip.Point11100.Name;

            ColorPresetSet[StateUtility.NormalFocused] = ColorChip.Basic1100.Name;
            ColorPresetSet[StateUtility.SelectedFocused] = ColorChip.Basic1100.Name;
            ColorPresetSet[StateUtility.DisabledFocused] = ColorChip.Basic1100.Name;

            // Checking does not change the color either; the checked groups repeat the unchecked
            // ones.
            ColorPresetSet[StateUtility.NormalChecked] = ColorChip.Point11100.Name;
            ColorPresetSet[StateUtility.SelectedChecked] = ColorChip.Point11100.Name;
            ColorPresetSet[StateUtility.DisabledChecked] = ColorChip.Point11100.Name;

            ColorPresetSet[StateUtility.NormalFocusedChecked] = ColorChip.Basic1100.Name;
            ColorPresetSet[StateUtility.SelectedFocusedChecked] = ColorChip.Basic1100.Name;
            ColorPresetSet[StateUtility.DisabledFocusedChecked] = ColorChip.Basic1100.Name;

            // Pressed entries follow the same focus split instead of using a pressed chip; no
            // hovered state and no selected or disabled pressed state is set here.
            ColorPresetSet[StateUtility.NormalPressed] = ColorChip.Point11100.Name;

            ColorPresetSet[StateUtility.NormalFocusedPressed] = ColorChip.Basic1100.Name;
        }
    }
}
