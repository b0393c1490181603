using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>A TV UI app: a toolkit app on the TV's window, opened in the window mode asked for.</summary>
    public class TVUIApplication : NUIApplication
    {
        public TVUIApplication() : base()
        {
        }

        public TVUIApplication(WindowMode windowMode) : base(windowMode)
        {
        }
    }
}
