/*
 * Tests the extension scroll views, NList and the banner by giving them small bridges that report
 * group and item counts and feeding them key-down events through OnKey. Each test then checks
 * OnKey's bool (true when the view used the key, false when the focus may leave it), the focused
 * indices or the list events raised. Most tests drive the views directly without running a loop.
 * One banner test runs an NUIApplication and builds its banner inside the Created handler, and all
 * three classes share the "MainLoop" collection. ScrollViewTests and BannerTests initialize the
 * extension entry in a static constructor, before their first test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.NUI;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using Xunit;

namespace FrontEnd.Tests.FLUXComponentExtension
{
    /// <summary>053's lists send their events in one shared argument object, as a UI thread does: run apart from other lists.</summary>
    [Collection("MainLoop")]
    public class ScrollViewTests
    {
        /// <summary>
        /// Runs once, before the first test of this class; the element lookups in the preset and
        /// layout tests below expect the entry to have registered the presets.
        /// </summary>
        static ScrollViewTests() => ComponentExtensionEntry.Initialize();

        /// <summary>
        /// Gives one group for each count passed, so new Bridge(2, 1) makes group 0 with items 0
        /// and 1 and group 1 with a single item. Counts is exposed so that a test can change the
        /// data before it notifies the view.
        /// </summary>
        private class Bridge : ScrollViewBridge
        {
            internal readonly List<int> Counts;
            /// <summary>
            /// GetScrollType returns this one value for every index pair, so all items share it.
            /// </summary>
            internal ScrollTypes ScrollType = ScrollTypes.None;

            public Bridge(params int[] counts) => Counts = new List<int>(counts);

            public override ComponentBase OnCreateItem(string viewType) => new ComponentBase();
            public override void OnBindItem(ComponentBase itemView, int groupIndex, int itemIndex) { }
            public override void OnDestroyItem(ComponentBase itemView) => itemView.Dispose();
            public override int GetGroupCount() => Counts.Count;
            /// <summary>
            /// Reads Counts by group index, so the view must ask only for groups below
            /// GetGroupCount; any other index makes the List indexer throw.
            /// </summary>
            public override int GetItemCount(int groupIndex) => Counts[groupIndex];
            public override ScrollTypes GetScrollType(int groupIndex, int itemIndex) => ScrollType;
        }

        /// <summary>
        /// Builds a pressed-key event with the given key name; no matching Up event is ever sent.
        /// </summary>
        private static Key Down(string name) => new Key() { KeyPressedName = name, State = Key.StateType.Down };

        /// <summary>
        /// Subscribes to ListEvent and returns a live list that fills as later keys move the focus,
        /// so it must be called before the keys are fed.
        /// </summary>
        private static List<(int, int)> FocusGained(Tizen.TV.FLUX.Component.Extension.ScrollableBase view)
        {
            var gained = new List<(int, int)>();
            view.ListEvent += (s, e) =>
            {
                if (e.EventType == NList.ListEventType.ItemFocusGained)
                {
                    // Stores param[0] as the group and param[1] as the item; the expected tuples
                    // in the tests follow this order.
                    gained.Add((e.param[0], e.param[1]));
                }
            };
            return gained;
        }

        [Fact]
        public void VerticalViewMovesFocusDownThroughGroupsAndLetsItGoAtTheEnd()
        {
            var view = new NScrollViewV();
            view.SetBridge(new Bridge(2, 1));
            var gained = FocusGained(view);

            // Trace with groups of 2 and 1 items, starting at (0,0): Down gives (0,1); Down
            // crosses into the next group at (1,0); Down at the last item returns false; Up goes
            // back to the end of group 0 at (0,1). A key that returns false adds no event.
            Assert.True(view.OnKey(Down("Down")));
            Assert.True(view.OnKey(Down("Down")));
            Assert.False(view.OnKey(Down("Down")));
            Assert.True(view.OnKey(Down("Up")));

            Assert.Equal(new List<(int, int)> { (0, 1), (1, 0), (0, 1) }, gained);
        }

        [Fact]
        public void HorizontalViewMovesFocusWithLeftAndRightOnly()
        {
            var view = new NScrollViewH();
            view.SetBridge(new Bridge(3));

            // Left at the first item and Down, which is across this view's axis, both return
            // false; only Right moves the focus, to item 1.
            Assert.False(view.OnKey(Down("Left")));
            Assert.False(view.OnKey(Down("Down")));
            Assert.True(view.OnKey(Down("Right")));

            view.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
            Assert.Equal((0, 1), (groupIndex, itemIndex));
        }

        [Fact]
        public void AutoFocusLeavesTheArrowsToTheFocusManager()
        {
            // With AutoFocusEnabled, OnKey returns false even for a Right that could move to item
            // 1, which leaves the move to the focus manager.
            var view = new NScrollViewH() { AutoFocusEnabled = true };
            view.SetBridge(new Bridge(3));

            Assert.False(view.OnKey(Down("Right")));
        }

        [Fact]
        public void ItemsInsertedAndRemovedByTheBridgeCanAndCannotBeFocused()
        {
            var bridge = new Bridge(1);
            var view = new NScrollViewV();
            view.SetBridge(bridge);
            var events = new List<NList.ListEventType>();
            // Records the type of every list event, whatever its type; the checks at the end only
            // require that inserted and deleted appear somewhere.
            view.ListEvent += (s, e) => events.Add(e.EventType);

            // The count is raised before the notification, so the bridge already reports three
            // items when the view handles it.
            bridge.Counts[0] = 3;
            // These arguments cover items 1 and 2 of group 0, the two that take the count from 1
            // to 3; focus can then reach item 2.
            bridge.NotifyDataInserted(0, 1, 2);
            view.SetFocusTo(0, 2);
            view.GetFocusedItemIndex(out _, out int focused);
            Assert.Equal(2, focused);

            bridge.Counts[0] = 1;
            // The count drops back to 1 first, so items 1 and 2 no longer exist; SetFocusTo(0, 2)
            // then finds no loaded view to return.
            bridge.NotifyDataRemoved(0, 1, 2);
            view.SetFocusTo(0, 2);
            Assert.Null(view.GetLoadedItemView<ComponentBase>(0, 2));
            Assert.Contains(NList.ListEventType.ItemInserted, events);
            Assert.Contains(NList.ListEventType.ItemDeleted, events);
        }

        [Fact]
        public void SeveralItemsAddedAtTheEndByTheBridgeCanBeFocused()
        {
            var bridge = new Bridge(1);
            var view = new NScrollViewV();
            view.SetBridge(bridge);

            bridge.Counts[0] = 3;
            // Group 0 grows from 1 to 3 items at its end, so the new last index, 2, can take the
            // focus.
            bridge.NotifyDataAdded(0, 2);
            view.SetFocusTo(0, 2);
            view.GetFocusedItemIndex(out _, out int focused);
            Assert.Equal(2, focused);
        }

        [Fact]
        public void PresetsAreRegisteredByTheEntry()
        {
            // No bridge is set; the elements come from the preset alone.
            var view = new NScrollViewH();

            Assert.NotNull(view.GetElement("ListArea"));
            Assert.NotNull(view.GetElement("ScrollBarArea"));
        }

        [Fact]
        public void HorizontalViewPutsTheScrollBarAreaBelowTheList()
        {
            var view = new NScrollViewH() { UnitSizeWidth = 100, UnitSizeHeight = 20 };
            // Trace for a 100 x 20 view: the bar starts at x 0 and is 100 wide, the full width,
            // and its top equals MainRoot's bottom, so it sits under the list.
            view.UpdateLayout();

            ComponentBase main = view.GetElement("MainRoot"), bar = view.GetElement("ScrollBarArea");
            Assert.Equal((0, 100), (bar.UnitPositionX, bar.UnitSizeWidth));
            Assert.Equal(main.UnitPositionY + main.UnitSizeHeight, bar.UnitPositionY);
        }

        [Fact]
        public void VerticalViewPutsTheScrollBarAreaBesideTheList()
        {
            var view = new NScrollViewV() { UnitSizeWidth = 100, UnitSizeHeight = 20 };
            // Trace for a 100 x 20 view: MainRoot keeps the full height of 20, the bar also spans
            // y 0 to 20, and the bar begins on x where MainRoot ends.
            view.UpdateLayout();

            ComponentBase main = view.GetElement("MainRoot"), bar = view.GetElement("ScrollBarArea");
            Assert.Equal((20, 0, 20), (main.UnitSizeHeight, bar.UnitPositionY, bar.UnitSizeHeight));
            Assert.Equal(main.UnitPositionX + main.UnitSizeWidth, bar.UnitPositionX);
        }
    }

    [Collection("MainLoop")]
    public class NListTests
    {
        /// <summary>
        /// One group of count items, each asking for a width of 10.
        /// </summary>
        private class Bridge : NListBridge
        {
            private readonly int count;

            public Bridge(int count) => this.count = count;

            public override Component OnCreateItemView(string viewType) => new Component();
            public override void OnBindItemView(Component itemView, int groupIndex, int itemIndex) { }
            public override void OnDestroyItemView(Component itemView) => itemView.Dispose();
            public override int GetGroupCount() => 1;
            public override int GetItemCount(int groupIndex) => count;
            public override int GetExpectedWidth(int groupIndex, int itemIndex) => 10;
        }

        private static Key Down(string name) => new Key() { KeyPressedName = name, State = Key.StateType.Down };

        [Fact]
        public void RightKeyMovesTheFocusAndReturnClicksTheFocusedItem()
        {
            var list = new NList("P_NListH_01", new Bridge(3));
            var clicks = new List<(int, int)>();
            list.ItemClickEvent += (s, e) => clicks.Add((e.GroupIndex, e.ItemIndex));

            // Trace over 3 items: Right to 1, Right to 2, a third Right at the last item returns
            // false, then Return clicks (0,2), giving exactly one click.
            Assert.True(list.OnKey(Down("Right")));
            Assert.True(list.OnKey(Down("Right")));
            Assert.False(list.OnKey(Down("Right")));
            list.OnKey(Down("Return"));

            Assert.Equal(new List<(int, int)> { (0, 2) }, clicks);
        }

        [Fact]
        public void LeftKeyAtTheFirstItemAndKeysOnAnEmptyListLeaveTheList()
        {
            // Left at item 0 and Right on a list with no items both return false.
            Assert.False(new NList("P_NListH_01", new Bridge(3)).OnKey(Down("Left")));
            Assert.False(new NList("P_NListH_01", new Bridge(0)).OnKey(Down("Right")));
        }
    }

    [Collection("MainLoop")]
    public class BannerTests
    {
        static BannerTests() => ComponentExtensionEntry.Initialize();

        /// <summary>
        /// Puts count items in group 0 with indices 0 to count-1; EnableLoop is set before the
        /// bridge is attached.
        /// </summary>
        private static NBasicBanner Banner(int count, bool loop)
        {
            var data = new List<BannerItemData>();
            for (int i = 0; i < count; i++)
            {
                data.Add(new BannerItemData(0, i));
            }
            var banner = new NBasicBanner();
            banner.EnableLoop = loop;
            banner.SetBridge(new NBannerBridge(data));
            return banner;
        }

        private static Key Right => new Key() { KeyPressedName = "Right", State = Key.StateType.Down };

        [Fact]
        public void RightKeyStopsAtTheLastBannerWithoutLoopAndWrapsWithIt()
        {
            var banner = Banner(3, loop: false);
            // Without loop: Right to 1, Right to 2, then false at the last item. With loop, the
            // third Right is used and wraps to item 0.
            Assert.True(banner.OnKey(Right));
            Assert.True(banner.OnKey(Right));
            Assert.False(banner.OnKey(Right));

            var looping = Banner(3, loop: true);
            looping.OnKey(Right);
            looping.OnKey(Right);
            Assert.True(looping.OnKey(Right));
            looping.GetFocusedItemIndex(out _, out int itemIndex);
            Assert.Equal(0, itemIndex);
        }

        [Fact]
        public void TwoBannersDoNotLoop()
        {
            var banner = Banner(2, loop: true);
            banner.OnKey(Right);

            // Loop is enabled, yet with two banners the Right at item 1 returns false rather than
            // wrapping to item 0.
            Assert.False(banner.OnKey(Right));
        }

        [Fact]
        public void BannerWithoutLoopFilledAfterItIsShownTakesTheFocus()
        {
            var data = new List<BannerItemData>();
            var bridge = new NBannerBridge(data);
            NBasicBanner banner = null;
            // The lines on standard input script the headless loop: a wait, then exit, after which
            // Run returns.
            Console.SetIn(new StringReader("wait 100\nexit\n"));
            var app = new NUIApplication();
            app.Created += (s, e) =>
            {
                // The banner is shown while empty; the shared data list is filled only afterwards,
                // the three items are announced, and then one Right is expected to move the focus
                // from 0 to 1.
                banner = new NBasicBanner() { UnitSizeWidth = 100, UnitSizeHeight = 40 };
                banner.SetBridge(bridge);
                new RootLayout(Window.Instance.GetDefaultLayer()).Add(banner);
                data.AddRange(new[] { new BannerItemData(0, 0), new BannerItemData(0, 1), new BannerItemData(0, 2) });
                bridge.NotifyDataInserted(0, 0, 3);
                FocusManager.Instance.SetCurrentFocusView(banner);
                banner.OnKey(Right);
            };
            app.Run(new string[0]);

            // banner was assigned inside Created and is read only after Run has returned.
            banner.GetFocusedItemIndex(out _, out int itemIndex);
            Assert.Equal(1, itemIndex);
        }

        [Fact]
        public void PagesFollowTheFocusedBanner()
        {
            var banner = Banner(3, loop: false);
            banner.OnKey(Right);

            var pagination = (Pagination)banner.GetElement("Pagination");
            // The pagination follows the focused item: three banners give TotalStep 3, and one
            // Right gives CurrentStep 1.
            Assert.Equal(3, pagination.TotalStep);
            Assert.Equal(1, pagination.CurrentStep);
        }
    }
}
