// Stand-in for the OS service application (Tizen.Applications.ServiceApplication): an app without a window on the main loop.
namespace Tizen.Applications
{
    /// <summary>Runs the same lifecycle and loop as <see cref="CoreApplication"/>, with no window.</summary>
    public class ServiceApplication : CoreApplication
    {
    }
}
