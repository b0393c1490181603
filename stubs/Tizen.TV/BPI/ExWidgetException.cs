// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): an error of an external widget.
using System;

namespace Tizen.TV.Service.CoBA.BPI
{
    public class ExWidgetException : Exception
    {
        public ExWidgetException(string subId, string message) : base(message)
        {
            SubId = subId;
        }

        /// <summary>Which part of the widget failed.</summary>
        public string SubId { get; }
    }
}
