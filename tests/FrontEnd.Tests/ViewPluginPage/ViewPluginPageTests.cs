/*
 * Tests the page side of the view plugin: the manager that loads page packages and creates, shows
 * and focuses pages; the page model whose tile changes flow through a view model to its views;
 * tile text reads from two threads; view event dispatch; focus and show-mode states; and the
 * services for focus messages, the wind, audio feedback and image paths. PageEntity is the shared
 * fixture: an entity holding one element built from UI JSON, used both to fill a lone tile and to
 * build tile trees in the model. Model tests build the tree with AddItem, chain model, view model
 * and a recording view as observers, and then read the events the view got.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application.Window;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin.Page;
using Xunit;

namespace FrontEnd.Tests.ViewPluginPageHost
{
    /// <summary>An entity with one element of the given UI JSON, which records its selections.</summary>
    internal sealed class PageEntity : Entity
    {
        /// <summary>
        /// Counts OnSelected calls, so a test can tell whether a click reached the entity.
        /// </summary>
        public int SelectedCount;

        public PageEntity(string classId, string uiJson, Entity parent = null, bool supportVP = false)
        {
            ClassID = classId;
            Parent = parent;
            // With null JSON the entity gets no element, as the root built by RowPage does.
            if (uiJson != null)
            {
                CurrentElement = new Element(this, uiJson) { SupportVP = supportVP };
                Elements = new[] { CurrentElement };
            }
        }

        public override void OnSelected(Element element)
        {
            SelectedCount++;
        }
    }

    public class ViewPluginPageManagerTests
    {
        [Fact]
        public void PackagesPageIsLoadedCreatedShownAndFocused()
        {
            ViewPluginPageManager manager = ViewPluginPageManager.GetInstance();
            // Null is passed in place of the list of blocked packages, so the sample package is
            // not blocked and its SamplePage type verifies.
            manager.Init("org.test.app", null, true);
            Assert.True(manager.Verification("SamplePage"));

            var tile = new Tile();
            Tile.FillTile(tile, new PageEntity("s/firstscreen", "{\"type\":\"SamplePage\"}"), null);
            var parent = new FluxView();
            // The tile's element JSON names the type SamplePage, which picks the page class; the
            // view added to the parent takes its name from the entity's ClassID.
            ViewPluginPageBase page = manager.Create(parent, tile);

            Assert.Equal("SamplePage", page.ClassID);
            View view = parent.GetChildAt(0);
            Assert.Equal("s/firstscreen", view.Name);
            manager.Hide(page);
            Assert.False(view.Visibility);
            manager.Show(page);
            Assert.True(view.Visibility);
            manager.SetFocus(page, "selected");
            // The "selected" focus string sets Selected without Focused.
            Assert.True(page.Selected && !page.Focused);
            Assert.True(page.SetFocus(true, tile, false));
        }

        [Fact]
        public void BlockedPackageAndUnknownTypeMakeNoPage()
        {
            var manager = new ViewPluginPageManager();
            // Blocking the sample package keeps its SamplePage type from verifying.
            manager.Init("org.test.app", new List<string> { "org.test.viewpluginpage-sample" }, true);
            Assert.False(manager.Verification("SamplePage"));

            var tile = new Tile();
            Tile.FillTile(tile, new PageEntity("s/firstscreen", "{\"type\":\"NoSuchPage\"}"), null);
            // Goes through the shared instance, where NoSuchPage names no known type, so Create
            // gives null instead of a page.
            Assert.Null(ViewPluginPageManager.GetInstance().Create(new FluxView(), tile));
        }
    }

    public class PageModelTests
    {
        private sealed class RecordingView : PageViewBase
        {
            /// <summary>
            /// Keeps every notified event type in order, so tests can compare the whole sequence.
            /// </summary>
            public readonly List<PageEventArgs.PageEventType> Events = new List<PageEventArgs.PageEventType>();

            public override void OnNotify(PageViewModelEventArgs args) => Events.Add(args.Type);
        }

        /// <summary>
        /// Builds a root with no element and one row under it, then chains model to ListViewModel
        /// to RecordingView as observers, rooted at the root tile; UI updates stay off until a test
        /// calls EnableUiUpdate.
        /// </summary>
        private static (NewPageModel, ListViewModel, RecordingView, Entity) RowPage()
        {
            var model = new NewPageModel();
            var root = new PageEntity("s/firstscreen", null);
            var row = new PageEntity("d/row", "{\"type\":\"row\"}", root);
            Tile rootTile = model.AddItem(null, root);
            model.AddItem(root, row);
            var vm = new ListViewModel(model);
            model.AddObserver(vm);
            vm.SetRoot(rootTile);
            var view = new RecordingView();
            vm.AddObserver(view);
            return (model, vm, view, row);
        }

        [Fact]
        public void AddedTileReachesTheListViewModelAndItsView()
        {
            var (model, vm, view, row) = RowPage();
            model.EnableUiUpdate();

            // The JSON's priority, focusable and keep_view fields come back as Priority,
            // TileFocusable and KeepView.
            Tile tile = model.AddItem(row, new PageEntity("t/one", "{\"type\":\"card\",\"priority\":3,\"focusable\":false,\"keep_view\":true}", row));

            Assert.Contains(PageEventArgs.PageEventType.ViewModelReset, view.Events);
            // GetDataList is indexed by row, then by item: [0][0] is the first tile of the first
            // row.
            Assert.Same(tile, vm.GetDataList()[0][0].Tile);
            Assert.Equal("card", tile.CurrentElement.Type);
            Assert.Equal(3, tile.CurrentElement.Priority);
            Assert.False(tile.CurrentElement.TileFocusable);
            Assert.True(tile.CurrentElement.KeepView);
        }

        [Fact]
        public void ChangesWaitWhileUiUpdatesAreDisabled()
        {
            var (model, vm, view, row) = RowPage();
            model.AddItem(row, new PageEntity("t/one", "{\"type\":\"card\"}", row));
            // Nothing reaches the view model or its view before EnableUiUpdate; enabling it then
            // delivers the held change.
            Assert.Empty(view.Events);
            Assert.Empty(vm.GetDataList());

            model.EnableUiUpdate();
            Assert.NotEmpty(view.Events);
            Assert.Single(vm.GetDataList());
        }

        [Fact]
        public void RefilledTileIsReportedAsUpdated()
        {
            var (model, vm, view, row) = RowPage();
            model.EnableUiUpdate();
            var entity = new PageEntity("t/one", "{\"type\":\"card\"}", row);
            Tile tile = model.AddItem(row, entity);
            // Cleared so only the events of the update below are compared.
            view.Events.Clear();

            entity.CurrentElement.UIJson = "{\"type\":\"wide_card\"}";
            // UpdateItem refills the entity's existing tile from the new JSON and returns that
            // same tile.
            Assert.Same(tile, model.UpdateItem(entity));

            // An update is reported as one item update followed by the end of the diff, with no
            // reset.
            Assert.Equal(new[] { PageEventArgs.PageEventType.ViewModelUpdateItem, PageEventArgs.PageEventType.ViewModelDiffFinished }, view.Events);
            Assert.Equal("wide_card", vm.GetDataList()[0][0].CurrentElement.Type);
        }

        [Fact]
        public void ClickedItemSelectsItsEntityOnlyWhenVisible()
        {
            var (model, vm, view, row) = RowPage();
            model.EnableUiUpdate();
            var entity = new PageEntity("t/one", "{\"type\":\"card\"}", row, supportVP: true);
            model.AddItem(row, entity);
            // The invisible second tile is left out of the view model, so the count is 1 and item
            // 0 of row 0 is the visible one.
            model.AddItem(row, new PageEntity("t/two", "{\"type\":\"card\"}", row) { Visible = false });

            // Clicking the visible tile reaches its entity's OnSelected once.
            vm.OnItemClick(0, 0);
            Assert.Equal(1, entity.SelectedCount);
            Assert.Equal(1, vm.GetTotalCount());
        }

        [Fact]
        public void MediaPageRowWhoseSecondTileMovedFirstAndANewTileTookTheOtherShowsTheNewTile()
        {
            var model = new NewPageModel();
            var root = new PageEntity("s/firstscreen", null);
            Tile rootTile = model.AddItem(null, root);
            // Adds a row under the root, a content row inside it and one card tile inside that:
            // three levels for each row.
            Entity Row(string id)
            {
                var row = new PageEntity(id, "{\"type\":\"row\"}", root);
                var content = new PageEntity(id + ".content", "{\"type\":\"row\"}", row);
                model.AddItem(root, row);
                model.AddItem(row, content);
                model.AddItem(content, new PageEntity(id + ".tile", "{\"type\":\"card\"}", content));
                return row;
            }
            Entity first = Row("d/first");
            Row("d/second");
            var vm = new MultiViewModel(model);
            model.AddObserver(vm);
            vm.SetRoot(rootTile);
            var view = new RecordingView();
            vm.AddObserver(view);

            // Rows [first, second] become [second, third]: both places get another row.
            model.RemoveItem(root, first);
            Row("d/third");
            // Reset then compares what is now in place with what the view model held before.
            vm.Reset();

            // Both places changed, so two item updates and one diff end are expected, not a full
            // reset.
            Assert.Equal(new[] { PageEventArgs.PageEventType.ViewModelUpdateItem, PageEventArgs.PageEventType.ViewModelUpdateItem, PageEventArgs.PageEventType.ViewModelDiffFinished }, view.Events);
        }
    }

    public class TileElementTests
    {
        [Fact]
        public void TwoThreadsReadingOneTilesTextsEachGetTheirOwn()
        {
            // A tile re-parses its one map on every read, from whichever thread reads it: a read must not take
            // another thread's parse in between.
            var element = new Element(null, "{\"title\":\"Alpha title\",\"subtitle\":\"Beta subtitle\"}");
            // One element is both the tile's current element and its only element.
            var tile = new TileElement(element, new[] { element });
            int wrong = 0;
            // One thread reads Subtitle and the other Title, 50000 times each; any read that does
            // not match its own field is counted.
            ThreadStart subtitles = () =>
            {
                for (int i = 0; i < 50000; i++)
                {
                    if (tile.Subtitle != "Beta subtitle")
                    {
                        Interlocked.Increment(ref wrong);
                    }
                }
            };
            var other = new Thread(subtitles);
            other.Start();
            for (int i = 0; i < 50000; i++)
            {
                if (tile.Title != "Alpha title")
                {
                    Interlocked.Increment(ref wrong);
                }
            }
            other.Join();
            Assert.Equal(0, wrong);
        }
    }

    public class PageStateTests
    {
        private sealed class Listener : IViewListener
        {
            public readonly List<ViewEvent> Seen = new List<ViewEvent>();
            public bool Handles;

            public bool OnViewEvent(ViewEvent e, ViewEventArgs args)
            {
                Seen.Add(e);
                return Handles;
            }
        }

        [Fact]
        public void FirstListenerToHandleAViewEventConsumesIt()
        {
            var handler = new ViewEventHandler();
            var first = new Listener { Handles = true };
            var second = new Listener();
            handler.RegisterEvent(first);
            handler.RegisterEvent(second);

            // The first listener handles the event, so Send returns true and the second listener
            // never sees it.
            Assert.True(handler.SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, "On"));
            Assert.Empty(second.Seen);
            handler.UnregisterEvent(first);
            // With the first listener gone, the second gets the event but does not handle it, so
            // Send returns false.
            Assert.False(handler.SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, "Off"));
            Assert.Single(second.Seen);
        }

        [Fact]
        public void ListenerThatUnregistersDuringASendLeavesTheNextOneTheEvent()
        {
            var handler = new ViewEventHandler();
            var leaving = new LeavingListener(handler);
            var second = new Listener();
            handler.RegisterEvent(leaving);
            handler.RegisterEvent(second);

            // The leaving listener unregisters itself from inside its own call and does not handle
            // the event, so the second still gets it once and Send returns false.
            Assert.False(handler.SendViewEvent(ViewEvent.EVENT_HIDE_SIDEBAR, "On"));
            Assert.Single(second.Seen);
        }

        private sealed class LeavingListener : IViewListener
        {
            private readonly ViewEventHandler handler;

            public LeavingListener(ViewEventHandler handler) => this.handler = handler;

            public bool OnViewEvent(ViewEvent e, ViewEventArgs args)
            {
                handler.UnregisterEvent(this);
                return false;
            }
        }

        [Fact]
        public void MenusReturnToTheirPagesAndShowModesSortIntoPartialAndFull()
        {
            // Each menu state records the focus to go back to: launcher menu to Page, system menu
            // to SystemPage; a non-menu type throws, as does Popup for FocusState.
            Assert.Equal(FocusType.Page, new MenuState(FocusType.LauncherMenu, null).ReturnToState);
            Assert.Equal(FocusType.SystemPage, new MenuState(FocusType.SystemMenu, null).ReturnToState);
            Assert.Throws<Exception>(() => new MenuState(FocusType.Page, null));
            Assert.Throws<Exception>(() => new FocusState(FocusType.Popup));

            Assert.Equal(ShowModeState.Partial, CurrentState.GetShowModeState(ShowMode.System));
            Assert.Equal(ShowModeState.Full, CurrentState.GetShowModeState(ShowMode.Home));
            Assert.Equal(ShowModeState.None, CurrentState.GetShowModeState(ShowMode.None));
        }
    }

    public class PageServicesTests
    {
        [Fact]
        public void FocusMessageFromAnotherAppIsRaised()
        {
            // The app id to send to comes from TV_APP_ID, else the entry assembly's name, else
            // "app".
            string self = Environment.GetEnvironmentVariable("TV_APP_ID");
            if (string.IsNullOrEmpty(self))
            {
                self = Assembly.GetEntryAssembly()?.GetName().Name ?? "app";
            }
            var manager = new FocusMessageManager();
            FocuseMessageEventArgs received = null;
            manager.FocusMessageEvent += (sender, e) => received = e;
            manager.Start();
            try
            {
                using var other = new MessagePort("FocusMessageTest", false);
                var bundle = new Bundle();
                bundle.AddItem("message", "AttachApp");
                bundle.AddItem("param", "p1");
                // Sends from a separate, non-trusted port to this app's NewHomeFocusMessage port,
                // with the message and its parameter as bundle items.
                other.Send(bundle, self, "NewHomeFocusMessage");
                // Waits up to 100 times 20 ms, about two seconds, for the event.
                for (int i = 0; i < 100 && received == null; i++)
                {
                    Thread.Sleep(20);
                }

                Assert.Equal("AttachApp", received.Message);
                Assert.Equal("p1", received.Param);
            }
            finally
            {
                // Stopped in finally, so a failed assert still stops the manager.
                manager.Stop();
            }
        }

        [Fact]
        public void WindIsMadeOnceHiddenBelowItsWindow()
        {
            WindManager.CreateWind(7);
            WindManager.CreateWind(8);
            Wind wind = WindManager.GetWind();

            // ParentBelow stays 7: the second call leaves the first wind in place.
            Assert.Equal(7, wind.ParentBelow);
            Assert.False(wind.Visible);
        }

        [Fact]
        public void AudioFeedbackPlaysOnceItsWorkerKnowsThePower()
        {
            AudioFeedback feedback = AudioFeedback.GetInstance();
            bool played = false;
            // Play returns false until it can play; the test retries every 20 ms, up to 100 times.
            for (int i = 0; i < 100 && !(played = feedback.Play(AudioFeedback.Pattern.Select)); i++)
            {
                Thread.Sleep(20);
            }
            Assert.True(played);
        }

        [Fact]
        public void MissingImageIsReportedAndGivesNoPath()
        {
            var missing = new List<string>();
            // A missing file gives an empty path and is passed to the callback once, as the list
            // shows.
            Assert.Equal(string.Empty, JsonParser.GetFullLocalPath("/no/such/image.png", missing.Add));
            Assert.Equal(new[] { "/no/such/image.png" }, missing);
        }
    }
}
