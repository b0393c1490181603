/*
 * Builds a public color preset based on Point1100 by mapping widget states to chip names. Each
 * state takes one of four chips picked by two questions, focused or not and disabled or not:
 * Point1100 and Point140 unfocused, Point2100 and Point240 focused.
 */
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for Point1100.
    /// </summary>
    public class CPPoint1100 : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        public const string Name = "CP_Point1100";

        /// <summary>
        /// Constructor
        /// </summary>
        public CPPoint1100() : base()
        {
            ColorPresetSet[StateUtility.Normal] = ColorChip.Point1100.Name;
            ColorPresetSet[StateUtility.Selected] = ColorChip.Point1100.Name;
            // Disabled uses Point140 instead of Point1100; the same pair recurs for the checked
            // states.
            ColorPresetSet[StateUtility.Disabled] = ColorChip.Point140.Name;

            ColorPresetSet[StateUtility.NormalFocused] = ColorChip.Point2100.Name;
            ColorPresetSet[StateUtility.SelectedFocused] = ColorChip.Point2100.Name;
            ColorPresetSet[StateUtility.DisabledFocused] = ColorChip.Point240.Name;

            ColorPresetSet[StateUtility.NormalChecked] = ColorChip.Point1100.Name;
            ColorPresetSet[StateUtility.SelectedChecked] = ColorChip.Point1100.Name;
            ColorPresetSet[StateUtility.DisabledChecked] = ColorChip.Point140.Name;

            ColorPresetSet[StateUtility.NormalFocusedChecked] = ColorChip.Point2100.Name;
            ColorPresetSet[StateUtility.SelectedFocusedChecked] = ColorChip.Point2100.Name;
            ColorPresetSet[StateUtility.DisabledFocusedChecked] = ColorChip.Point240.Name;

            // Pressing reuses the disabled chips, Point140 unfocused and Point240 focused, rather
            // than a separate pressed chip.
            ColorPresetSet[StateUtility.NormalPressed] = ColorChip.Point140.Name;

            ColorPresetSet[StateUtility.NormalFocusedPressed] = ColorChip.Point240.Name;

            // Hover is treated like focus: every enabled hovered state takes Point2100 even
            // without focus, and disabled hovered states take Point240.
            ColorPresetSet[StateUtility.NormalHovered] = ColorChip.Point2100.Name;
            ColorPresetSet[StateUtility.NormalFocusedHovered] = ColorChip.Point2100.Name;
            ColorPresetSet[StateUtility.SelectedHovered] = ColorChip.Point2100.Name;
            ColorPresetSet[StateUtility.SelectedFocusedHovered] = ColorChip.Point2100.Name;
            ColorPresetSet[StateUtility.DisabledHovered] = ColorChip.Point240.Name;
            ColorPresetSet[StateUtility.DisabledFocusedHovered] = ColorChip.Point240.Name;
        }
    }
}
