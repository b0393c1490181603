/*
 * Drives the TV list widget, LinearView, through a headless app loop. WidgetLoop runs a NUI
 * application whose standard input is a script of key names, wait lines and touch lines. The
 * widgets are built in the app's create step, and the tests assert once the run returns.
 * ItemBridge supplies groups of plain items and logs which ones gain focus, while FocusedList
 * wires a list to the bridge, records its events and passes every pressed key to MoveFocus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Xunit;

namespace FrontEnd.Tests.TizenTVNUI
{
    /// <summary>The TV widgets made inside an app on the headless loop, driven by the remote's keys read from its input.</summary>
    internal static class WidgetLoop
    {
        /// <summary>
        /// Runs the caller's builder from OnCreate, after the base setup, so views are made while
        /// the app is up.
        /// </summary>
        class App : NUIApplication
        {
            public Action Create;

            protected override void OnCreate()
            {
                base.OnCreate();
                Create();
            }
        }

        public static void Run(string commands, Action create)
        {
            // Every script ends in exit, appended here, so callers pass only their own commands.
            Console.SetIn(new StringReader(commands + "\nexit\n"));
            new App { Create = create }.Run(new string[0]);
        }
    }

    /// <summary>Items of one or more groups, each a plain view, 200 by 100 and 240 by 120 when focused.</summary>
    class ItemBridge : LinearBridge
    {
        /// <summary>
        /// One entry per group, giving its item count: ItemBridge(2, 3) is group 0 with two items
        /// and group 1 with three.
        /// </summary>
        private readonly int[] counts;
        public readonly List<string> Focused = new List<string>();

        public ItemBridge(params int[] counts)
        {
            this.counts = counts;
        }

        public override int GetGroupCount() => counts.Length;

        public override int GetItemCount(int groupIndex) => counts[groupIndex];

        /// <summary>
        /// Names encode group and item, item1.0 being group 1's first item, so the focus order can
        /// be checked as strings.
        /// </summary>
        public override View GetItemView(int groupIndex, int itemIndex) => new View { Name = $"item{groupIndex}.{itemIndex}", Size = new Size(200, 100, 0) };

        public override Size GetNormalSize(int groupIndex, int itemIndex) => new Size(200, 100, 0);

        /// <summary>
        /// 240 by 120 is 1.2 times the normal 200 by 100, which is the scale the first test
        /// expects.
        /// </summary>
        public override Size GetFocusedSize(int groupIndex, int itemIndex) => new Size(240, 120, 0);

        public override void FocusChange(int groupIndex, int itemIndex, View view, bool focused, bool fromTouch)
        {
            // Only gains of focus are logged; losses are ignored.
            if (focused)
            {
                Focused.Add(view.Name);
            }
        }
    }

    /// <summary>
    /// Tests in one xUnit collection run one after another, which these need because they share the
    /// app loop and Window.Instance.
    /// </summary>
    [Collection("MainLoop")]
    public class LinearViewTests
    {
        /// <summary>A focused list whose key handler moves its focus, as an app hands it the arrows; its events recorded.</summary>
        static LinearView FocusedList(ItemBridge bridge, List<LinearView.ListEventArgs> events, bool circular = false)
        {
            var list = new LinearView { Size = new Size(1920, 300, 0), StateRightCircularEnable = circular };
            Window.Instance.Add(list);
            list.SetBridge(bridge);
            list.LinearViewEvent += (s, e) => events.Add(e);
            // Every key-down name goes to MoveFocus, Return included, and the handler returns true
            // to mark the key as consumed.
            list.KeyEvent += (s, e) =>
            {
                if (e.Key.State == Key.StateType.Down)
                {
                    list.MoveFocus(e.Key.KeyPressedName);
                }
                return true;
            };
            FocusManager.Instance.SetCurrentFocusView(list);
            return list;
        }

        [Fact]
        public void ArrowsMoveTheFocusBetweenItemsAndAcrossGroups()
        {
            var bridge = new ItemBridge(2, 3);
            var events = new List<LinearView.ListEventArgs>();
            LinearView list = null;
            // Focus starts on item0.0; Right goes to item0.1, Right crosses into group 1 at
            // item1.0, Right reaches item1.1 and Left returns to item1.0, giving the five names
            // checked below.
            WidgetLoop.Run("Right\nRight\nRight\nLeft\nwait 1000", () => list = FocusedList(bridge, events));

            list.GetFocusItemIndex(out int group, out int item);
            Assert.Equal((1, 0), (group, item));
            Assert.Equal(LinearView.States.Focused, list.CurrentState);
            Assert.Equal(new[] { "item0.0", "item0.1", "item1.0", "item1.1", "item1.0" }, bridge.Focused);
            var change = events.FindLast(e => e.EventType == LinearView.ListEventType.FocusChange);
            // The four values match the last move, from group 1 item 1 to group 1 item 0.
            Assert.Equal(new[] { 1, 1, 1, 0 }, change.param);
            // The focused item grows to its focused size.
            var focused = (View)list.GetLoadedItemView(1, 0);
            Assert.Equal(1.2f, focused.ScaleX, 3);
        }

        [Fact]
        public void FocusLeavesAtTheEndsUnlessTheListIsCircular()
        {
            var events = new List<LinearView.ListEventArgs>();
            LinearView list = null;
            // With two items, Left on the first leaves the list to the left, Right moves to the
            // second, and Right on the last leaves to the right; param[2] holds the direction.
            WidgetLoop.Run("Left\nRight\nRight", () => list = FocusedList(new ItemBridge(2), events));

            list.GetFocusItemIndex(out int group, out int item);
            Assert.Equal((0, 1), (group, item));
            var outs = events.FindAll(e => e.EventType == LinearView.ListEventType.FocusMoveOut);
            Assert.Equal(new[] { (int)Direction.Left, (int)Direction.Right }, outs.ConvertAll(e => e.param[2]));

            var circularEvents = new List<LinearView.ListEventArgs>();
            // In the circular list, Right reaches the second item and the next Right wraps to the
            // first, with no leave event.
            WidgetLoop.Run("Right\nRight", () => list = FocusedList(new ItemBridge(2), circularEvents, circular: true));
            list.GetFocusItemIndex(out group, out item);
            Assert.Equal((0, 0), (group, item));
            Assert.DoesNotContain(circularEvents, e => e.EventType == LinearView.ListEventType.FocusMoveOut);
        }

        [Fact]
        public void ReturnSelectsTheFocusedItemAndUpDownLeaveTheList()
        {
            var events = new List<LinearView.ListEventArgs>();
            LinearView list = null;
            // Right focuses item 0.1, Return selects it through MoveFocus, and Up leaves the list,
            // which runs along x, upwards.
            WidgetLoop.Run("Right\nReturn\nUp", () => list = FocusedList(new ItemBridge(3), events));

            var selected = events.Find(e => e.EventType == LinearView.ListEventType.ItemSelected);
            Assert.NotNull(selected);
            Assert.Equal(new[] { 0, 1 }, new[] { selected.param[0], selected.param[1] });
            Assert.Contains(events, e => e.EventType == LinearView.ListEventType.FocusMoveOut && e.param[2] == (int)Direction.Up);
        }

        [Fact]
        public void AListWiderThanItsAreaScrollsToTheFocusedItem()
        {
            var events = new List<LinearView.ListEventArgs>();
            LinearView list = null;
            int before = 0;
            // Twelve items and five Rights leave focus on item 5; its position is taken in the
            // create step, before any key moves the strip.
            WidgetLoop.Run("Right\nRight\nRight\nRight\nRight\nwait 1000", () =>
            {
                list = FocusedList(new ItemBridge(12), events);
                before = list.GetItemScreenPosition(0, 5).X;
            });

            // Focus on the sixth item: the strip scrolled left so that the item lies within the list.
            Position2D pos = list.GetItemScreenPosition(0, 5);
            Assert.True(pos.X < before, $"{pos.X} < {before}");
            Assert.True(pos.X + 240 <= 1920, $"{pos.X} + 240 <= 1920");
        }

        [Fact]
        public void SetFocusToJumpsToAnItemAndBadIndexesOrBridgesAreRefused()
        {
            var events = new List<LinearView.ListEventArgs>();
            LinearView list = null;
            WidgetLoop.Run("wait 100", () =>
            {
                list = FocusedList(new ItemBridge(3, 4), events);
                // Moves the focus straight to group 1 item 2, with no key pressed.
                list.SetFocusTo(1, 2, false);
            });

            list.GetFocusItemIndex(out int group, out int item);
            Assert.Equal((1, 2), (group, item));
            Assert.False(list.IsLast(1, 2));
            // Group 1 has four items, so its last index is 3.
            Assert.True(list.IsLast(1, 3));
            // Only groups 0 and 1 exist, and group 0 has items 0 to 2, so both of these calls are
            // refused.
            Assert.Throws<System.ArgumentException>(() => list.SetCurFocusIndex(2, 0));
            Assert.Throws<System.ArgumentException>(() => list.SetFocusTo(0, 3));
            Assert.Throws<System.ArgumentNullException>(() => list.SetBridge(null));
        }

        [Fact]
        public void ATouchOnAnItemFocusesItAndReportsTheClick()
        {
            var events = new List<LinearView.ListEventArgs>();
            LinearView list = null;
            // The second item lies at x 242..442 (left padding 40, item 200 wide, item space 2), y 70..170.
            WidgetLoop.Run("touch 300 100\nwait 1000", () =>
            {
                list = FocusedList(new ItemBridge(4), events);
                // Lets a touch move the focus, which the last check relies on.
                list.StateFocusableOnTouchMode = true;
            });

            var clicked = events.Find(e => e.EventType == LinearView.ListEventType.ItemClicked);
            Assert.NotNull(clicked);
            Assert.Equal(new[] { 0, 1 }, new[] { clicked.param[0], clicked.param[1] });
            list.GetFocusItemIndex(out int group, out int item);
            Assert.Equal((0, 1), (group, item));
        }
    }
}
