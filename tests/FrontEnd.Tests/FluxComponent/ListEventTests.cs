/*
 * Checks the ListV's focus events and page moves on the NUI main loop. RunList builds a list of
 * the given size from "Item i" strings, puts it on the window and hands it to the test's callback
 * inside OnCreate. Handlers and the first focus are therefore in place before any scripted key is
 * read. The list is returned after the loop ends so its final focus can be asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;
using Xunit;

namespace FrontEnd.Tests.FluxComponent
{
    /// <summary>The list's focus events and page moves, as the channel list uses them, driven by keys on the loop.</summary>
    [Collection("MainLoop")]
    public class ListEventTests
    {
        class App : NUIApplication
        {
            public Action Create;

            protected override void OnCreate()
            {
                base.OnCreate();
                ComponentEntry.Initialize();
                Layer layer = Window.Instance.GetDefaultLayer();
                foreach (View view in new List<View>(layer.Children))
                {
                    layer.Remove(view);
                }
                Create();
            }
        }

        /// <summary>
        /// Both tests use the same preset, a 40 by 30 size and 6-unit items.
        /// </summary>
        static ListV RunList(string input, int count, Action<ListV> created)
        {
            ListV list = null;
            Console.SetIn(new StringReader(input + "exit\n"));
            new App
            {
                Create = () =>
                {
                    list = new ListV("P_ListV_01") { UnitSizeWidth = 40, UnitSizeHeight = 30 };
                    list.ItemTemplate = new DataTemplate(() => new ButtonBasicText("C_ButtonBasicText_01") { UnitSizeWidth = 40, UnitSizeHeight = 6 });
                    var items = new List<string>();
                    for (int i = 0; i < count; i++)
                    {
                        items.Add("Item " + i);
                    }
                    list.ItemsSource = items;
                    new RootLayout(Window.Instance.GetDefaultLayer()).Add(list);
                    created(list);
                }
            }.Run(new string[0]);
            // Set only inside Create, so it stays null if the application never started.
            return list;
        }

        [Fact]
        public void FocusComingInAndMovingRaisesTheListEventWithBothIndexes()
        {
            var events = new List<(ListBase.ListEventType, int, int)>();
            RunList("Down\nwait 100\n", 5, list =>
            {
                // param[1] holds the index the focus came from and param[3] the index it went to.
                list.ListEvent += (s, e) => events.Add((e.EventType, e.param[1], e.param[3]));
                list.SetFocusTo(0);
            });

            // Gaining focus from outside the list reports -1 to 0. The Down then reports 0 to 1.
            Assert.Equal(new List<(ListBase.ListEventType, int, int)>
            {
                (ListBase.ListEventType.ItemFocusGained, -1, 0),
                (ListBase.ListEventType.ItemFocused, 0, 1)
            }, events);
        }

        [Fact]
        public void PageMovesByTheShownItemsAndRefusesPastTheEnd()
        {
            // movedPastEnd starts as true, so a false result shows the call really ran and
            // refused.
            bool moved = false, movedBack = false, movedPastEnd = true;
            ListV list = RunList("wait 100\n", 30, l =>
            {
                l.SetFocusTo(0);
                // The page moves run inside the callback, against a list that has just been laid
                // out.
                moved = l.MoveNextPage();
                movedBack = l.MovePreviousPage();
                // Item 29 is the last of 30, so no next page exists.
                l.SetFocusTo(29);
                movedPastEnd = l.MoveNextPage();
            });
            list.GetFocusedItemIndex(out int group, out int item);

            Assert.True(moved);
            Assert.True(movedBack);
            Assert.False(movedPastEnd);
            // The refused move left the focus where SetFocusTo put it.
            Assert.Equal(29, item);
        }
    }
}
