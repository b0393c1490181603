/*
 * Shows a debug overlay of toast messages, kept as a rolling list of the last 30 entries with
 * continuous numbering. Show builds the layer and labels on demand, rewrites the message text and
 * picks colours from the DEV_TOAST_COM config. When typeFlag is 0 and the package is not the
 * agreed exception package, the colours come from a hash of the package name and owner email. It
 * then puts the layer on top of the window and starts a 15 second timer. The timer tick tears down
 * the views but keeps the message list; Dispose also releases the timer and clears the singleton.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// ToastDebugPopupView View is recommended to be whole screen to easily check
    /// For developers only to check stateless widgets
    /// Do not support multilanguage which includes multibyte
    /// </summary>
    internal class ToastDebugPopupView : global::System.IDisposable
    {
        private static ToastDebugPopupView instance;
        /// <summary>
        /// Created on first access; Dispose resets it to null.
        /// </summary>
        public static ToastDebugPopupView Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ToastDebugPopupView();
                }
                return instance;
            }
        }

        /// <summary>
        /// Show trims the oldest entry, so at most 30 messages remain after each call.
        /// </summary>
        private List<string> debugMsg = new List<string>();
        /// <summary>
        /// Number of messages dropped from the front, added to each position so labels keep their
        /// original sequence numbers.
        /// </summary>
        private int index = 0;
        private Timer timer = null;
        private Layer layer = null;
        private TextLabel headline = null;
        private TextLabel message = null;

        private ToastDebugPopupView()
        {
            // Timer
            timer = new Timer(15000);
            // The interval is 15000 ms, so the overlay is removed 15 seconds after the timer
            // starts.
            timer.Tick += OnToastPopupTimerTick;
        }

        public void Show(ToastPopup toastPopup)
        {
            // Creates only the views that are missing, so repeated calls reuse them.
            CreatePopup();

            // Message
            debugMsg.Add(toastPopup.Message());
            // Example: the 31st message makes index 1 and drops the first entry, so the list shows
            // [1] to [30].
            if (debugMsg.Count > 30)
            {
                index++;
                debugMsg.RemoveAt(0);
            }
            string temp = "";
            int i = 0;
            foreach (string t in debugMsg)
            {
                temp += "[" + (i + index).ToString() + "] " + t + "\n";
                i++;
            }
            message.Text = temp;

            int typeFlag;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DEV_TOAST_COM, out typeFlag);
            // A typeFlag of 0 gives dark text on translucent red unless the package differs from
            // the agreed exception package; any other value gives white text on near-black.
            if (typeFlag == 0)
            {
                message.TextColor = new Color((17 / (float)255), (17 / (float)255), (17 / (float)255), 1f);
                message.BackgroundColor = new Color(1f, 0f, 0f, 0.75f);
                string agreedPkgName;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.AGREED_EXCEPTION_PKG, out agreedPkgName);
                if (FSLogger.PackageName() != agreedPkgName)
                {
                    string unique = FSLogger.PackageName() + FSLogger.OwnerEmail();
                    long hash = 0;
                    for (int j = 0; j < unique.Length; j++)
                    {
                        // Because * and - bind tighter than ^, each step adds the character times
                        // 31, XOR the number of characters after it.
                        hash += unique[j] * 31 ^ unique.Length - j - 1;
                    }
                    // The low 24 bits become red, green and blue over 256: bits 0x8040C0 give r
                    // 0.5, g 0.25, b 0.75 and text 0.5, 0.75, 0.25, the complement.
                    float r = (float)((hash & 0xFF0000) >> 16) / (float)256;
                    float g = (float)((hash & 0x00FF00) >> 8) / (float)256;
                    float b = (float)((hash & 0x0000FF)) / (float)256;
                    message.TextColor = new Color(1 - r, 1 - g, 1 - b, 1f);
                    message.BackgroundColor = new Color(r, g, b, 0.75f);
                }
            }
            else
            {
                message.TextColor = new Color((255 / (float)255), (255 / (float)255), (255 / (float)255), 1f);
                message.BackgroundColor = new Color((16 / (float)255), (16 / (float)255), (16 / (float)255), 0.9f);
            }

            FSLogger.DebugC("1");
            // The layer is added to the window and raised above other layers on every call,
            // including after a timer tick has removed it.
            Window.Instance.AddLayer(layer);
            FSLogger.DebugC("2");
            layer.RaiseToTop();
            FSLogger.DebugC("3");
            timer.Start();
            FSLogger.DebugC("4");
        }

        public void Dispose()
        {
            FSLogger.DebugC("Dispose");
            // Views are released first; then the timer is stopped and unhooked before disposal so
            // no tick runs against released views.
            DestoryPopup();

            // Timer
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= OnToastPopupTimerTick;
                timer.Dispose();
                timer = null;
            }

            // A later Instance call creates a fresh instance with its own timer.
            if (instance == this)
            {
                instance = null;
            }
        }

        private void CreatePopup()
        {
            if (layer == null)
            {
                layer = new Layer();
            }

            if (headline == null)
            {
                headline = new TextLabel();
                headline.PositionUsesPivotPoint = true;
                headline.ParentOrigin = ParentOrigin.TopLeft;
                headline.PivotPoint = PivotPoint.TopLeft;
                // The headline sits at y 150 and is 60 high, so the message label, at 210, starts
                // directly under it; both labels are 1820 wide.
                headline.Position = new Position(160f, 150f, 0.0f);
                headline.Size2D = new Size2D(1920 - 100/* parent margin 50 + 50 */, 60);
                headline.FontFamily = "QuavilorOneUI_400";
                headline.MultiLine = true;
                headline.PointSize = 16f;
                headline.VerticalAlignment = VerticalAlignment.Top;
                headline.HorizontalAlignment = HorizontalAlignment.Begin;
                layer.Add(headline);
                headline.TextColor = new Color((17 / (float)255), (17 / (float)255), (17 / (float)255), 1f);
                headline.BackgroundColor = new Color(1f, 0.75f, 0f, 0.75f);
                // The headline text is set once, when the label is created, and is not refreshed
                // on later Shows.
                headline.Text = "DOTNET_EXCEPTION (PackageName:" + FSLogger.PackageName() + ")\n";
                headline.Text += "Please share '/opt/media/USBDriveA1/Exception*' or '/home/share/owner/def/Exception*' files with " + FSLogger.OwnerEmail();
            }

            if (message == null)
            {
                message = new TextLabel();
                message.PositionUsesPivotPoint = true;
                message.ParentOrigin = ParentOrigin.TopLeft;
                message.PivotPoint = PivotPoint.TopLeft;
                message.Position = new Position(160f, 210f, 0.0f);
                message.Size2D = new Size2D(1920 - 100/* parent margin 50 + 50 */, 660);
                message.FontFamily = "QuavilorOneUI_400";
                message.MultiLine = true;
                message.PointSize = 16f;
                message.VerticalAlignment = VerticalAlignment.Top;
                message.HorizontalAlignment = HorizontalAlignment.Begin;
                layer.Add(message);
            }
        }

        private void DestoryPopup()
        {
            // Each child is removed from the layer before disposal, then the layer leaves the
            // window; nulling every field lets CreatePopup rebuild them on the next Show.
            if (headline != null)
            {
                layer?.Remove(headline);
                headline.Dispose();
                headline = null;
            }
            if (message != null)
            {
                layer?.Remove(message);
                message.Dispose();
                message = null;
            }
            if (layer != null)
            {
                Window.Instance.RemoveLayer(layer);
                layer.Dispose();
                layer = null;
            }
        }

        private bool OnToastPopupTimerTick(object o, Timer.TickEventArgs args)
        {
            FSLogger.DebugC("OnToastPopupTimerTick");
            DestoryPopup();
            // Returning false stops the timer from repeating; the message list is kept, so the
            // next Show continues the numbering.
            return false;
        }
    }
}
