/*
 * Builds a color preset for transparent image tile backgrounds that maps every state it sets to
 * BG200, so the background color stays the same through focus, selection, checking, disabling and
 * pressing.
 */
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for ImageTileTransparentBG.
    /// </summary>
    internal class CPImageTileTransparentBG : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        internal const string Name = "CP_Internal_ImageTileTransparentBG";

        /// <summary>
        /// Constructor
        /// </summary>
        internal CPImageTileTransparentBG() : base()
        {
            // Unlike the common tile background, unfocused states already use BG200, so gaining
            // focus causes no color change.
            ColorPresetSet[StateUtility.Normal] = ColorChip.BG200.Name;
            ColorPresetSet[StateUtility.Selected] = ColorChip.BG200.Name;
            ColorPresetSet[StateUtility.Disabled] = ColorChip.BG200.Name;

            ColorPresetSet[StateUtility.NormalFocused] = ColorChip.BG200.Name;
            ColorPresetSet[StateUtility.SelectedFocused] = ColorChip.BG200.Name;
            ColorPresetSet[StateUtility.DisabledFocused] = ColorChip.BG200.Name;

            ColorPresetSet[StateUtility.NormalChecked] = ColorChip.BG200.Name;
            ColorPresetSet[StateUtility.SelectedChecked] = ColorChip.BG200.Name;
            ColorPresetSet[StateUtility.DisabledChecked] = ColorChip.BG200.Name;

            ColorPresetSet[StateUtility.NormalFocusedChecked] = ColorChip.BG200.Name;
            ColorPresetSet[StateUtility.SelectedFocusedChecked] = ColorChip.BG200.Name;
            ColorPresetSet[StateUtility.DisabledFocusedChecked] = ColorChip.BG200.Name;

            // The pressed entries also use BG200 rather than a pressed chip, so a press gives no
            // color change; hovered states get no entry here.
            ColorPresetSet[StateUtility.NormalPressed] = ColorChip.BG200.Name;

            ColorPresetSet[StateUtility.NormalFocusedPressed] = ColorChip.BG200.Name;
        }
    }
}
