using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for Line110: the colour chip CC_Basic110 in every state.
    /// </summary>
    public class CPLine110 : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        public const string Name = "CP_Line110";

        public CPLine110() : base()
        {
            foreach (string state in new string[] { StateUtility.Normal, StateUtility.Selected, StateUtility.Disabled,
                StateUtility.NormalFocused, StateUtility.SelectedFocused, StateUtility.DisabledFocused,
                StateUtility.NormalChecked, StateUtility.SelectedChecked, StateUtility.DisabledChecked,
                StateUtility.NormalFocusedChecked, StateUtility.SelectedFocusedChecked, StateUtility.DisabledFocusedChecked })
            {
                ColorPresetSet[state] = "CC_Basic110";
            }
        }
    }
}
