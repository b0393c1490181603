using System;
using Tizen.NUI;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// What the product supports that changes how the components look: the FLUX motions and round corners (a full
    /// smart product; a lite one shows neither), the screen reader (every product's voice guide), the window's
    /// orientation. Read once by <see cref="Initialize"/> (at preload) and kept.
    /// </summary>
    internal static class FeatureManager
    {
        private static bool initialized;
        private static bool isSupportFluxAnimation;
        private static bool isSupportRoundCorner;
        private static bool isSupportScreenReader;

        /// <summary>Reads the product's features.</summary>
        internal static void Initialize()
        {
            isSupportFluxAnimation = UIConfig.IsFullSmart;
            isSupportRoundCorner = UIConfig.IsFullSmart;
            isSupportScreenReader = true;
            initialized = true;
        }

        private static void EnsureInitialized()
        {
            if (!initialized)
            {
                Initialize();
            }
        }

        internal static bool IsSupportFluxAnimation
        {
            get
            {
                EnsureInitialized();
                return isSupportFluxAnimation;
            }
        }

        internal static bool IsSupportRoundCorner
        {
            get
            {
                EnsureInitialized();
                return isSupportRoundCorner;
            }
        }

        internal static bool IsSupportScreenReader
        {
            get
            {
                EnsureInitialized();
                return isSupportScreenReader;
            }
        }

        /// <summary>Whether the window stands in portrait now.</summary>
        internal static bool IsPortrait()
        {
            Window window = Window.Instance;
            return window != null && window.GetCurrentOrientation() == Window.WindowOrientation.Portrait;
        }
    }
}
