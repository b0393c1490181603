using System;
using System.Globalization;
using Tizen.NUI;
using TConstant = Tizen.TV.FLUX.Component.Constant;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>The app's look: its animation curves and how a notification's time is written.</summary>
    public static class Style
    {
        /// <summary>
        /// The alpha function of a curve. The FLUX constants give only the basic curve's control points, and the
        /// TV NUI library gives the elastic and out curves the same ones, so every style uses them.
        /// </summary>
        public static AlphaFunction GetAlphaFunction(AnimationStyle style)
        {
            return new AlphaFunction(TConstant.CURVE_BASIC_V1, TConstant.CURVE_BASIC_V2);
        }

        /// <summary>A notification's time (ticks): the time of day for today, else the date; empty for no time.</summary>
        public static string GetTimestampString(long ticks)
        {
            if (ticks <= 0)
            {
                return string.Empty;
            }
            var time = new DateTime(ticks);
            return time.Date == DateTime.Today ? time.ToString("t", CultureInfo.CurrentCulture) : time.ToString("d", CultureInfo.CurrentCulture);
        }
    }
}
