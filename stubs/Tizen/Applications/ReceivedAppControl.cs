// Stand-in for the OS received app control (Tizen.Applications.ReceivedAppControl): a request this app received.
namespace Tizen.Applications
{
    public class ReceivedAppControl : AppControl
    {
        /// <summary>The app that sent the request.</summary>
        public string CallerApplicationId { get; internal set; }
    }
}
