using System;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A picker of a time of day (preset e.g. "P_TimePicker_01"): hour and minute spinners and, for the AMPM type,
    /// an AM/PM spinner. <see cref="Hour"/> is the hour of the day (0-23) whatever the spinners show.
    /// </summary>
    public class TimePicker : PickerBase
    {
        public enum Types
        {
            AMPM
        }

        private const int HourSpin = 0;
        private const int MinuteSpin = 1;
        private const int AMPMSpin = 2;
        private static readonly List<string> AMPMTexts = new List<string> { "AM", "PM" };
        private Types type = Types.AMPM;

        public TimePicker(string preset) : base(preset)
        {
            CreatePicker(3, ":");
            Spin(HourSpin).MinValue = 1;
            Spin(HourSpin).MaxValue = 12;
            Spin(HourSpin).CurrentValue = 12;
            Spin(MinuteSpin).MinValue = 0;
            Spin(MinuteSpin).MaxValue = 59;
            Spin(AMPMSpin).TextStringList = AMPMTexts;
            Spin(AMPMSpin).MinValue = 0;
            Spin(AMPMSpin).MaxValue = 1;
            ChangeDelimiterText(1, " ");
        }

        /// <summary>How the time is shown (AMPM: 12-hour spinners and an AM/PM spinner).</summary>
        public Types Type
        {
            get => type;
            set => type = value;
        }

        /// <summary>The hour of the day, 0-23.</summary>
        public int Hour
        {
            get => (Spin(HourSpin).CurrentValue % 12) + (Spin(AMPMSpin).CurrentValue == 1 ? 12 : 0);
            set
            {
                int hour = ((value % 24) + 24) % 24;
                Spin(HourSpin).CurrentValue = hour % 12 == 0 ? 12 : hour % 12;
                Spin(AMPMSpin).CurrentValue = hour < 12 ? 0 : 1;
            }
        }

        public int Minute
        {
            get => Spin(MinuteSpin).CurrentValue;
            set => Spin(MinuteSpin).CurrentValue = value;
        }

        /// <summary>"AM" or "PM"; setting null leaves it as the hour made it.</summary>
        public string AMPM
        {
            get => AMPMTexts[Spin(AMPMSpin).CurrentValue == 1 ? 1 : 0];
            set
            {
                int index = value == null ? -1 : AMPMTexts.IndexOf(value);
                if (index >= 0)
                {
                    Spin(AMPMSpin).CurrentValue = index;
                }
            }
        }

        private SpinControlV Spin(int index)
        {
            return pickerPreset.SpinArray[index];
        }
    }
}
