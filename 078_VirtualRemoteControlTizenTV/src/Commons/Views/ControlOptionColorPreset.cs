/*
 * Builds a color preset that assigns a color chip name to each combination of Normal, Selected or
 * Disabled with the plain, focused, checked, focused-checked and hovered modifiers, fifteen
 * entries in all.
 */
using Tizen.TV.FLUX.Component;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    public class ControlOptionColorPreset : ColorPreset
    {
        public ControlOptionColorPreset() : base()
        {
            // Within each modifier group the Normal, Selected and Disabled entries get the same
            // chip, so selecting or disabling the key leaves its color unchanged; only focus,
            // check and hover switch to another chip.
            this.ColorPresetSet[StateUtility.Normal] = "CC_Control_UI_Option_Key";
            this.ColorPresetSet[StateUtility.Selected] = "CC_Control_UI_Option_Key";
            this.ColorPresetSet[StateUtility.Disabled] = "CC_Control_UI_Option_Key";

            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_BG1100";

            this.ColorPresetSet[StateUtility.NormalChecked] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.SelectedChecked] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.DisabledChecked] = "CC_BG1100";

            this.ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_BG1100";

            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Hover300";
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Hover300";
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Hover300";
        }
    }
}
