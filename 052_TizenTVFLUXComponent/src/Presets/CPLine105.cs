using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Preset of color for Line105: the colour chip CC_Basic105 in every state.
    /// </summary>
    public class CPLine105 : ColorPreset
    {
        /// <summary>
        /// Name of preset
        /// </summary>
        public const string Name = "CP_Line105";

        public CPLine105() : base()
        {
            foreach (string state in new string[] { StateUtility.Normal, StateUtility.Selected, StateUtility.Disabled,
                StateUtility.NormalFocused, StateUtility.SelectedFocused, StateUtility.DisabledFocused,
                StateUtility.NormalChecked, StateUtility.SelectedChecked, StateUtility.DisabledChecked,
                StateUtility.NormalFocusedChecked, StateUtility.SelectedFocusedChecked, StateUtility.DisabledFocusedChecked })
            {
                ColorPresetSet[state] = "CC_Basic105";
            }
        }
    }
}
