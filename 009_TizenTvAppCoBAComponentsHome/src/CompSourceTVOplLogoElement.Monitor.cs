using System;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal partial class CompSourceTVOplLogoElement
    {
        /// <summary>The current source monitor of the tile, with a handler told of each change (none: no handler).</summary>
        private void CreateCurrentSourceMonitor(EventHandler<CurrentSourceChangedArgs> handler)
        {
            currentSourceChanged = handler;
            CreateCurrentSourceMonitor((string)null);
        }
    }
}
