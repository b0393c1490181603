// Stand-in for the TV platform's time helper (Tizen.TV.Application.Utility.TimeUtil): the TV's time (the machine's here), UTC and local conversions, date/time strings.
using System;
using System.Globalization;

namespace Tizen.TV.Application.Utility
{
    public static class TimeUtil
    {
        /// <summary>
        /// The date/time string formats, in the order 056's DateTimeInfo.FormatType reads them by number (its
        /// comments give the shapes): year/month/day, month/day and weekday, hour:minute AM/PM, those joined,
        /// month day.
        /// </summary>
        public enum TimeStringFormatType
        {
            yyyyMMdd,
            MdEEE,
            hmmtt,
            yyyyMMddhmmttEEE,
            MdEEEhmmtt,
            MMMMd,
        }

        /// <summary>The TV's current time: the machine's local time here.</summary>
        public static DateTime CurrentTime => DateTime.Now;

        public static DateTime ConvertToUtcTime(DateTime time) => time.ToUniversalTime();

        public static DateTime ConvertToLocalTime(DateTime time) => time.ToLocalTime();

        /// <summary>A time as a string of the format (in the current culture when localized, else the invariant one).</summary>
        public static string ConvertToDateTimeString(DateTime time, TimeStringFormatType type, bool localized)
        {
            CultureInfo culture = localized ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture;
            switch (type)
            {
                case TimeStringFormatType.yyyyMMdd:
                    return time.ToString("yyyy/MM/dd", culture);
                case TimeStringFormatType.MdEEE:
                    return time.ToString("M/d, ddd", culture);
                case TimeStringFormatType.hmmtt:
                    return time.ToString("h:mm tt", culture);
                case TimeStringFormatType.yyyyMMddhmmttEEE:
                    return time.ToString("yyyy/MM/dd h:mm tt, ddd", culture);
                case TimeStringFormatType.MdEEEhmmtt:
                    return time.ToString("M/d, ddd h:mm tt", culture);
                default:
                    return time.ToString("MMMM d", culture);
            }
        }
    }
}
