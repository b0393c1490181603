using Tizen.NUI;

namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// shows and hides the window the transition is drawn on, and keeps its visibility to restore it
    /// </summary>
    internal class WindowController
    {
        private Window window;
        private bool savedVisible;

        public void Prepare(Window window)
        {
            this.window = window;
            savedVisible = window.IsVisible();
        }

        public Window GetWindow()
        {
            return window;
        }

        public void SaveState()
        {
            savedVisible = window.IsVisible();
        }

        public void RecoverState()
        {
            if (savedVisible)
            {
                window.Show();
            }
            else
            {
                window.Hide();
            }
        }

        public void Show()
        {
            window.Show();
        }

        public void Hide()
        {
            window.Hide();
        }
    }
}
