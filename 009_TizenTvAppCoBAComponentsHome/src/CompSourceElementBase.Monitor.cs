using System;
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>Whether a tile's source became current (true) or stopped being current (false).</summary>
    public class CurrentSourceChangedArgs : EventArgs
    {
        public bool IsCurrent { get; }

        public CurrentSourceChangedArgs(bool isCurrent)
        {
            IsCurrent = isCurrent;
        }
    }

    /// <summary>
    /// A tile element's handler told of each change its current source monitor reports, its channel monitor (the
    /// handler is kept; no channel changes here), and its redraw through its tile.
    /// </summary>
    public partial class CompSourceElementBase
    {
        protected EventHandler<CurrentSourceChangedArgs> currentSourceChanged = null;
        private Action<Tizen.TVWindow.Channel> currentChannelChanged = null;

        protected void CreateCurrentChannelMonitor(Action<Tizen.TVWindow.Channel> handler)
        {
            currentChannelChanged = handler;
        }

        public void UpdateItem()
        {
            this.parent.UpdateItem();
        }

        /// <summary>The source of the element's tile.</summary>
        public SourceInfo SourceInfo => this.parent.SourceInfo;

        /// <summary>Whether the element is drawn as the launcher with a title beside its icon (its UI JSON's type is
        /// the one ResourceSource gives the text launcher, "IconTitleLauncher").</summary>
        public bool IsTextStyleUIType()
        {
            return !string.IsNullOrEmpty(UIJson) && JsonNode.Parse(UIJson)?["type"]?.GetValue<string>() == "IconTitleLauncher";
        }
    }
}
