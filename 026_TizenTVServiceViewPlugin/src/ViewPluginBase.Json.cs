using System;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// The plug-in's JSON calls with its host: an action it asks the host to do, and data the host sends it.
    /// </summary>
    public abstract partial class ViewPluginBase
    {
        /// <summary>Raised with an action (JSON) the plug-in asks its host to do.</summary>
        public event Action<JObject> DoActionEvent;

        /// <summary>Data (JSON) the host sends to the plug-in.</summary>
        public virtual void Update(JObject data)
        {
        }
    }
}
