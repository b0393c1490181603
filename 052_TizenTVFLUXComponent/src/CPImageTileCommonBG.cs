/*
 * Builds a color preset for image tile backgrounds by mapping each widget state to a color chip
 * name: BG220 when unfocused, BG200 when focused, and pressed chips for the two pressed states.
 */
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for CPImageTileCommonBG.
    /// </summary>
    internal class CPImageTileCommonBG : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        internal const string Name = "CP_Internal_ImageTileCommonBG";

        /// <summary>
        /// Constructor
        /// </summary>
        internal CPImageTileCommonBG() : base()
        {
            // Selecting or disabling the tile leaves its unfocused background unchanged.
            ColorPresetSet[StateUtility.Normal] = ColorChip.BG220.Name;
            ColorPresetSet[StateUtility.Selected] = ColorChip.BG220.Name;
            ColorPresetSet[StateUtility.Disabled] = ColorChip.BG220.Name;

            // Focus alone decides the chip here, whatever the selected or disabled flag.
            ColorPresetSet[StateUtility.NormalFocused] = ColorChip.BG200.Name;
            ColorPresetSet[StateUtility.SelectedFocused] = ColorChip.BG200.Name;
            ColorPresetSet[StateUtility.DisabledFocused] = ColorChip.BG200.Name;

            ColorPresetSet[StateUtility.NormalChecked] = ColorChip.BG220.Name;
            ColorPresetSet[StateUtility.SelectedChecked] = ColorChip.BG220.Name;
            ColorPresetSet[StateUtility.DisabledChecked] = ColorChip.BG220.Name;

            ColorPresetSet[StateUtility.NormalFocusedChecked] = ColorChip.BG200.Name;
            ColorPresetSet[StateUtility.SelectedFocusedChecked] = ColorChip.BG200.Name;
            ColorPresetSet[StateUtility.DisabledFocusedChecked] = ColorChip.BG200.Name;

            // Only the normal pressed states get an entry; no selected, disabled or hovered state
            // is set in this constructor.
            ColorPresetSet[StateUtility.NormalPressed] = ColorChip.Pressed360.Name;

            ColorPresetSet[StateUtility.NormalFocusedPressed] = ColorChip.Pressed3100.Name;
        }
    }
}
