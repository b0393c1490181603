/*
 * Every test passes RunOnLoop a script of key names and waits plus a create action, then checks
 * what the action's closures captured once Run has returned. App.OnCreate keeps a fixed order: the
 * base OnCreate, ComponentEntry.Initialize, removing the views already on the default layer, and
 * only then the test's action. That order means the presets exist and the layer is empty when the
 * action builds its views. Focus is placed through FocusManager before the scripted keys are
 * handled. Some checks reach private members by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;
using Xunit;

namespace FrontEnd.Tests.FluxComponent
{
    /// <summary>
    /// The components as the apps use them: ComponentEntry.Initialize in the app's create on the headless loop, then
    /// components made from presets by key, put on the window and driven by the keys fed through the loop.
    /// </summary>
    [Collection("MainLoop")]
    public class FluxComponentTests
    {
        class App : NUIApplication
        {
            /// <summary>
            /// Set through the initializer in RunOnLoop and called once from OnCreate.
            /// </summary>
            public Action Create;

            protected override void OnCreate()
            {
                base.OnCreate();
                ComponentEntry.Initialize();
                Layer layer = Window.Instance.GetDefaultLayer();
                // Iterates a copy of the children, so removing views does not change the sequence
                // being enumerated.
                foreach (View view in new List<View>(layer.Children))
                {
                    layer.Remove(view);
                }
                // Runs after Initialize, so presets looked up by key are already registered when
                // the action builds its components.
                Create();
            }
        }

        /// <summary>A root layout on the window's default layer holding the view, as the apps put their screens.</summary>
        static void Show(View view)
        {
            new RootLayout(Window.Instance.GetDefaultLayer()).Add(view);
        }

        static void RunOnLoop(string input, Action create)
        {
            // Every script gets a final exit line, so Run returns once the script's keys and waits
            // have been used.
            Console.SetIn(new StringReader(input + "exit\n"));
            new App { Create = create }.Run(new string[0]);
        }

        static ButtonBasicText Button(string text)
        {
            // Every button uses the same preset and a size of 20 x 6 units, so they lay out alike.
            return new ButtonBasicText("C_ButtonBasicText_01") { Text = text, UnitSizeWidth = 20, UnitSizeHeight = 6 };
        }

        [Fact]
        public void PresetByKeyMakesATextBoxThatKeepsItsText()
        {
            TextBox text = null;
            RunOnLoop("wait 10\n", () =>
            {
                text = new TextBox("C_TextBoxSingleLine_01");
                text.Text = "Channel 7";
                Show(text);
            });

            // Checked after the run: the same key yields a PresetBase from the manager.
            Assert.IsAssignableFrom<PresetBase>(PresetManager.GetPreset("C_TextBoxSingleLine_01"));
            Assert.Equal("Channel 7", text.Text);
        }

        [Fact]
        public void ArrowKeysMoveTheFocusAlongALayoutRow()
        {
            var buttons = new List<ButtonBasicText>();
            View focused = null;
            // Two Rights starting from B0 step through B1 to B2 along the FlexH row.
            RunOnLoop("Right\nRight\n", () =>
            {
                var row = new Layout(LayoutTypes.FlexH) { UnitSizeWidth = 80, UnitSizeHeight = 10 };
                row.LayoutParam.ItemGap = 2;
                for (int i = 0; i < 3; i++)
                {
                    buttons.Add(Button("B" + i));
                    row.Add(buttons[i]);
                }
                Show(row);
                FocusManager.Instance.SetCurrentFocusView(buttons[0]);
            });
            focused = FocusManager.Instance.GetCurrentFocusView();

            // Positions are read after Run, once layout has placed the row.
            Assert.True(buttons[1].PositionX > buttons[0].PositionX);
            Assert.Same(buttons[2], focused);
        }

        [Fact]
        public void HiddenItemOfAShownOnlyRowTakesNoPlaceAndIsSkippedByTheFocus()
        {
            var buttons = new List<ButtonBasicText>();
            float second = -1;
            RunOnLoop("Right\n", () =>
            {
                var row = new Layout(LayoutTypes.FlexH) { UnitSizeWidth = 80, UnitSizeHeight = 10 };
                // Trace: B1's x is recorded while it is shown, then B1 is hidden and the row is
                // laid out again. Under ShownOnly, B2 moves into that same x, and the one Right
                // from B0 skips the hidden B1 and lands on B2.
                row.LayoutParam.Rearrange = RearrangeRules.ShownOnly;
                for (int i = 0; i < 3; i++)
                {
                    buttons.Add(Button("B" + i));
                    row.Add(buttons[i]);
                }
                Show(row);
                second = buttons[1].PositionX;
                buttons[1].Hide();
                row.UpdateLayout();
                FocusManager.Instance.SetCurrentFocusView(buttons[0]);
            });

            Assert.Equal(second, buttons[2].PositionX);
            Assert.Same(buttons[2], FocusManager.Instance.GetCurrentFocusView());
        }

        [Fact]
        public void ButtonRaisesItsClickOnOk()
        {
            int clicks = 0;
            RunOnLoop("Return\n", () =>
            {
                ButtonBasicText button = Button("OK");
                // One Return on the focused button must raise Execute exactly once.
                button.Execute += (s, e) => clicks++;
                Show(button);
                FocusManager.Instance.SetCurrentFocusView(button);
            });

            Assert.Equal(1, clicks);
        }

        [Fact]
        public void AppKeyHandlerHearsTheOkReleaseAndAPressItConsumedExecutesNothing()
        {
            var heard = new List<Key.StateType>();
            int executed = 0;
            RunOnLoop("Return\n", () =>
            {
                ButtonBasicText button = Button("OK");
                // Returns true for the Down state only; both states are still heard, but Execute
                // must not fire because the press was used up here.
                button.KeyEvent += (s, e) =>
                {
                    heard.Add(e.Key.State);
                    return e.Key.State == Key.StateType.Down;
                };
                button.Execute += (s, e) => executed++;
                Show(button);
                FocusManager.Instance.SetCurrentFocusView(button);
            });

            Assert.Equal(new[] { Key.StateType.Down, Key.StateType.Up }, heard);
            Assert.Equal(0, executed);
        }

        [Fact]
        public void ListWithoutASizeStillWalksToItemsNotYetPlaced()
        {
            ListV list = null;
            RunOnLoop("Down\nDown\nDown\n", () =>
            {
                list = List(5);
                // Height 0 gives the list no area in which to place items; three Downs from item 0
                // must still reach item 3.
                list.UnitSizeHeight = 0;
                Show(list);
                list.SetFocusTo(0);
            });
            list.GetFocusedItemIndex(out int group, out int item);

            Assert.Equal(3, item);
            // Each item view's BindingContext is its string from ItemsSource, which identifies the
            // focused view.
            Assert.Equal("Item 3", FocusManager.Instance.GetCurrentFocusView().BindingContext);
        }

        [Fact]
        public void OptionListMakesARowOfEachOptionsMainText()
        {
            ListOption options = null;
            RunOnLoop("wait 10\n", () =>
            {
                options = new ListOption("P_ListOption_02") { ItemHeight = 10, UnitSizeWidth = 40, UnitSizeHeight = 50 };
                // Each ItemData's MainText becomes the MainText of its row's TextTileSingleLine;
                // row 1 is "Play All".
                options.AddData(new List<ListOption.ItemData> { new ListOption.ItemData { MainText = "Off" }, new ListOption.ItemData { MainText = "Play All" } });
                Show(options);
            });

            Assert.Equal("Play All", (options.GetLoadedItemView(0, 1) as TextTileSingleLine)?.MainText);
        }

        [Fact]
        public void GridAfterAPageMoveFocusesTheShownItemInTheFocusedLaneUpToTheLastOne()
        {
            RunOnLoop("wait 10\n", () =>
            {
                ListV list = List(2);
                // Reaches the list's inner ScrollableBase through listBasePreset and swaps in a
                // two-lane vertical grid.
                ScrollableBase inner = list.listBasePreset.List;
                var grid = new GridLayoutManager(2, LinearLayoutManager.VERTICAL);
                inner.SetLayoutManager(grid);
                Show(list);
                list.SetFocusTo(1);
                // PageMoving and FocusHintSide are set directly, as a page move would leave them;
                // UpdateFocusHandler then has to keep the focus on item 1, the last item and the
                // one in the focused lane.
                inner.GetScrollableInfo().PageMoving = true;
                inner.GetScrollableInfo().FocusHintSide = ScrollableInfo.SideType.START;
                grid.UpdateFocusHandler();
            });

            Assert.Equal("Item 1", FocusManager.Instance.GetCurrentFocusView().BindingContext);
        }

        static ListV List(int count)
        {
            // Builds "Item 0" to "Item n-1", each shown as a 40 x 6 button, so the 30-unit-high
            // list has room for five of them.
            var list = new ListV("P_ListV_01") { UnitSizeWidth = 40, UnitSizeHeight = 30 };
            list.ItemTemplate = new DataTemplate(() => new ButtonBasicText("C_ButtonBasicText_01") { UnitSizeWidth = 40, UnitSizeHeight = 6 });
            var items = new List<string>();
            for (int i = 0; i < count; i++)
            {
                items.Add("Item " + i);
            }
            list.ItemsSource = items;
            return list;
        }

        [Fact]
        public void ListScrollsToTheFocusedItemAndReportsItOnOk()
        {
            ListV list = null;
            var clicked = new List<int>();
            // Eight Downs from item 0 reach item 8, and the wait lets the scroll settle before
            // Return. Without gaps, item 8 would start 48 units down, below the 30-unit view, so
            // the list has to scroll it into view. The check at the end requires the item's screen
            // y to fall within the list's height.
            RunOnLoop("Down\nDown\nDown\nDown\nDown\nDown\nDown\nDown\nwait 1000\nReturn\n", () =>
            {
                list = List(30);
                list.ItemClickEvent += (s, e) => clicked.Add(e.ItemIndex);
                Show(list);
                list.SetFocusTo(0);
            });
            list.GetFocusedItemIndex(out int group, out int item);
            View focused = FocusManager.Instance.GetCurrentFocusView();

            Assert.Equal(8, item);
            Assert.Equal(new[] { 8 }, clicked);
            Assert.Equal("Item 8", focused.BindingContext);
            Assert.InRange(focused.ScreenPosition.Y, 0, list.SizeHeight - focused.SizeHeight);
        }

        [Fact]
        public void ListKeepsTheFocusOnItsFirstItemWhenUpIsPressed()
        {
            ListV list = null;
            // One Up at item 0 must leave the focus on item 0.
            RunOnLoop("Up\n", () =>
            {
                list = List(3);
                Show(list);
                list.SetFocusTo(0);
            });
            list.GetFocusedItemIndex(out int group, out int item);

            Assert.Equal(0, item);
        }

        [Fact]
        public void ToastShowsTheLastMessageAndFadesOutAfterItsTime()
        {
            PopupToast toast = null;
            PopupToast second = null;
            float opacityWhileShown = -1;
            RunOnLoop("wait 2000\n", () =>
            {
                // Both calls return the same toast, and the second message replaces the first. The
                // probe fires once at 500 ms (its Tick returns false) and reads opacity 1; by the
                // end of the 2000 ms wait, the 1000 ms toast has faded to 0.
                toast = ToastUtil.BakeToast("Saved", 3000);
                second = ToastUtil.BakeToast("Deleted", 1000);
                var probe = new Timer(500);
                probe.Tick += (s, e) =>
                {
                    opacityWhileShown = second.Opacity;
                    return false;
                };
                probe.Start();
            });

            Assert.Same(toast, second);
            Assert.Equal("Deleted", second.MessageText);
            Assert.Equal(1f, opacityWhileShown);
            Assert.Equal(0f, second.Opacity);
        }

        [Fact]
        public void SpinControlAtItsMaximumStepsDownOnTheFirstLeftAfterARight()
        {
            SpinControlH spin = null;
            var changed = new List<int>();
            RunOnLoop("Right\nLeft\n", () =>
            {
                // Starts at the maximum of 5: Right cannot raise the value, then one Left steps to
                // 4, and exactly one change event reports 4.
                spin = new SpinControlH("C_SpinControlH_01") { MinValue = 0, MaxValue = 5, CurrentValue = 5 };
                spin.ValueChangedEvent += (s, e) => changed.Add(e.CurrentValue);
                Show(spin);
                FocusManager.Instance.SetCurrentFocusView(spin);
            });

            Assert.Equal(4, spin.CurrentValue);
            Assert.Equal(new[] { 4 }, changed);
        }

        [Fact]
        public void PinBoxesLosingTheFocusHideTheNumberPadTheyOpened()
        {
            // The TV's number pad app, which the boxes open on their first focus.
            string packages = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
            // Uses the same TV_PACKAGES_DIR folder, or the temp fallback, as
            // ComponentPackages.Root. The pad gets its own package folder and package.ini so that
            // its launches can be counted.
            string pad = Path.Combine(string.IsNullOrEmpty(packages) ? Path.Combine(Path.GetTempPath(), "tv-packages") : packages, "org.tizen.function-osd");
            Directory.CreateDirectory(pad);
            File.WriteAllText(Path.Combine(pad, "package.ini"), "type=tpk\nlabel=function-osd\n");
            int padLaunches = 0;
            EventHandler<Tizen.Applications.ApplicationLaunchedEventArgs> onLaunched = (s, e) =>
            {
                if (e.ApplicationRunningContext.ApplicationId == "org.tizen.function-osd")
                {
                    padLaunches++;
                }
            };
            // Removed in finally, so launches in later tests are not counted even if the run
            // throws.
            Tizen.Applications.ApplicationManager.ApplicationLaunched += onLaunched;
            try
            {
                RunOnLoop("wait 10\n", () =>
                {
                    var row = new Layout(LayoutTypes.FlexH) { UnitSizeWidth = 80, UnitSizeHeight = 10 };
                    var pins = new Pin1Line("C_PIN1Line_01", 4) { UnitSizeWidth = 40, UnitSizeHeight = 10 };
                    ButtonBasicText button = Button("OK");
                    row.Add(pins);
                    row.Add(button);
                    Show(row);
                    FocusManager.Instance.SetCurrentFocusView(pins);
                    // Moving the focus from the boxes to the button is what makes them lose it.
                    FocusManager.Instance.SetCurrentFocusView(button);
                });
            }
            finally
            {
                Tizen.Applications.ApplicationManager.ApplicationLaunched -= onLaunched;
            }

            // One request shows the pad, the other hides it.
            Assert.Equal(2, padLaunches);
        }

        /// <summary>A channel tile that notes the sub text its layout sees.</summary>
        class NotedTile : TextTileSingleLine
        {
            /// <summary>
            /// Overwritten at each layout with the text SubText1 holds at that moment.
            /// </summary>
            public string SubTextLaidOut;

            public NotedTile() : base("C_TextTileSingleLine_02")
            {
            }

            public override void UpdateLayout()
            {
                base.UpdateLayout();
                // Null when the element is missing or is not a TextBox.
                SubTextLaidOut = (GetElement("SubText1") as TextBox)?.Text;
            }
        }

        [Fact]
        public void TextTileLaysOutANewSubTextWithThatText()
        {
            string laidOut = null;
            RunOnLoop("wait 10\n", () =>
            {
                var tile = new NotedTile { UnitSizeWidth = 50, UnitSizeHeight = 8, MainText = "5", SubText1 = "Alpha One" };
                Show(tile);
                // laidOut is read right after the setter in the same action, so the test expects
                // the new text to be laid out before the setter returns.
                tile.SubText1 = "Bravo Seven";
                laidOut = tile.SubTextLaidOut;
            });

            Assert.Equal("Bravo Seven", laidOut);
        }

        [Fact]
        public void FrameImageBoxShowsTheFrameSetBeforeItsFolder()
        {
            // A fresh folder per run, holding empty files whose names give frame numbers 1, 2, 3
            // and 10.
            string folder = Path.Combine(Path.GetTempPath(), "frames_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            foreach (string name in new[] { "frame_1.png", "frame_2.png", "frame_3.png", "frame_10.png" })
            {
                File.WriteAllText(Path.Combine(folder, name), "");
            }
            FrameImageBox box = null;
            RunOnLoop("wait 10\n", () =>
            {
                // CurrentFrameIndex is set before FolderPath. In numeric order (1, 2, 3, 10),
                // index 3 is frame_10.png; a plain text sort would give frame_3.png instead.
                box = new FrameImageBox { UnitSizeWidth = 10, UnitSizeHeight = 10, CurrentFrameIndex = 3, FolderPath = folder };
                Show(box);
            });
            ImageView frames = null;
            // Keeps the last ImageView among the box's children.
            foreach (View child in box.Children)
            {
                frames = child as ImageView ?? frames;
            }

            Assert.Equal(3, box.CurrentFrameIndex);
            Assert.Equal(Path.Combine(folder, "frame_10.png"), frames?.ResourceUrl);
        }

        [Fact]
        public void TooltipBuiltWithoutAnImageShowsTheImageSetLater()
        {
            Tooltip tooltip = null;
            RunOnLoop("wait 10\n", () =>
            {
                tooltip = new Tooltip("C_TooltipSingleLine_01", "Info") { ImageResourceUrl = "icon.png" };
                Show(tooltip);
            });

            // Reads the private tooltipPreset field to check the icon, which the image set after
            // construction must have made visible.
            var preset = (TooltipPreset)typeof(Tooltip).GetField("tooltipPreset", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tooltip);
            Assert.True(preset.Icon.Visibility);
        }

        [Fact]
        public void InitializeWithAnAppScaleScalesTheUI()
        {
            float scale = 0, display = 0;
            RunOnLoop("wait 10\n", () =>
            {
                // CleanUp comes before each Initialize, so the scale is applied again. The run
                // ends initialized with no app scale, and the scaled factor must be 1.5 times that
                // default.
                ComponentEntry.CleanUp();
                ComponentEntry.Initialize(1.5f);
                scale = Tizen.TV.UIFW.UIConfig.UIConfig.ScaleFactor;
                ComponentEntry.CleanUp();
                ComponentEntry.Initialize();
                display = Tizen.TV.UIFW.UIConfig.UIConfig.ScaleFactor;
            });

            Assert.Equal(display * 1.5f, scale);
        }

        [Fact]
        public void UnknownPresetKeysAndNullToastsAreRefused()
        {
            // Runs without the loop: an unknown key gives null, and a null message throws
            // ArgumentNullException.
            Assert.Null(PresetManager.GetPreset("C_NoSuchPreset_01"));
            Assert.Throws<ArgumentNullException>(() => ToastUtil.BakeToast(null));
        }
    }
}
