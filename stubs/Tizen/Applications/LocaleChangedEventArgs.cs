// Stand-in for the OS locale-change event data (Tizen.Applications.LocaleChangedEventArgs): the new locale ("en_US").
using System;

namespace Tizen.Applications
{
    public class LocaleChangedEventArgs : EventArgs
    {
        public LocaleChangedEventArgs(string locale)
        {
            Locale = locale;
        }

        public string Locale { get; }
    }
}
