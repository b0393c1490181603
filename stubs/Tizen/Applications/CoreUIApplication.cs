// Stand-in for the OS UI application base (Tizen.Applications.CoreUIApplication): an app with a window on the main loop.
namespace Tizen.Applications
{
    /// <summary>Runs the lifecycle and loop of <see cref="CoreApplication"/>; pause and resume hide and show its window.</summary>
    public class CoreUIApplication : CoreApplication
    {
    }
}
