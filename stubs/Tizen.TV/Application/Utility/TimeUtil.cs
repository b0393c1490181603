// Stand-in for the TV platform's time helper (Tizen.TV.Application.Utility.TimeUtil): the TV's clock is the machine's local clock.
using System;

namespace Tizen.TV.Application.Utility
{
    public static class TimeUtil
    {
        public static DateTime CurrentTime => DateTime.Now;

        public static DateTime ConvertToLocalTime(DateTime time)
        {
            return time.ToLocalTime();
        }
    }
}
