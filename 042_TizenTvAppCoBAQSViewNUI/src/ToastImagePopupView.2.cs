/*
 * Shows a full-window image as a toast on its own top layer, reached through a lazily created
 * shared Instance. Show builds the layer, image and timer on demand, adds the layer to the window,
 * focuses the image so its key handler receives keys, and starts the timer. The popup is removed
 * by the Return, Back or Home key through Hide, by the timer tick, or by Dispose; all of these go
 * through DestroyImagePopup.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Rectangle = Tizen.NUI.Rectangle;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    class ToastImagePopupView: IDisposable
    {
        private static ToastImagePopupView instance;
        public static ToastImagePopupView Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ToastImagePopupView();
                }
                return instance;
            }
        }
        /// <summary>
        /// Kept across shows: CreateImagePopup creates it once, and only Dispose tears it down.
        /// </summary>
        private Timer timer = null;
        private Layer layer = null;
        private ImageBox image = null;

        public void Show(ToastPopup toastPopup)
        {
            CreateImagePopup();

            image.ResourceUrl = toastPopup.ImageUrl();
            Window.Instance.AddLayer(layer);
            layer.RaiseToTop();

            // Focus must land on the image, or m_KeyEventHandler never sees the dismiss keys.
            FocusManager.Instance.SetCurrentFocusView(image);

            timer?.Start();

        }

        public void Hide()
        {
            // Assumes Show has already created the timer.
            timer.Stop();
            DestroyImagePopup();
        }

        // 监测返回上键，销毁弹窗
        private bool m_KeyEventHandler(object source, View.KeyEventArgs e)
        {
            // Acts only on key-down and returns true for the three dismiss keys so they are
            // consumed; all other keys pass through.
            if (e == null || e.Key == null)
                return false;

            if (e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "Return":
                    case "XF86Back":
                    case "XF86Home":
                        Hide();

                        return true;
                    default:
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// After Dispose, a later Show rebuilds the layer, the image and the timer, because all
        /// three fields are null.
        /// </summary>
        public void Dispose()
        {
            DestroyImagePopup();
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= OnToastPopupTimerTick;
                timer.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// Unhooks the key handler before disposing the image, then removes the layer from the
        /// window. Repeated calls do nothing once both fields are null.
        /// </summary>
        private void DestroyImagePopup()
        {
            if (image != null)
            {
                layer?.Remove(image);
                image.KeyEvent -= m_KeyEventHandler;
                image.Dispose();
                image = null;
            }
            if (layer != null)
            {
                Window.Instance.RemoveLayer(layer);
                layer.Dispose();
                layer = null;
            }
        }
        private void CreateImagePopup()
        {
            if (layer == null)
            {
                layer = new Layer();
            }

            if (image == null)
            {
                image = new ImageBox
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopLeft,
                    PivotPoint = PivotPoint.TopLeft,
                    UnitSize = new UnitSize(ResourceDef.WINDOW_WIDTH, ResourceDef.WINDOW_HEIGHT),
                };

                image.KeyEvent += m_KeyEventHandler;
                image.Focusable = true;
                layer.Add(image);
                image.UpdateLayout();
            }

            if (timer == null)
            {
                // The interval is in milliseconds, so the toast lasts 15 seconds unless it is
                // dismissed sooner.
                timer = new Timer(15000);
                timer.Tick += OnToastPopupTimerTick;
            }
        }

        /// <summary>
        /// Returning false stops the timer after this tick, so the next Show must start it again.
        /// </summary>
        private bool OnToastPopupTimerTick(object o, Timer.TickEventArgs args)
        {
            DestroyImagePopup();
            return false;
        }
    }
}
