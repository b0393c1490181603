using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The design values the components share: text sizes (T12..T144, the point size of each text style), scales and
    /// opacities of the states, the corner radius type, the popups' sizes in units, the pickers' sizes, the gesture
    /// timings. The popups' width is given (121 units with 6 units of padding a side, 109 inside); no file gives the
    /// other numbers, which are chosen to fit them.
    /// </summary>
    public static class Constant
    {
        /// <summary>How the user reaches the UI now.</summary>
        public enum InputDeviceStates
        {
            KeyInputted,
            MouseOrTouchInputted
        }

        public const int T12 = 12;
        public const int T16 = 16;
        public const int T20 = 20;
        public const int T24 = 24;
        public const int T28 = 28;
        public const int T32 = 32;
        public const int T36 = 36;
        public const int T40 = 40;
        public const int T42 = 42;
        public const int T44 = 44;
        public const int T48 = 48;
        public const int T52 = 52;
        public const int T56 = 56;
        public const int T60 = 60;
        public const int T64 = 64;
        public const int T68 = 68;
        public const int T72 = 72;
        public const int T120 = 120;
        public const int T144 = 144;

        public const string QuavilorOneUI_600 = "QuavilorOneUI_600";

        public const float SCALE_ORIGINAL = 1.0f;
        public const float SCALE_FOCUS_IN = 1.1f;
        public const float SCALE_IMAGE_FOCUS_IN = 1.1f;
        public const float SCALE_APPEAR_01 = 0.9f;

        public const float OPACITY_ORIGINAL = 1.0f;
        public const float OPACITY_HIDE = 0.0f;
        public const float OPACITY_DIM = 0.4f;
        public const float OPACITY_PRESSED = 0.65f;
        public const float OPACITY_PRESSED_65 = 0.65f;

        /// <summary>The easing of the basic motion (a cubic Bezier's control points; no file gives them: linear).</summary>
        public static readonly Vector2 CURVE_BASIC_V1 = new Vector2(0.0f, 0.0f);
        public static readonly Vector2 CURVE_BASIC_V2 = new Vector2(1.0f, 1.0f);

        /// <summary>The name of the overlay colour in a component's theme colours.</summary>
        public const string OverlayColor = "OverlayColor";

        public const UnitCornerRadiusSizeTypes CORNER_RADIUS_DEFAULT_TYPE = UnitCornerRadiusSizeTypes.SMALL_L;

        /// <summary>The width of the stroke drawn outside a focused component, in pixels.</summary>
        public const float OutStrokeWidth = 3.0f;

        public const int POPUP_ROOT_MIN_WIDTH = 121;
        public const int POPUP_ROOT_MAX_WIDTH = 121;
        public const int POPUP_PADDING_LEFT = 6;
        public const int POPUP_PADDING_RIGHT = 6;
        public const int POPUP_ITEM_GAP = 4;
        public const int POPUP_BUTTON_MIN_HEIGHT = 12;
        public const int POPUP_MESSAGE_MIN_HEIGHT = 10;
        public const int POPUP_MESSAGE_MAX_HEIGHT = 60;
        public const int POPUP_ROOT_MIN_HEIGHT = 40;
        public const int POPUP_ROOT_MAX_HEIGHT = 100;
        public const int POPUP_ROOT_MAX_HEIGHT_BUTTON = 40;
        public const int POPUP_CUSTOM_BUTTON_AREA_MAX_HEIGHT = 12;
        public const int POPUP_CUSTOM_BUTTON_AREA_ITEM_GAP = 3;
        public const int POPUP_CUSTOM_MAX_HEIGHT_IN_LANDSCAPE_MODE = 60;

        public const float NORMAL_POPUP_SCALE_VALUE_LANDSCAPE = 1.0f;
        public const float ENLARGE_POPUP_SCALE_VALUE_LANDSCAPE = 1.2f;
        public const float NORMAL_POPUP_SCALE_VALUE_PORTRAIT = 1.0f;
        public const float ENLARGE_POPUP_SCALE_VALUE_PORTRAIT = 1.2f;

        /// <summary>The picker's height and its width by count of spins (one to three), in units.</summary>
        public const int PickerHeight = 40;
        public static readonly int[] PickerWidth = { 20, 44, 68 };

        /// <summary>The gesture timings, in milliseconds.</summary>
        public const int DOUBLETAP_TIMEOUT = 300;
        public const int MINIMUM_LONGPRESS_HOLDTIME = 500;

        /// <summary>The easing of the elastic motion (the home's animations; no file gives its control points: linear).</summary>
        public static readonly Vector2 CURVE_ELASTIC_V1 = new Vector2(0.0f, 0.0f);
        public static readonly Vector2 CURVE_ELASTIC_V2 = new Vector2(1.0f, 1.0f);
    }
}
