// Stand-in for the OS language-change data (Tizen.System.LocaleLanguageChangedEventArgs).
using System;

namespace Tizen.System
{
    public class LocaleLanguageChangedEventArgs : EventArgs
    {
        internal LocaleLanguageChangedEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
