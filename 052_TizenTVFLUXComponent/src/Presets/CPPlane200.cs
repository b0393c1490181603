using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for Plane200: the colour chip CC_BG200 in every state.
    /// </summary>
    public class CPPlane200 : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        public const string Name = "CP_Plane200";

        public CPPlane200() : base()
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
