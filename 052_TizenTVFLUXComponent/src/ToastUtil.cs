using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The toast is a popup components for showing the feedback messages to users.<br />
    /// The toast will not get focus and it will automatically hide after a few seconds.<br />
    /// Only one toast can be shown at a same time, therefore if developer calls the BakeToast() function to show a second toast,<br />
    /// the first toast will be hidden immediately and the second toast will be shown.
    /// </summary>
    public class ToastUtil
    {
        /// <summary>
        /// One popup, one layout and one timer are shared by every call, so a second toast reuses
        /// the existing popup and only replaces its text.
        /// </summary>
        private static PopupToast popupToast;
        private static RootLayout rootLayout;
        private static Tizen.NUI.Timer timer;

        /// <summary>
        /// Bake a customization toast style.
        /// </summary>
        /// <param name="message">The text message to be shown.</param>
        /// <param name="duration">The toast display time, default displays 3 seconds.</param>
        public static PopupToast BakeToast(string message, int duration = 3000)
        {
            if (message == null)
                throw new System.ArgumentNullException("message", "message cannot be null");

            if (popupToast == null)
                CreateToast();

            popupToast.MessageText = message;

            rootLayout?.UpdateLayout();

            // A negative duration wraps to a very large uint when cast.
            CreateTimer((uint)duration);

            return popupToast;
        }

        private static void CreateToast()
        {
            if (rootLayout == null)
            {
                rootLayout = new RootLayout(Tizen.NUI.Window.Instance.GetDefaultLayer());
                rootLayout.LayoutParam.Align = Aligns.Center;
            }

            popupToast = new PopupToast("P_PopupToast_03") { UnitSizeWidth = 10, UnitSizeHeight = 10 };

            rootLayout.Add(popupToast);
        }

        private static void CreateTimer(uint millisecond)
        {
            // Dropping the previous timer first restarts the countdown, so an earlier toast's
            // timer cannot hide the new message early.
            DisposeTimer();

            timer = new Tizen.NUI.Timer(millisecond);
            timer.Tick += TimerTick;

            if (popupToast != null)
            {
                // Raising the layout keeps the toast above views added to the layer after it was
                // created.
                rootLayout?.RaiseToTop();
                popupToast?.ShowWithAppearAnimation();
            }

            timer.Start();
        }

        private static void DisposeTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= TimerTick;
                timer.Dispose();
                timer = null;
            }
        }

        private static bool TimerTick(object source, global::System.EventArgs e)
        {
            DisposeTimer();

            if (popupToast != null)
                popupToast.HideWithDisappearAnimation();
            // Returning false stops the timer from firing again.
            return false;
        }
    }
}
