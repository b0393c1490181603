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

        /// <summary>The colour shown instead of the blur where no blur is made.</summary>
        public Tizen.NUI.Color AlternativeDimColor { get; set; }

        /// <summary>Starts blurring, until <see cref="Deactivate"/>. No caller shows what the flag some pass selects.</summary>
        public void Activate(bool option = false)
        {
            activated = true;
        }

        public void Deactivate() => activated = false;

        /// <summary>Takes the blur up again after a pause: it stays as activated.</summary>
        public void Resume()
        {
        }

        /// <summary>Shows the last captured blur: nothing is captured or drawn here.</summary>
        public void ShowStoredCapture()
        {
        }

        private bool activated;

        /// <summary>Pauses the blur until <see cref="Resume"/>: it stays as activated.</summary>
        public void Pause()
        {
        }
    }
}
