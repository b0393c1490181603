/*
 * Defines ten named color presets, each a ColorPreset subclass that exposes its preset name as the
 * Name constant. Each constructor fills the inherited ColorPresetSet with 20 entries, each mapping
 * a StateUtility state key to a color name string such as "CC_Basic1100". The classes hold no
 * other state and share nothing but their base class. In most presets the checked states repeat
 * the unchecked colors, the pressed states repeat their unpressed counterparts, and the hovered
 * states take the focused colors.
 */
namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Predefined color preset of CP_Info1100.
    /// </summary>
    public class CPInfo1100 : ColorPreset
    {
        /// <summary>
        /// The Name of ColorPreset.
        /// </summary>
        public const string Name = "CP_Info1100";

        /// <summary>
        /// Constructor of CPInfo1100.
        /// </summary>
        public CPInfo1100()
        {
            // The three base states take CC_Basic1100, CC_Point3100 and CC_Basic120. The focused
            // keys below swap each for its focused counterpart (CC_Basic2100, CC_Point4100,
            // CC_Basic240), so focus changes the color of every state, including disabled.
            this.ColorPresetSet[StateUtility.Normal] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.Selected] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.Disabled] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic240";
            // Checked keys repeat the six unchecked values one for one, so checking a control does
            // not change its color under this preset; for example, NormalFocusedChecked gives
            // CC_Basic2100, the same as NormalFocused.
            this.ColorPresetSet[StateUtility.NormalChecked] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.SelectedChecked] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.DisabledChecked] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_Basic240";
            // Pressed keys are set only for the Normal and NormalFocused combinations, and each
            // repeats its unpressed value.
            this.ColorPresetSet[StateUtility.NormalPressed] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.NormalFocusedPressed] = "CC_Basic2100";
            // Every hovered key, focused or not, takes the focused color of its base state, so an
            // unfocused Normal item that is hovered yields CC_Basic2100 rather than CC_Basic1100.
            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.NormalFocusedHovered] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.SelectedFocusedHovered] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Basic240";
            this.ColorPresetSet[StateUtility.DisabledFocusedHovered] = "CC_Basic240";
        }
    }

    /// <summary>
    /// Predefined color preset of CP_Info1100A.
    /// </summary>
    public class CPInfo1100A : ColorPreset
    {
        /// <summary>
        /// The Name of ColorPreset.
        /// </summary>
        public const string Name = "CP_Info1100A";

        /// <summary>
        /// Constructor of CPInfo1100A.
        /// </summary>
        public CPInfo1100A()
        {
            // Same base colors as CPInfo1100, but focus has no effect here: each focused key
            // repeats its unfocused value, e.g. NormalFocused is CC_Basic1100 where CPInfo1100
            // uses CC_Basic2100.
            this.ColorPresetSet[StateUtility.Normal] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.Selected] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.Disabled] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalChecked] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.SelectedChecked] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.DisabledChecked] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_Basic120";
            // The pressed keys and the Normal hovered keys all resolve to CC_Basic1100, and the
            // Selected hovered keys to CC_Point3100, so the whole preset uses only three color
            // names.
            this.ColorPresetSet[StateUtility.NormalPressed] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.NormalFocusedPressed] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.NormalFocusedHovered] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.SelectedFocusedHovered] = "CC_Point3100";
            // Both disabled hovered keys take CC_Point3100, the selected color, rather than the
            // CC_Basic120 used by every other disabled key in this preset.
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.DisabledFocusedHovered] = "CC_Point3100";
        }
    }

    /// <summary>
    /// Predefined color preset of CP_Info150.
    /// </summary>
    public class CPInfo150 : ColorPreset
    {
        /// <summary>
        /// The Name of ColorPreset.
        /// </summary>
        public const string Name = "CP_Info150";

        /// <summary>
        /// Constructor of CPInfo150.
        /// </summary>
        public CPInfo150()
        {
            // Follows the CPInfo1100 layout with a different palette: base colors CC_Basic150,
            // CC_Point380 and CC_Basic110, and focused colors CC_Basic250, CC_Point480 and
            // CC_Basic220.
            this.ColorPresetSet[StateUtility.Normal] = "CC_Basic150";
            this.ColorPresetSet[StateUtility.Selected] = "CC_Point380";
            this.ColorPresetSet[StateUtility.Disabled] = "CC_Basic110";
            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_Basic250";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_Point480";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic220";
            // Checked entries mirror the unchecked ones, so a lookup of SelectedFocusedChecked
            // returns CC_Point480, exactly as SelectedFocused does.
            this.ColorPresetSet[StateUtility.NormalChecked] = "CC_Basic150";
            this.ColorPresetSet[StateUtility.SelectedChecked] = "CC_Point380";
            this.ColorPresetSet[StateUtility.DisabledChecked] = "CC_Basic110";
            this.ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_Basic250";
            this.ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_Point480";
            this.ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_Basic220";
            // Pressed follows the unpressed value and hovered follows the focused value, so
            // NormalHovered is CC_Basic250 while NormalPressed stays CC_Basic150.
            this.ColorPresetSet[StateUtility.NormalPressed] = "CC_Basic150";
            this.ColorPresetSet[StateUtility.NormalFocusedPressed] = "CC_Basic250";
            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Basic250";
            this.ColorPresetSet[StateUtility.NormalFocusedHovered] = "CC_Basic250";
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Point480";
            this.ColorPresetSet[StateUtility.SelectedFocusedHovered] = "CC_Point480";
            // Disabled hovered keys take the focused disabled color CC_Basic220.
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Basic220";
            this.ColorPresetSet[StateUtility.DisabledFocusedHovered] = "CC_Basic220";
        }
    }

    /// <summary>
    /// Predefined color preset of CP_Info160.
    /// </summary>
    public class CPInfo160 : ColorPreset
    {
        /// <summary>
        /// The Name of ColorPreset.
        /// </summary>
        public const string Name = "CP_Info160";

        /// <summary>
        /// Constructor of CPInfo160.
        /// </summary>
        public CPInfo160()
        {
            // Identical to CPInfo150 except for the Normal family, which uses CC_Basic160
            // unfocused and CC_Basic260 focused; the selected and disabled colors are the same
            // strings as in CPInfo150.
            this.ColorPresetSet[StateUtility.Normal] = "CC_Basic160";
            this.ColorPresetSet[StateUtility.Selected] = "CC_Point380";
            this.ColorPresetSet[StateUtility.Disabled] = "CC_Basic110";
            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_Basic260";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_Point480";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic220";
            this.ColorPresetSet[StateUtility.NormalChecked] = "CC_Basic160";
            this.ColorPresetSet[StateUtility.SelectedChecked] = "CC_Point380";
            this.ColorPresetSet[StateUtility.DisabledChecked] = "CC_Basic110";
            this.ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_Basic260";
            this.ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_Point480";
            this.ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_Basic220";
            // NormalPressed keeps the unfocused CC_Basic160, while NormalFocusedPressed and both
            // Normal hovered keys use CC_Basic260.
            this.ColorPresetSet[StateUtility.NormalPressed] = "CC_Basic160";
            this.ColorPresetSet[StateUtility.NormalFocusedPressed] = "CC_Basic260";
            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Basic260";
            this.ColorPresetSet[StateUtility.NormalFocusedHovered] = "CC_Basic260";
            // Selected and disabled hovered keys reuse the focused colors CC_Point480 and
            // CC_Basic220.
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Point480";
            this.ColorPresetSet[StateUtility.SelectedFocusedHovered] = "CC_Point480";
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Basic220";
            this.ColorPresetSet[StateUtility.DisabledFocusedHovered] = "CC_Basic220";
        }
    }

    /// <summary>
    /// Predefined color preset of CP_Info170.
    /// </summary>
    public class CPInfo170 : ColorPreset
    {
        /// <summary>
        /// The Name of ColorPreset.
        /// </summary>
        public const string Name = "CP_Info170";

        /// <summary>
        /// Constructor of CPInfo170.
        /// </summary>
        public CPInfo170()
        {
            // Same layout as CPInfo1100, using CC_Basic170, CC_Point390 and CC_Basic120 for the
            // base states and CC_Basic270, CC_Point490 and CC_Basic240 once focused.
            this.ColorPresetSet[StateUtility.Normal] = "CC_Basic170";
            this.ColorPresetSet[StateUtility.Selected] = "CC_Point390";
            this.ColorPresetSet[StateUtility.Disabled] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_Basic270";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_Point490";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic240";
            // The six checked keys copy the unchecked values above, in the same order.
            this.ColorPresetSet[StateUtility.NormalChecked] = "CC_Basic170";
            this.ColorPresetSet[StateUtility.SelectedChecked] = "CC_Point390";
            this.ColorPresetSet[StateUtility.DisabledChecked] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_Basic270";
            this.ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_Point490";
            this.ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_Basic240";
            // Pressed keys keep their unpressed colors, and every hovered key takes the focused
            // color of its base state; for example, SelectedHovered is CC_Point490.
            this.ColorPresetSet[StateUtility.NormalPressed] = "CC_Basic170";
            this.ColorPresetSet[StateUtility.NormalFocusedPressed] = "CC_Basic270";
            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Basic270";
            this.ColorPresetSet[StateUtility.NormalFocusedHovered] = "CC_Basic270";
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Point490";
            this.ColorPresetSet[StateUtility.SelectedFocusedHovered] = "CC_Point490";
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Basic240";
            this.ColorPresetSet[StateUtility.DisabledFocusedHovered] = "CC_Basic240";
        }
    }

    /// <summary>
    /// Predefined color preset of CP_Info180.
    /// </summary>
    public class CPInfo180 : ColorPreset
    {
        /// <summary>
        /// The Name of ColorPreset.
        /// </summary>
        public const string Name = "CP_Info180";

        /// <summary>
        /// Constructor of CPInfo180.
        /// </summary>
        public CPInfo180()
        {
            // Differs from CPInfo170 only in the Normal family, which uses CC_Basic180 and
            // CC_Basic280; the selected and disabled colors are the same strings.
            this.ColorPresetSet[StateUtility.Normal] = "CC_Basic180";
            this.ColorPresetSet[StateUtility.Selected] = "CC_Point390";
            this.ColorPresetSet[StateUtility.Disabled] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_Basic280";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_Point490";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic240";
            // Checked keys repeat the unchecked ones, so NormalChecked is CC_Basic180 and
            // NormalFocusedChecked is CC_Basic280.
            this.ColorPresetSet[StateUtility.NormalChecked] = "CC_Basic180";
            this.ColorPresetSet[StateUtility.SelectedChecked] = "CC_Point390";
            this.ColorPresetSet[StateUtility.DisabledChecked] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_Basic280";
            this.ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_Point490";
            this.ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_Basic240";
            // Pressed keys keep the unpressed value, and hovered keys use the focused value for
            // all three base states.
            this.ColorPresetSet[StateUtility.NormalPressed] = "CC_Basic180";
            this.ColorPresetSet[StateUtility.NormalFocusedPressed] = "CC_Basic280";
            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Basic280";
            this.ColorPresetSet[StateUtility.NormalFocusedHovered] = "CC_Basic280";
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Point490";
            this.ColorPresetSet[StateUtility.SelectedFocusedHovered] = "CC_Point490";
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Basic240";
            this.ColorPresetSet[StateUtility.DisabledFocusedHovered] = "CC_Basic240";
        }
    }

    /// <summary>
    /// Predefined color preset of CP_Info180A.
    /// </summary>
    public class CPInfo180A : ColorPreset
    {
        /// <summary>
        /// The Name of ColorPreset.
        /// </summary>
        public const string Name = "CP_Info180A";

        /// <summary>
        /// Constructor of CPInfo180A.
        /// </summary>
        public CPInfo180A()
        {
            // Starts from the CPInfo180 base colors, but only the Normal family changes on focus,
            // to CC_Basic1100; selected and disabled keep CC_Point390 and CC_Basic120 when
            // focused.
            this.ColorPresetSet[StateUtility.Normal] = "CC_Basic180";
            this.ColorPresetSet[StateUtility.Selected] = "CC_Point390";
            this.ColorPresetSet[StateUtility.Disabled] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_Point390";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic120";
            // Checked keys copy the unchecked and focused values, including CC_Basic1100 for
            // NormalFocusedChecked.
            this.ColorPresetSet[StateUtility.NormalChecked] = "CC_Basic180";
            this.ColorPresetSet[StateUtility.SelectedChecked] = "CC_Point390";
            this.ColorPresetSet[StateUtility.DisabledChecked] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_Basic1100";
            this.ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_Point390";
            this.ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_Basic120";
            // The focused pressed and focused hovered Normal keys stay at CC_Basic180, so only
            // NormalFocused and NormalFocusedChecked use CC_Basic1100.
            this.ColorPresetSet[StateUtility.NormalPressed] = "CC_Basic180";
            this.ColorPresetSet[StateUtility.NormalFocusedPressed] = "CC_Basic180";
            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Basic180";
            this.ColorPresetSet[StateUtility.NormalFocusedHovered] = "CC_Basic180";
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Point390";
            this.ColorPresetSet[StateUtility.SelectedFocusedHovered] = "CC_Point390";
            // Both disabled hovered keys take the selected color CC_Point390 instead of the
            // disabled CC_Basic120.
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Point390";
            this.ColorPresetSet[StateUtility.DisabledFocusedHovered] = "CC_Point390";
        }
    }

    /// <summary>
    /// Predefined color preset of CP_Info190.
    /// </summary>
    public class CPInfo190 : ColorPreset
    {
        /// <summary>
        /// The Name of ColorPreset.
        /// </summary>
        public const string Name = "CP_Info190";

        /// <summary>
        /// Constructor of CPInfo190.
        /// </summary>
        public CPInfo190()
        {
            // Uses the CPInfo1100 layout with the Normal family set to CC_Basic190 and
            // CC_Basic290; selected and disabled use the same CC_Point3100/CC_Point4100 and
            // CC_Basic120/CC_Basic240 pairs as CPInfo1100.
            this.ColorPresetSet[StateUtility.Normal] = "CC_Basic190";
            this.ColorPresetSet[StateUtility.Selected] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.Disabled] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_Basic290";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic240";
            // Checked keys repeat the unchecked values one for one.
            this.ColorPresetSet[StateUtility.NormalChecked] = "CC_Basic190";
            this.ColorPresetSet[StateUtility.SelectedChecked] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.DisabledChecked] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_Basic290";
            this.ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_Basic240";
            // Pressed keys keep the unpressed color and hovered keys take the focused one, so
            // NormalHovered is CC_Basic290.
            this.ColorPresetSet[StateUtility.NormalPressed] = "CC_Basic190";
            this.ColorPresetSet[StateUtility.NormalFocusedPressed] = "CC_Basic290";
            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Basic290";
            this.ColorPresetSet[StateUtility.NormalFocusedHovered] = "CC_Basic290";
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.SelectedFocusedHovered] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Basic240";
            this.ColorPresetSet[StateUtility.DisabledFocusedHovered] = "CC_Basic240";
        }
    }

    /// <summary>
    /// Prdefined color preset of CP_Info2100.
    /// </summary>
    public class CPInfo2100 : ColorPreset
    {
        /// <summary>
        /// The Name of ColorPreset.
        /// </summary>
        public const string Name = "CP_Info2100";

        /// <summary>
        /// Constructor of CPInfo2100.
        /// </summary>
        public CPInfo2100()
        {
            // Normal and Selected map to the same CC_Basic2100 in every combination, so under this
            // preset selection, focus, checking, pressing and hovering do not change the color;
            // only the disabled keys differ.
            this.ColorPresetSet[StateUtility.Normal] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.Selected] = "CC_Basic2100";
            // Every disabled key, focused or not, uses CC_Basic240.
            this.ColorPresetSet[StateUtility.Disabled] = "CC_Basic240";
            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic240";
            this.ColorPresetSet[StateUtility.NormalChecked] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.SelectedChecked] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.DisabledChecked] = "CC_Basic240";
            this.ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_Basic240";
            this.ColorPresetSet[StateUtility.NormalPressed] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.NormalFocusedPressed] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.NormalFocusedHovered] = "CC_Basic2100";
            // Selected hovered keys also resolve to CC_Basic2100, matching the Normal ones.
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.SelectedFocusedHovered] = "CC_Basic2100";
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Basic240";
            this.ColorPresetSet[StateUtility.DisabledFocusedHovered] = "CC_Basic240";
        }
    }

    /// <summary>
    /// Predefined color preset of CP_Info3100.
    /// </summary>
    public class CPInfo3100 : ColorPreset
    {
        /// <summary>
        /// The Name of ColorPreset.
        /// </summary>
        public const string Name = "CP_Info3100";

        /// <summary>
        /// Constructor of CPInfo3100.
        /// </summary>
        public CPInfo3100()
        {
            // Normal and Selected share CC_Point3100 unfocused and CC_Point4100 focused, so the
            // point color is used even for unselected items, and selection alone makes no
            // difference.
            this.ColorPresetSet[StateUtility.Normal] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.Selected] = "CC_Point3100";
            // Disabled keeps the CC_Basic120 and CC_Basic240 pair also used by CPInfo1100 and
            // CPInfo190.
            this.ColorPresetSet[StateUtility.Disabled] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocused] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.SelectedFocused] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic240";
            this.ColorPresetSet[StateUtility.NormalChecked] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.SelectedChecked] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.DisabledChecked] = "CC_Basic120";
            this.ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_Basic240";
            // NormalPressed keeps CC_Point3100, while NormalFocusedPressed and all Normal and
            // Selected hovered keys use the focused CC_Point4100.
            this.ColorPresetSet[StateUtility.NormalPressed] = "CC_Point3100";
            this.ColorPresetSet[StateUtility.NormalFocusedPressed] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.NormalHovered] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.NormalFocusedHovered] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.SelectedHovered] = "CC_Point4100";
            this.ColorPresetSet[StateUtility.SelectedFocusedHovered] = "CC_Point4100";
            // Disabled hovered keys take the focused disabled color CC_Basic240.
            this.ColorPresetSet[StateUtility.DisabledHovered] = "CC_Basic240";
            this.ColorPresetSet[StateUtility.DisabledFocusedHovered] = "CC_Basic240";
        }
    }
}
