// Stand-in for the TV platform's app context (Tizen.TV.Application.FullscreenApplicationChangedEventArgs): the app that now has the full screen.
using System;

namespace Tizen.TV.Application
{
    public class FullscreenApplicationChangedEventArgs : EventArgs
    {
        public FullscreenApplicationChangedEventArgs(string applicationId)
        {
            ApplicationId = applicationId;
        }

        public string ApplicationId { get; }
    }
}
