/*
 * Builds a public color preset based on Point5100 in which only the disabled flag and pressing
 * matter: enabled states use Point5100 and disabled states Point540, with focus, checking and
 * hovering changing nothing.
 */
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for Point5100.
    /// </summary>
    public class CPPoint5100 : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        public const string Name = "CP_Point5100";

        /// <summary>
        /// Constructor
        /// </summary>
        public CPPoint5100() : base()
        {
            ColorPresetSet[StateUtility.Normal] = ColorChip.Point5100.Name;
            ColorPresetSet[StateUtility.Selected] = ColorChip.Point5100.Name;
            // Disabled states use Point540 in every group below, focused or checked alike.
            ColorPresetSet[StateUtility.Disabled] = ColorChip.Point540.Name;

            // Unlike the Point1100 and Point3100 presets, focus here keeps the same chip as the
            // unfocused state.
            ColorPresetSet[StateUtility.NormalFocused] = ColorChip.Point5100.Name;
            ColorPresetSet[StateUtility.SelectedFocused] = ColorChip.Point5100.Name;
            ColorPresetSet[StateUtility.DisabledFocused] = ColorChip.Point540.Name;

            ColorPresetSet[StateUtility.NormalChecked] = ColorChip.Point5100.Name;
            ColorPresetSet[StateUtility.SelectedChecked] = ColorChip.Point5100.Name;
            ColorPresetSet[StateUtility.DisabledChecked] = ColorChip.Point540.Name;

            ColorPresetSet[StateUtility.NormalFocusedChecked] = ColorChip.Point5100.Name;
            ColorPresetSet[StateUtility.SelectedFocusedChecked] = ColorChip.Point5100.Name;
            ColorPresetSet[StateUtility.DisabledFocusedChecked] = ColorChip.Point540.Name;

            // Both pressed entries use the disabled chip Point540, so pressing an enabled item
            // shows the same color as a disabled one.
            ColorPresetSet[StateUtility.NormalPressed] = ColorChip.Point540.Name;

            ColorPresetSet[StateUtility.NormalFocusedPressed] = ColorChip.Point540.Name;

            // Hovered states mirror the rest: Point5100 when enabled, Point540 when disabled.
            ColorPresetSet[StateUtility.NormalHovered] = ColorChip.Point5100.Name;
            ColorPresetSet[StateUtility.NormalFocusedHovered] = ColorChip.Point5100.Name;
            ColorPresetSet[StateUtility.SelectedHovered] = ColorChip.Point5100.Name;
            ColorPresetSet[StateUtility.SelectedFocusedHovered] = ColorChip.Point5100.Name;
            ColorPresetSet[StateUtility.DisabledHovered] = ColorChip.Point540.Name;
            ColorPresetSet[StateUtility.DisabledFocusedHovered] = ColorChip.Point540.Name;
        }
    }
}
