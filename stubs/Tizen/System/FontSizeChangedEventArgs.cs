// Stand-in for the OS font-size change data (Tizen.System.FontSizeChangedEventArgs).
using System;

namespace Tizen.System
{
    public class FontSizeChangedEventArgs : EventArgs
    {
        internal FontSizeChangedEventArgs(SystemSettingsFontSize value)
        {
            Value = value;
        }

        public SystemSettingsFontSize Value { get; }
    }
}
