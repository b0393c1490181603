/*
 * Maps each of twelve chip states to a named color token. The three plain states (normal,
 * selected, disabled) use the option-key token. Every focused, checked, or focused-and-checked
 * variant uses the BG1100 token.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// Define color for color chip
    /// </summary>
    public class ColorChipDef : ColorPreset
    {
        /// <summary>
        /// Constructor for ColorChipDef
        /// </summary>
        public ColorChipDef()
        {
            ColorPresetSet[StateUtility.Normal] = "CC_Control_UI_Option_Key";
            ColorPresetSet[StateUtility.Selected] = "CC_Control_UI_Option_Key";
            ColorPresetSet[StateUtility.Disabled] = "CC_Control_UI_Option_Key";

            // Once a chip is focused or checked, being selected or disabled no longer changes its
            // color.
            ColorPresetSet[StateUtility.NormalFocused] = "CC_BG1100";
            ColorPresetSet[StateUtility.SelectedFocused] = "CC_BG1100";
            ColorPresetSet[StateUtility.DisabledFocused] = "CC_BG1100";

            ColorPresetSet[StateUtility.NormalChecked] = "CC_BG1100";
            ColorPresetSet[StateUtility.SelectedChecked] = "CC_BG1100";
            ColorPresetSet[StateUtility.DisabledChecked] = "CC_BG1100";

            ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_BG1100";
            ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_BG1100";
            ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_BG1100";
        }
    }
}
