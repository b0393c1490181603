using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for PlaneDropdown: the colour chip CC_BG200 in every state.
    /// </summary>
    public class CPPlaneDropdown : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        public const string Name = "CP_PlaneDropdown";

        public CPPlaneDropdown() : base()
        {
            foreach (string state in new string[] { StateUtility.Normal, StateUtility.Selected, StateUtility.Disabled,
                StateUtility.NormalFocused, StateUtility.SelectedFocused, StateUtility.DisabledFocused,
                StateUtility.NormalChecked, StateUtility.SelectedChecked, StateUtility.DisabledChecked,
                StateUtility.NormalFocusedChecked, StateUtility.SelectedFocusedChecked, StateUtility.DisabledFocusedChecked })
            {
                ColorPresetSet[state] = "CC_BG200";
            }
        }
    }
}
