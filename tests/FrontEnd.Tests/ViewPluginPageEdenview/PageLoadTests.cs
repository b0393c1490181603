/*
 * Starts the page plug-ins and checks three things. The package's five page classes must register.
 * A media page must be built on its root tile inside a given parent. The shared scroll event
 * handler must keep delivering events to other listeners when one listener unregisters inside its
 * own callback. PageEntity is also used by the other page tests, which fill Tile objects from it
 * through Tile.FillTile.
 */
using System.Diagnostics;
using System.Threading;
using Tizen.Applications;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin.Page;
using Xunit;

namespace FrontEnd.Tests.ViewPluginPageEdenview
{
    /// <summary>An entity with one element of the given UI JSON.</summary>
    internal sealed class PageEntity : Entity
    {
        /// <summary>
        /// With a null uiJson the entity gets no current element and no element array. Otherwise
        /// its only element is built from the JSON and is also the current one.
        /// </summary>
        public PageEntity(string classId, string uiJson, Entity parent = null)
        {
            ClassID = classId;
            Parent = parent;
            if (uiJson != null)
            {
                CurrentElement = new Element(this, uiJson);
                Elements = new[] { CurrentElement };
            }
        }
    }

    public class PageLoadTests
    {
        /// <summary>A page's scroll events; a stopping page unregisters itself, as a media page does in Stop.</summary>
        private sealed class ScrollListener : IScrollViewEventListener
        {
            public bool StopsOnEvent;
            public int Events;

            /// <summary>
            /// Counts every event and always returns false. When StopsOnEvent is set, it removes
            /// itself from the handler while the handler is still dispatching this event.
            /// </summary>
            public bool OnScrollViewEvent(ScrollViewEvent e, ScrollViewEventArgs param)
            {
                Events++;
                if (StopsOnEvent)
                {
                    ScrollViewEventHandler.GetInstance().UnregisterEvent(this);
                }
                return false;
            }
        }

        /// <summary>Starts the page plug-ins as the home app does and waits for its package's pages.</summary>
        internal static ViewPluginPageManager StartPages()
        {
            // The database is initialised before the plug-ins start.
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            ViewPluginPage.Initialize("com.quavilor.tv.csfs", null);
            ViewPluginPageManager manager = ViewPluginPageManager.GetInstance();
            var watch = Stopwatch.StartNew();
            // Pages may register after Initialize returns, so Verification of MultiMediaLayer is
            // polled every 50 ms for up to 20 s. On timeout the manager is returned anyway, and
            // the callers' assertions fail instead.
            while (!manager.Verification("MultiMediaLayer") && watch.ElapsedMilliseconds < 20000)
            {
                Thread.Sleep(50);
            }
            return manager;
        }

        [Fact]
        public void PackagesFivePagesAreRegistered()
        {
            ViewPluginPageManager manager = StartPages();

            foreach (string classId in new[] { "MultiMediaLayer", "TabMediaLayer", "SysMultiLayer", "SysSingleLayer", "FloatingPage" })
            {
                Assert.True(manager.Verification(classId), classId);
            }
        }

        [Fact]
        public void MediaPageIsCreatedOnItsRootTileWithItsView()
        {
            ViewPluginPageManager manager = StartPages();

            var tile = new Tile();
            // The root tile's UI type names the page class that the manager creates for it.
            Tile.FillTile(tile, new PageEntity("s/media", "{\"type\":\"MultiMediaLayer\"}"), null);
            var parent = new Tizen.TV.FLUX.Component.Layout();
            ViewPluginPageBase page = manager.Create(parent, tile);

            Assert.Equal("MultiMediaLayer", page.ClassID);
            Assert.Same(tile, page.RootTile);
            // Creating the page must add its view to the given parent layout.
            Assert.True(parent.ChildCount > 0);
        }

        [Fact]
        public void PageStoppingOnAScrollEventLeavesTheOtherPagesTheirEvents()
        {
            var stopping = new ScrollListener { StopsOnEvent = true };
            var other = new ScrollListener();
            ScrollViewEventHandler.GetInstance().RegisterEvent(stopping);
            ScrollViewEventHandler.GetInstance().RegisterEvent(other);
            try
            {
                // There are two sends. The stopping listener sees only the first, because it
                // unregistered during that send. The other listener sees both, which gives (1, 2).
                ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.UpdateLayout, true);
                ScrollViewEventHandler.GetInstance().SendDataEvent(ScrollViewEvent.UpdateLayout, true);

                Assert.Equal((1, 2), (stopping.Events, other.Events));
            }
            finally
            {
                // Both listeners are unregistered again because the handler is a single
                // process-wide instance shared with other tests.
                ScrollViewEventHandler.GetInstance().UnregisterEvent(stopping);
                ScrollViewEventHandler.GetInstance().UnregisterEvent(other);
            }
        }
    }
}
