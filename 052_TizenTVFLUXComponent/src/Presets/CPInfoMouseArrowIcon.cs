using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for InfoMouseArrowIcon: the colour chip CC_Basic1100 in every state.
    /// </summary>
    public class CPInfoMouseArrowIcon : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        public const string Name = "CP_InfoMouseArrowIcon";

        public CPInfoMouseArrowIcon() : base()
        {
            foreach (string state in new string[] { StateUtility.Normal, StateUtility.Selected, StateUtility.Disabled,
                StateUtility.NormalFocused, StateUtility.SelectedFocused, StateUtility.DisabledFocused,
                StateUtility.NormalChecked, StateUtility.SelectedChecked, StateUtility.DisabledChecked,
                StateUtility.NormalFocusedChecked, StateUtility.SelectedFocusedChecked, StateUtility.DisabledFocusedChecked })
            {
                ColorPresetSet[state] = "CC_Basic1100";
            }
        }
    }
}
