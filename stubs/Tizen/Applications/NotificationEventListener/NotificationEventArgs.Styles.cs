// Stand-in for the OS notification listener's style data (the style and progress classes of NotificationEventArgs): the styles a notification carries.
using System.Collections.Generic;

namespace Tizen.Applications.NotificationEventListener
{
    public partial class NotificationEventArgs
    {
        /// <summary>The active (toast) style: its buttons, the default one and its timeouts.</summary>
        public class ActiveStyleArgs
        {
            public IList<ButtonActionArgs> Button { get; } = new List<ButtonActionArgs>();

            public int DefaultButton { get; internal set; }

            public bool IsAutoRemove { get; internal set; }

            public int HideTimeout { get; internal set; }

            public int DeleteTimeout { get; internal set; }
        }

        /// <summary>The indicator style: its sub text.</summary>
        public class IndicatorStyleArgs
        {
            public string SubText { get; internal set; }
        }

        /// <summary>A button of the active style: its text and the app control it sends.</summary>
        public class ButtonActionArgs
        {
            public string Text { get; internal set; }

            public AppControl Action { get; internal set; }
        }

        /// <summary>The progress of a notification: its category, current value and maximum.</summary>
        public class ProgressArgs
        {
            public int Category { get; internal set; }

            public double Current { get; internal set; }

            public double Max { get; internal set; }
        }
    }
}
