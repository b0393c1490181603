using System;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// Progress of an SRatio timing window and the value a motion has reached at that progress.
    /// </summary>
    internal static class CurveFunction
    {
        /// <summary>
        /// Moves the window's current time to now and returns the part of it spent, from 0 to 1.
        /// </summary>
        public static float CurrentProgress(ref SRatio ratio)
        {
            ratio.current = SteadyClock.GetNanoseconds();
            if (ratio.end <= ratio.begin)
            {
                return 1.0f;
            }
            return (float)((double)ratio.SpentTime() / (ratio.end - ratio.begin));
        }

        /// <summary>
        /// The value between sour and dest at the given progress. The curves' own shapes are given by no file,
        /// so each type runs evenly.
        /// </summary>
        public static float CalculateCurrentFloatFixed(float sour, float dest, float progress, CurveType type)
        {
            float clamped = Math.Clamp(progress, 0.0f, 1.0f);
            return sour + (dest - sour) * clamped;
        }
    }
}
