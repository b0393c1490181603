// Stand-in for the TV's UI framework (FLUX): a view that blurs what lies behind it; its settings are kept, nothing is drawn.
namespace Tizen.TV.FLUX
{
    public class BlurView : FluxView
    {
        public enum BlurViewType
        {
            None,
            TILE,
            DetailBlur,
            WallpaperAndBackgroundBlurNoRT,
            Backdrop,
        }

        public enum BlurViewStyle
        {
            Solid,
            ADVANCED_DARK,
            Outer,
        }

        public BlurView()
        {
        }

        public BlurView(BlurViewType type)
        {
            BlurType = type;
        }

        public BlurView(BlurViewType type, BlurViewStyle style)
        {
            BlurType = type;
            BlurStyle = style;
        }

        public BlurViewType BlurType { get; set; }

        public BlurViewStyle BlurStyle { get; set; }

        /// <summary>The image whose alpha shapes the blur.</summary>
        public string AlphaMaskUrl { get; set; }

        /// <summary>The corners' radius in layout units.</summary>
        public float UnitCornerRadius { get; set; }

        /// <summary>How much the blur darkens, 0 to 1.</summary>
        public float DimmingLevel { get; set; }
    }
}
