/*
 * Shows one full-window image as a popup on its own layer and closes it after 15 seconds or on a
 * key press. Show builds the layer and image when they are missing, loads the URL, and raises
 * VisibleChangeHandler with a medium dim. It then adds the layer on top of the window and focuses
 * the image so that it receives keys. Return, Back or Home, or the timer tick, removes the image
 * and layer and reports the popup as hidden. Dispose also releases the timer, which Show builds
 * again if it is needed.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ToastImagePopupView : IDisposable
    {
        /// <summary>
        /// Fires its Tick 15000 ms (15 s) after Start; it is null after Dispose until the next
        /// Show.
        /// </summary>
        private Timer timer = null;
        private Layer layer = null;
        private ImageBox image = null;
        private static ToastImagePopupView instance = null;

        /// <summary>
        /// Listeners get (true, Medium) on Show and (false, None) when a key or the timeout closes
        /// the popup.
        /// </summary>
        public event WidgetManager.WidgetVisibleChangeHandler VisibleChangeHandler = null;

        public static ToastImagePopupView Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new ToastImagePopupView();
                }
                return instance;
            }
        }

        private ToastImagePopupView()
        {
            timer = new Timer(15000);
            timer.Tick += OnToastPopupTimerTick;
        }

        public void Show(ToastPopup toastPopup)
        {
            FSLogger.DebugC($"url: {toastPopup.ImageUrl()}");
            CreateImagePopup();
            image.ResourceUrl = toastPopup.ImageUrl();
            VisibleChangeHandler?.Invoke(true, DimType.Medium);
            Tizen.NUI.Window.Instance.AddLayer(layer);
            layer.RaiseToTop();
            FocusManager.Instance.SetCurrentFocusView(image);
            // Dispose sets timer to null, so rebuilding it here keeps the singleton usable after
            // Dispose.
            if (null == timer)
            {
                timer = new Timer(15000);
                timer.Tick += OnToastPopupTimerTick;
            }
            timer.Start();
        }

        public void Hide()
        {
            // Hide itself does not raise VisibleChangeHandler; the key handler raises it after
            // calling Hide.
            timer?.Stop();
            DestroyImagePopup();
        }

        private bool m_KeyEventHandler(object source, View.KeyEventArgs e)
        {
            if (e == null || e.Key == null)
            {
                FSLogger.DebugC("Received null key event");
                return false;
            }

            FSLogger.DebugC($"e.Key.KeyPressedName: {e.Key.KeyPressedName}");
            // Only key-down is handled, so the matching key-up of the same press is ignored.
            if (e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "Return":
                    case "XF86Back":
                    case "XF86Home":
                        // Hide stops the timer first, so a later tick cannot report the popup
                        // hidden a second time.
                        Hide();
                        VisibleChangeHandler?.Invoke(false, DimType.None);
                        return true;
                    default:
                        break;
                }
            }
            // Returning false lets every other key pass on to other handlers.
            return false;
        }

        public void Dispose()
        {
            FSLogger.DebugC("Dispose");
            DestroyImagePopup();
            if (null != timer)
            {
                timer.Stop();
                timer.Tick -= OnToastPopupTimerTick;
                timer.Dispose();
                timer = null;
            }
        }

        private void DestroyImagePopup()
        {
            // Each field is set to null after disposal, so a second call finds nothing to release
            // and does nothing.
            if (null != image)
            {
                layer?.Remove(image);
                image.KeyEvent -= m_KeyEventHandler;
                image.Dispose();
                image = null;
            }
            if (null != layer)
            {
                Tizen.NUI.Window.Instance.RemoveLayer(layer);
                layer.Dispose();
                layer = null;
            }
        }

        /// <summary>
        /// Only builds what is missing; the layer is added to the window by Show, not here.
        /// </summary>
        private void CreateImagePopup()
        {
            if (null == layer)
            {
                layer = new Layer();
            }
            if (null == image)
            {
                image = new ImageBox();
                image.PositionUsesPivotPoint = true;
                image.ParentOrigin = ParentOrigin.TopLeft;
                image.PivotPoint = PivotPoint.TopLeft;
                // Sizes the image to the full window, anchored at the top-left corner.
                image.UnitSize = new UnitSize(GUIDef.WINDOW_WIDTH, GUIDef.WINDOW_HEIGHT);
                image.KeyEvent += m_KeyEventHandler;
                image.Focusable = true;

                layer.Add(image);
                image.UpdateLayout();
            }
        }

        private bool OnToastPopupTimerTick(object o, Timer.TickEventArgs args)
        {
            FSLogger.DebugC("OnToastPopupTimerTick");
            DestroyImagePopup();
            VisibleChangeHandler?.Invoke(false, DimType.None);
            // Returning false stops the NUI timer, so the tick fires once per Start.
            return false;
        }
    }
}
