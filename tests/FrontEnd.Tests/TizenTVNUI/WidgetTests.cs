/*
 * Drives the TV widget set with scripted key presses and checks what each widget reports. Most
 * tests pass WidgetLoop.Run a newline-separated script of key names and waits, plus a setup
 * delegate that builds the widget on the window. The asserts run after Run returns, on state the
 * delegate stored in outer locals. Focused is the shared step that adds a view to the window and
 * gives it the focus, so a scripted Return reaches it. The progress bar and circle tests need no
 * loop and check plain properties.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Xunit;

namespace FrontEnd.Tests.TizenTVNUI
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel with each other; these share
    /// Window.Instance and FocusManager.Instance, so one collection keeps one test's views and
    /// focus out of another's run.
    /// </summary>
    [Collection("MainLoop")]
    public class WidgetTests
    {
        /// <summary>
        /// Makes the view focusable, adds it to the window and gives it the focus, then returns the
        /// same view so a test can build and focus a widget in one expression.
        /// </summary>
        static T Focused<T>(T view) where T : View
        {
            view.Focusable = true;
            Window.Instance.Add(view);
            FocusManager.Instance.SetCurrentFocusView(view);
            return view;
        }

        [Fact]
        public void ButtonIsClickedByReturnWhileFocused()
        {
            var clicks = new List<Key>();
            Button button = null;
            // The setup delegate stores the button in the outer local, so the asserts below can
            // read it once Run has returned.
            WidgetLoop.Run("Return\nwait 500", () =>
            {
                button = Focused(new Button("C_ButtonBasic_WhiteText") { Text = "OK" });
                button.ClickedEvent += (s, e) => clicks.Add(e.EventKey);
            });

            // Assert.Single also fails on zero or two clicks, so this pins exactly one click for
            // the one Return, carrying that key's name.
            Assert.Equal("Return", Assert.Single(clicks).KeyPressedName);
            Assert.Equal("OK", button.Text);
            Assert.Equal(Button.States.Focused, button.CurrentState);
        }

        [Fact]
        public void ButtonThatIsNotFocusedOrIsDisabledIgnoresReturn()
        {
            int clicks = 0;
            // Two ways to miss the key: the focused button is disabled, and the enabled button
            // never has the focus; neither may count the Return.
            WidgetLoop.Run("Return", () =>
            {
                var disabled = Focused(new Button("C_ButtonBasic_WhiteText"));
                disabled.StateEnable = false;
                disabled.ClickedEvent += (s, e) => clicks++;
                var other = new Button("C_ButtonBasic_WhiteText");
                Window.Instance.Add(other);
                other.ClickedEvent += (s, e) => clicks++;
            });

            Assert.Equal(0, clicks);
        }

        [Fact]
        public void ToggleButtonRaisesItsClickOnReturn()
        {
            int clicks = 0;
            WidgetLoop.Run("Return\nwait 500", () =>
            {
                var toggle = Focused(new ToggleButton(new[] { "on.png", "off.png" }));
                toggle.Click += (s, e) => clicks++;
            });

            Assert.Equal(1, clicks);
        }

        static Switch.Attributes SwitchImages() => new Switch.Attributes { OnImageArray = new[] { "on_00.png", "on_01.png" }, OffImageArray = new[] { "off_00.png", "off_01.png" } };

        [Fact]
        public void SwitchKeepsItsStateAndTellsEachChange()
        {
            var told = new List<Switch.OnOffStates>();
            Switch sw = null;
            WidgetLoop.Run("wait 100", () =>
            {
                sw = new Switch(SwitchImages());
                Window.Instance.Add(sw);
                // The handler reads sw.CurrentState rather than the event's own state, so the list
                // records what the property reads while the event is raised.
                sw.StateChangeEvent += (s, e) => told.Add(sw.CurrentState);
                sw.CurrentState = Switch.OnOffStates.OnState;
                sw.CurrentState = Switch.OnOffStates.OffState;
                sw.CurrentState = Switch.OnOffStates.OnState;
                sw.CurrentState = Switch.OnOffStates.OnState;
            });

            Assert.Equal(Switch.OnOffStates.OnState, sw.CurrentState);
            // Four sets but only two expected entries: the test pins that not every set is told,
            // and that the switch ends On.
            Assert.Equal(new[] { Switch.OnOffStates.OffState, Switch.OnOffStates.OnState }, told);
        }

        [Fact]
        public void SwitchEventCarriesTheNewState()
        {
            var told = new List<Switch.OnOffStates>();
            WidgetLoop.Run("wait 100", () =>
            {
                var sw = new Switch(SwitchImages());
                Window.Instance.Add(sw);
                sw.StateChangeEvent += (s, e) => told.Add(e.OnOffState);
                // The switch starts Off (DisabledSwitchKeepsItsState reads that default), so this
                // set changes nothing and only the move to On is told.
                sw.CurrentState = Switch.OnOffStates.OffState;
                sw.CurrentState = Switch.OnOffStates.OnState;
            });

            Assert.Equal(new[] { Switch.OnOffStates.OnState }, told);
        }

        [Fact]
        public void DisabledSwitchKeepsItsState()
        {
            Switch sw = null;
            WidgetLoop.Run("wait 100", () =>
            {
                sw = new Switch(SwitchImages());
                Window.Instance.Add(sw);
                // Disabled before the set, so the set to On must leave the default OffState.
                sw.IsEnable = false;
                sw.CurrentState = Switch.OnOffStates.OnState;
            });

            Assert.Equal(Switch.OnOffStates.OffState, sw.CurrentState);
        }

        [Fact]
        public void TextItemKeepsItsTextsAndFocusState()
        {
            TextItem item = null;
            WidgetLoop.Run("wait 500", () =>
            {
                // Texts and a fixed 600 by 80 size go in through the initializer; the focus and
                // selection flags are set once the item is in the window.
                item = new TextItem(new TextItem.Attributes()) { Size2D = new Size2D(600, 80), MainText = "Picture", IconText = "Standard" };
                Window.Instance.Add(item);
                item.StateFocused = true;
                item.StateSelected = true;
            });

            Assert.Equal("Picture", item.MainText);
            Assert.Equal("Standard", item.IconText);
            Assert.True(item.StateFocused);
            Assert.True(item.StateSelected);
        }

        [Fact]
        public void ToastPopupShowsForItsTimeThenHides()
        {
            ToastPopup toast = null;
            bool shownAtFirst = false;
            // The two-second wait outlasts the one-second Show, so the final Visibility read comes
            // after the toast's time is up.
            WidgetLoop.Run("wait 2000", () =>
            {
                toast = new ToastPopup() { Text = "Saved" };
                Window.Instance.Add(toast);
                toast.Show(1000);
                // Read right after Show, inside the loop, so it catches the shown state before the
                // timer hides it.
                shownAtFirst = toast.Visibility;
            });

            Assert.True(shownAtFirst);
            Assert.Equal("Saved", toast.Text);
            Assert.False(toast.Visibility);
        }

        [Fact]
        public void ProgressBarFillsInProportionToItsValue()
        {
            var bar = new ProgressBar { Size = new Size(400, 10, 0), MinValue = 0, MaxValue = 200, CurrentValue = 50 };
            // Fill width scales with the value over the range: 50 in 0..200 is a quarter, and a
            // quarter of 400 is 100; the third argument compares to three decimal places.
            Assert.Equal(100, bar.ProgressWidth, 3);
            bar.CurrentValue = 500;
            // 500 is past MaxValue 200, and the fill stops at the full 400 width.
            Assert.Equal(400, bar.ProgressWidth, 3);
        }

        [Fact]
        public void ProgressCircleTakesAValueUpToTheMaxSetThroughItsProperty()
        {
            var circle = new ProgressCircle();
            // The max from Attributes is 100; the property set after it raises the max to 200, so
            // 150 must be kept as is.
            circle.Update(new ProgressCircle.Attributes { MaxValue = 100 });
            circle.MaxValue = 200;
            circle.CurrentValue = 150;
            Assert.Equal(150u, circle.CurrentValue);
        }

        [Fact]
        public void ProgressCircleWithNoMaxOrValueSetReadsTheDefaultZero()
        {
            var circle = new ProgressCircle();
            Assert.Equal(0u, circle.MaxValue);
            Assert.Equal(0u, circle.CurrentValue);
        }

        [Fact]
        public void PopupButtonsTakeTheFocusAndReportTheirClicks()
        {
            var clicked = new List<int>();
            var focusedTo = new List<int>();
            Popup popup = null;
            WidgetLoop.Run("Return\nwait 500", () =>
            {
                // ButtonCount 2 gives buttons 0 and 1; an index outside that and a null text are
                // checked after the loop.
                popup = new Popup("C_PopupBasic_WhiteBottom") { ButtonCount = 2, TitleText = "Delete?" };
                Window.Instance.Add(popup);
                popup.SetButtonText(0, "Yes");
                popup.SetButtonText(1, "No");
                popup.PopupEvent += (s, e) => clicked.Add(e.ButtonIndex);
                popup.FocusChangedEvent += (s, e) => focusedTo.Add(e.ToIndex);
                // Moving the focus to button 1 raises one FocusChangedEvent, and the scripted
                // Return then clicks that button, so both lists expect just index 1.
                popup.FocusedButtonIndex = 1;
            });

            Assert.Equal("No", popup.GetButtonText(1));
            Assert.Equal(new[] { 1 }, focusedTo);
            Assert.Equal(new[] { 1 }, clicked);
            // Index 2 is one past the two buttons.
            Assert.Throws<System.ArgumentException>(() => popup.SetButtonText(2, "Later"));
            Assert.Throws<System.ArgumentNullException>(() => popup.SetButtonText(0, null));
        }

        [Fact]
        public void OptionListMovesUpAndDownItsOptionsAndReportsTheSelectedOne()
        {
            var selected = new List<int>();
            OptionList list = null;
            // Down, Down, Up from the first option lands on index 1 (0 to 1 to 2 to 1), and the
            // Return then selects it.
            WidgetLoop.Run("Down\nDown\nUp\nReturn\nwait 1000", () =>
            {
                list = new OptionList { Size = new Size(400, 300, 0) };
                Window.Instance.Add(list);
                list.AddData("Auto");
                list.AddData("On");
                list.AddData("Off");
                list.OptionListEvent += (s, e) =>
                {
                    if (e.EventType == LinearView.ListEventType.ItemSelected)
                    {
                        selected.Add(e.param[1]);
                        // param[1] carries the item index; writing it back makes the list keep the
                        // chosen option as its selected one.
                        list.SelectItemIndex = e.param[1];
                    }
                };
                // As the dropdown does: Up and Down move in the list, Return goes to the list itself.
                list.KeyEvent += (s, e) =>
                {
                    // Only key-down events move the list, so a press moves once and not again on
                    // its release; returning true marks every key as handled.
                    if (e.Key.State == Key.StateType.Down && e.Key.KeyPressedName != "Return")
                    {
                        list.Move(e.Key.KeyPressedName);
                    }
                    return true;
                };
                FocusManager.Instance.SetCurrentFocusView(list);
            });

            Assert.Equal(3, list.NumOfItem);
            Assert.Equal(new[] { 1 }, selected);
            Assert.Equal("On", list.TextString(list.SelectItemIndex));
            Assert.Equal(1, list.FocusItemIndex);
            // Removes two options from index 0, Auto and On, so Off moves to index 0 and index 1
            // is past the end, where TextString gives null.
            list.RemoveData(0, 2);
            Assert.Equal(new[] { "Off" }, new[] { list.TextString(0) });
            Assert.Null(list.TextString(1));
        }

        [Fact]
        public void DropdownOpensItsListOnReturnAndSelectsTheFocusedOption()
        {
            var selected = new List<int>();
            Dropdown dropdown = null;
            // The first Return opens the list, the waits give it time, and Down, Down from Auto
            // reach index 2, Off, which the second Return selects.
            WidgetLoop.Run("Return\nwait 1000\nDown\nDown\nReturn\nwait 1000", () =>
            {
                dropdown = Focused(new Dropdown("C_Dropdown_WhiteDown"));
                dropdown.ResetListData(new List<string> { "Auto", "On", "Off" });
                dropdown.ItemSelectedEvent += (s, e) => selected.Add(e.SelectedItemIndex);
            });

            Assert.Equal(3, dropdown.ListItemNumbers);
            Assert.Equal(new[] { 2 }, selected);
            Assert.Equal(2, dropdown.SelectedListItemIndex);
            Assert.Equal("Off", dropdown.ButtonText);
        }

        /// <summary>
        /// A fixed bridge for the banner: one group of three items, each a plain View named card0
        /// to card2 at 400 by 200.
        /// </summary>
        class Cards : BannerViewBridge
        {
            public override int GetGroupCount() => 1;

            public override int GetItemCount(int groupIndex) => 3;

            public override View GetItemView(int groupIndex, int itemIndex) => new View { Name = $"card{itemIndex}" };

            public override Size GetNormalSize(int groupIndex, int itemIndex) => new Size(400, 200, 0);
        }

        [Fact]
        public void BannerWithoutSelectMotionStillReportsTheSelectionOnReturn()
        {
            var selected = new List<(int, int)>();
            WidgetLoop.Run("Return\nwait 500", () =>
            {
                var banner = new Banner("C_Banner") { Size = new Size(1920, 300, 0) };
                banner.SetBridge(new Cards());
                // Item 1 of group 0 is focused before the banner takes the focus, so the Return
                // selects that item.
                banner.SetFoucsItemIndex(1);
                Focused(banner);
                banner.EnableSelectMotion = false;
                banner.BannerEvent += (s, e) =>
                {
                    if (e.EventType == Banner.BannerEventType.ItemSelected)
                    {
                        // param[0] is the group and param[1] the item, so the one expected pair is
                        // group 0, item 1.
                        selected.Add((e.param[0], e.param[1]));
                    }
                };
            });

            Assert.Equal(new[] { (0, 1) }, selected);
        }

        [Fact]
        public void PinFieldTakesDigitsIntoItsPinsAndTellsWhenAllAreIn()
        {
            // The TV's number pad app, which the field opens for its input.
            string packages = System.Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
            // Uses TV_PACKAGES_DIR when set and a tv-packages folder under the temp path
            // otherwise; CreateDirectory does nothing if the folder exists and WriteAllText
            // overwrites, so reruns leave one package.ini.
            string pad = System.IO.Path.Combine(string.IsNullOrEmpty(packages) ? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tv-packages") : packages, "org.tizen.function-osd");
            System.IO.Directory.CreateDirectory(pad);
            System.IO.File.WriteAllText(System.IO.Path.Combine(pad, "package.ini"), "type=tpk\nlabel=function-osd\n");
            var inputs = new List<(int, int)>();
            int completed = 0;
            PinField pins = null;
            WidgetLoop.Run("1\n9\n0\n4\nwait 1000", () =>
            {
                // Four pins, so the four digit keys fill indices 0 to 3 and the fourth raises the
                // completed event once.
                pins = Focused(new PinField("C_PINFIELD1Line_White", 4));
                pins.PinInputEvent += (s, e) => inputs.Add((e.PinIndex, e.PinNumber));
                pins.PinInputCompletedEvent += (s, e) => completed++;
            });

            Assert.Equal(new[] { (0, 1), (1, 9), (2, 0), (3, 4) }, inputs);
            Assert.Equal(1, completed);
            Assert.Equal(new[] { 1, 9, 0, 4 }, pins.GetInputtedPins());
        }
    }
}
