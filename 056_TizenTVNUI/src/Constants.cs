/*
 * Holds shared values for motion and list layout. The durations are in milliseconds: 333 is twenty
 * frames at 60 frames a second. Each CURVE pair gives the two points of one curve.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The widgets' motion and list constants. DURATION_20FRAME is twenty frames at 60 frames a second; no file
    /// gives the others' values: the curves are linear and the other numbers plain ones until the real ones are known.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// A readonly field only stops the field from being reassigned; the Vector2 it holds is one
        /// shared instance, so setting its X or Y changes it for every user.
        /// </summary>
        public static readonly Vector2 CURVE_BASIC_V1 = new Vector2(0.0f, 0.0f);
        public static readonly Vector2 CURVE_BASIC_V2 = new Vector2(1.0f, 1.0f);
        public static readonly Vector2 CURVE_AIRY_V1 = new Vector2(0.0f, 0.0f);
        public static readonly Vector2 CURVE_AIRY_V2 = new Vector2(1.0f, 1.0f);
        public static readonly Vector2 CURVE_APPEARS_V1 = new Vector2(0.0f, 0.0f);
        public static readonly Vector2 CURVE_APPEARS_V2 = new Vector2(1.0f, 1.0f);
        public static readonly Vector2 CURVE_BREATH_IN_V1 = new Vector2(0.0f, 0.0f);
        public static readonly Vector2 CURVE_BREATH_IN_V2 = new Vector2(1.0f, 1.0f);
        public static readonly Vector2 CURVE_BREATH_OUT_V1 = new Vector2(0.0f, 0.0f);
        public static readonly Vector2 CURVE_BREATH_OUT_V2 = new Vector2(1.0f, 1.0f);
        public static readonly Vector2 CURVE_EASEINOUT_V1 = new Vector2(0.0f, 0.0f);
        public static readonly Vector2 CURVE_EASEINOUT_V2 = new Vector2(1.0f, 1.0f);
        public static readonly Vector2 CURVE_ELASTIC_V1 = new Vector2(0.0f, 0.0f);
        public static readonly Vector2 CURVE_ELASTIC_V2 = new Vector2(1.0f, 1.0f);
        public static readonly Vector2 CURVE_OUT_V1 = new Vector2(0.0f, 0.0f);
        public static readonly Vector2 CURVE_OUT_V2 = new Vector2(1.0f, 1.0f);
        public static readonly Vector2 CURVE_SININOUT_V1 = new Vector2(0.0f, 0.0f);
        public static readonly Vector2 CURVE_SININOUT_V2 = new Vector2(1.0f, 1.0f);
        /// <summary>
        /// Like the durations below, this is in milliseconds.
        /// </summary>
        public const int CURVE_LISTVIEW_HEADER_FLOATING_DURATION = 333;
        public const int CURVE_SCROLLBAR_SCROLL_DURATION = 333;
        public const int DURATION_20FRAME = 333;
        public const int DURATION_APPEAR_OPACITY = 333;
        public const int DURATION_DIM_IN = 333;
        public const int DURATION_DIM_OUT = 333;
        public const int DURATION_FOCUS_IN = 333;
        public const int DURATION_FOCUS_OUT = 333;
        public const int DURATION_PARALLAX_MOTION = 333;
        /// <summary>
        /// 167 ms is about ten frames at 60 frames a second, half the release time.
        /// </summary>
        public const int DURATION_SPINCONTROL_PRESS = 167;
        public const int DURATION_SPINCONTROL_RELEASE = 333;
        public const int LIST_BOUNCING_ANI_DURATION = 333;
        /// <summary>
        /// A delay of zero means the bounce starts at once.
        /// </summary>
        public const int LIST_BOUNCING_DELAY = 0;
        /// <summary>
        /// Any space or padding computed from these zero values adds nothing.
        /// </summary>
        public const int LIST_FIXAREA_ITEM_SPACE = 0;
        public const int LIST_GROUP_SPACE = 0;
        public const int LIST_HORIZONTAL_PADDING = 0;
        public const int LIST_ITEM_PADDING_TOP = 0;
        public const int LIST_ITEM_SPACE = 0;
        public const int LIST_REMIND_BREATHIN_DURATION = 333;
        public const int LIST_REMIND_BREATHOUT_DURATION = 333;
        public const int LIST_REMIND_INTERVAL_DURATION = 333;
        /// <summary>
        /// One tick a second.
        /// </summary>
        public const int LIST_REMIND_TIMER_INTERVAL = 1000;
        /// <summary>
        /// Opacities run from 0 (hidden) to 1 (as drawn); dimmed views keep 40 %.
        /// </summary>
        public const float OPACITY_DIM = 0.4f;
        public const float OPACITY_HIDE = 0.0f;
        public const float OPACITY_ORIGINAL = 1.0f;
        public const float ORIGIN_POSITIONY = 0.0f;
        public const float SHADOW_MARGIN = 0.0f;
        public const float SPINCONTROL_POSITIONY_OFFSET = 0.0f;
    }
}
