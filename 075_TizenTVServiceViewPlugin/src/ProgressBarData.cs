using System;
using System.Globalization;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// The progress of a programme on a video tile: its start and end (UTC seconds, as the tile's extension gives
    /// them) and the time now (the extension's current time, then the clock), as a share of 100.
    /// </summary>
    internal class ProgressBarData
    {
        private long from;
        private long until;
        private long current;

        /// <summary>Whether the tile shows a progress (the extension asks for it and gives its start and end).</summary>
        public bool ShowProgress { get; private set; }

        public void UpdateData(bool isProgress, string displayFrom, string displayUntil, string displayCurrent)
        {
            ShowProgress = isProgress
                && long.TryParse(displayFrom, NumberStyles.Integer, CultureInfo.InvariantCulture, out from)
                && long.TryParse(displayUntil, NumberStyles.Integer, CultureInfo.InvariantCulture, out until)
                && until > from;
            if (!long.TryParse(displayCurrent, NumberStyles.Integer, CultureInfo.InvariantCulture, out current))
            {
                current = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            }
        }

        /// <summary>Moves the time now on to the clock's.</summary>
        public void UpdateProgress()
        {
            current = Math.Max(current, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }

        /// <summary>The whole minutes left of the programme (null while no progress is shown).</summary>
        public string GetLeftTime()
        {
            if (!ShowProgress)
            {
                return null;
            }
            long left = Math.Max(0, until - Math.Max(current, from));
            return (left / 60).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The share of the programme gone by, 0 to 100.</summary>
        public int GetProgress()
        {
            if (!ShowProgress)
            {
                return 0;
            }
            long gone = Math.Clamp(current - from, 0, until - from);
            return (int)(gone * 100 / (until - from));
        }
    }
}
