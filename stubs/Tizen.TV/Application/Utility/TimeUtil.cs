// Stand-in for the TV platform's time helper (Tizen.TV.Application.Utility.TimeUtil): the TV's clock is this machine's clock.
namespace Tizen.TV.Application.Utility
{
    public static class TimeUtil
    {
        /// <summary>The TV's local time now.</summary>
        public static global::System.DateTime CurrentTime => global::System.DateTime.Now;

        public static global::System.DateTime ConvertToUtcTime(global::System.DateTime time) => time.ToUniversalTime();

        public static global::System.DateTime ConvertToLocalTime(global::System.DateTime time) => time.ToLocalTime();
    }
}
