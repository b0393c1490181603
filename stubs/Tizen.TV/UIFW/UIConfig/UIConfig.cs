// Stand-in for the TV's UI configuration (Tizen.TV.UIFW.UIConfig.UIConfig): the pointing mode, the product's class and the UI scale, kept as set.
using System;

namespace Tizen.TV.UIFW.UIConfig
{
    public static class UIConfig
    {
        /// <summary>How the pointer works on the product (no file gives the native numbers: declared order).</summary>
        public enum PointingMode
        {
            NotUse,
            MouseLike,
            InScene,
            QuavilorCursor,
            Touch,
            Visible
        }

        /// <summary>The pointing the product supports: none on the headless TV until set.</summary>
        public static PointingMode SupportPointingMode { get; set; } = PointingMode.NotUse;

        /// <summary>Whether the product is a full smart TV (animations on); true until set.</summary>
        public static bool IsFullSmart { get; set; } = true;

        /// <summary>The corner radius of the UI's plates, in units: 2 (the radius its callers' plates and popups default to) until set.</summary>
        public static int UIRadius { get; set; } = 2;

        /// <summary>The UI's scale against 1920 pixels wide (1 until set).</summary>
        public static float ScaleFactor { get; set; } = 1.0f;
    }
}
