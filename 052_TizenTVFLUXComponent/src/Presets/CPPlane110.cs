using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for Plane110: the colour chip CC_BG110 in every state.
    /// </summary>
    public class CPPlane110 : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        public const string Name = "CP_Plane110";

        public CPPlane110() : base()
        {
            foreach (string state in new string[] { StateUtility.Normal, StateUtility.Selected, StateUtility.Disabled,
                StateUtility.NormalFocused, StateUtility.SelectedFocused, StateUtility.DisabledFocused,
                StateUtility.NormalChecked, StateUtility.SelectedChecked, StateUtility.DisabledChecked,
                StateUtility.NormalFocusedChecked, StateUtility.SelectedFocusedChecked, StateUtility.DisabledFocusedChecked })
            {
                ColorPresetSet[state] = "CC_BG110";
            }
        }
    }
}
