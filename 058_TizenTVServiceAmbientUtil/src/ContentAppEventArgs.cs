using System;

namespace Tizen.TV.Service.Ambient
{
    /// <summary>An event of a content app: what happened and the value it carries.</summary>
    public class ContentAppEventArgs : EventArgs
    {
        public EContentAppEvent eventType;
        public string value;
    }
}
