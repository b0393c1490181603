using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// The channel manager's own text colour presets, which its layouts name and 052 does not hold: CP_Info120 (the info
    /// colour at 20 %, as CC_Basic120 is Basic1 at 20 %) and CP_Info1000 (at 0 %: the hidden main text of the
    /// double-line category tiles), made like 052's CP_Info presets from the chips of those levels.
    /// </summary>
    internal static class CustomColorPreset
    {
        public static void RegisterCustomColorPresets()
        {
            ColorPresetManager.RegisterColorPreset("CP_Info120", Create("CC_Basic120", "CC_Basic220"));
            ColorPresetManager.RegisterColorPreset("CP_Info1000", Create("CC_Basic100", "CC_Basic200"));
        }

        private static ColorPreset Create(string normal, string focused)
        {
            ColorPreset preset = new ColorPreset();
            foreach (string state in new[] { StateUtility.Normal, StateUtility.Selected, StateUtility.Disabled,
                StateUtility.NormalChecked, StateUtility.SelectedChecked, StateUtility.DisabledChecked, StateUtility.NormalPressed })
            {
                preset.ColorPresetSet[state] = normal;
            }
            foreach (string state in new[] { StateUtility.NormalFocused, StateUtility.SelectedFocused, StateUtility.DisabledFocused,
                StateUtility.NormalFocusedChecked, StateUtility.SelectedFocusedChecked, StateUtility.DisabledFocusedChecked,
                StateUtility.NormalFocusedPressed, StateUtility.NormalHovered, StateUtility.NormalFocusedHovered,
                StateUtility.SelectedHovered, StateUtility.SelectedFocusedHovered, StateUtility.DisabledHovered,
                StateUtility.DisabledFocusedHovered })
            {
                preset.ColorPresetSet[state] = focused;
            }
            return preset;
        }
    }
}
