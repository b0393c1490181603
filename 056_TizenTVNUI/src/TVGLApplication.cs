using Tizen.Applications;

namespace Tizen.TV.NUI
{
    /// <summary>A TV GL app: an app on the main loop that draws into one GL window of the size asked for.</summary>
    public class TVGLApplication : CoreApplication
    {
        private readonly TVGLWindow window;

        public TVGLApplication(int width, int height, bool isTransparent, string windowTitle, string windowClassName, int nSample)
        {
            window = new TVGLWindow(width, height, isTransparent, windowTitle, windowClassName, nSample);
        }

        public TVGLWindow GetTVGLWindow()
        {
            return window;
        }

        protected override void OnResume()
        {
            base.OnResume();
            window.Show();
        }

        protected override void OnPause()
        {
            base.OnPause();
            window.Hide();
        }
    }
}
