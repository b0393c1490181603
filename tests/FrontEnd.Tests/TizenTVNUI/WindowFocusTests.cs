/*
 * Lays out focusable boxes inside a focusable full-screen panel and checks that Down picks the box
 * straight below rather than a nearer one beside it. Also checks that a frame callback fires once
 * with its id.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Xunit;

namespace FrontEnd.Tests.TizenTVNUI
{
    /// <summary>The UI toolkit stand-in's arrow focus and frame callbacks, on the headless loop.</summary>
    [Collection("MainLoop")]
    public class WindowFocusTests
    {
        static View Box(string name, int x, int y, int width, int height)
        {
            return new View { Name = name, Focusable = true, Position2D = new Position2D(x, y), Size2D = new Size2D(width, height) };
        }

        [Fact]
        public void DownGoesToTheNextInItsColumnAndNeverToThePanelHoldingIt()
        {
            var visited = new List<string>();
            // NextView can be null, so its name is read with ?. and may be logged as null.
            EventHandler<FocusManager.FocusChangedEventArgs> changed = (s, e) => visited.Add(e.NextView?.Name);
            WidgetLoop.Run("Down\nDown", () =>
            {
                Layer layer = Window.Instance.GetDefaultLayer();
                // Loops over a copy so that removing the views does not change the list being
                // looped over; this clears views that earlier tests left in the shared window.
                foreach (View view in new List<View>(layer.Children))
                {
                    layer.Remove(view);
                }
                View panel = Box("panel", 0, 0, 1920, 1080);
                Window.Instance.Add(panel);
                View top = Box("top", 100, 0, 300, 100);
                panel.Add(top);
                // Nearer by their centres than "bottom", but beside the column.
                panel.Add(Box("aside", 405, 105, 10, 10));
                panel.Add(Box("bottom", 100, 300, 300, 100));
                FocusManager.Instance.FocusChanged += changed;
                FocusManager.Instance.SetCurrentFocusView(top);
            });
            // Unhooked after the run so that later tests on the loop do not add to this list.
            FocusManager.Instance.FocusChanged -= changed;

            // "top" comes from setting the focus and "bottom" from the first Down; the second Down
            // adds no entry.
            Assert.Equal(new[] { "top", "bottom" }, visited);
        }

        [Fact]
        public void FramePresentedCallbackIsCalledOnceWithItsIdAfterAFrame()
        {
            var presented = new List<int>();
            WidgetLoop.Run("wait 100", () => Window.Instance.AddFramePresentedCallback(id => presented.Add(id), 7));

            Assert.Equal(new[] { 7 }, presented);
        }
    }
}
