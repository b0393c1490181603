/*
 * Builds a color preset with twelve entries: Normal, Selected and Disabled in plain, focused,
 * pressed and hovered form, each mapped to a color chip name.
 */
using Tizen.TV.FLUX.Component;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    public class DoneButtonColorPreset : ColorPreset
    {
        public DoneButtonColorPreset() : base()
        {
            this.ColorPresetSet[StateUtility.Normal] = "CC_BG2100";
            this.ColorPresetSet[StateUtility.Selected] = "CC_BG2100";
            // Disabled is the only base state with its own chip; once focus, press or hover
            // applies, the disabled entries use the same chip as Normal and Selected.
            this.ColorPresetSet[StateUtility.Disabled] = "CC_BG230";

            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_BG1100";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_BG1100";

            this.ColorPresetSet[StateUtility.NormalPressed] = "CC_Pressed360";
            this.ColorPresetSet[StateUtility.SelectedPressed] = "CC_Pressed360";
            this.ColorPresetSet[StateUtility.DisabledPressed] = "CC_Pressed360";

            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Hover300";
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Hover300";
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Hover300";
        }
    }
}
