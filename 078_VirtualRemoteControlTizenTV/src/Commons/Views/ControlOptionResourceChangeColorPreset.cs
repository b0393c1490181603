/*
 * Fills the same fifteen state entries as the option key preset above and matches it in every
 * focused, checked and hovered state; only the three unmodified base states use a different chip
 * name.
 */
using Tizen.TV.FLUX.Component;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    public class ControlOptionResourceChangeColorPreset : ColorPreset
    {
        public ControlOptionResourceChangeColorPreset() : base()
        {
            this.ColorPresetSet[StateUtility.Normal] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.Selected] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.Disabled] = "CC_Basic1100";

            // Focus and check share one chip, so a focused key and a checked key are colored
            // alike, and Selected or Disabled never changes that.
            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_BG1100";

            this.ColorPresetSet[StateUtility.NormalChecked] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.SelectedChecked] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.DisabledChecked] = "CC_BG1100";

            this.ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_BG1100";

            // Hover gets its own chip for all three base states, separate from the focused and
            // checked chip.
            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Hover300";
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Hover300";
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Hover300";
        }
    }
}
