using System;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// A focus message received by <see cref="FocusMessageManager"/>: the message name, the sending app and its parameter.
    /// </summary>
    public class FocuseMessageEventArgs : EventArgs
    {
        public string Message { get; set; }

        public string ApplicationId { get; set; }

        public string Param { get; set; }
    }
}
