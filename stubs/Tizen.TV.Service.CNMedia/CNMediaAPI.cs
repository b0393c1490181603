// Stand-in for the TV platform's media service client (Tizen.TV.Service.CNMedia.CNMediaAPI): no Android container runs here; calls are logged.
namespace Tizen.TV.Service.CNMedia
{
    public class CNMediaAPI
    {
        private static readonly CNMediaAPI instance = new CNMediaAPI();

        public static CNMediaAPI Instance()
        {
            return instance;
        }

        /// <summary>Waits for the Android container; none runs here, so it returns at once.</summary>
        public void WaitingWaydroidReady(int count)
        {
            Tizen.Log.Info("CNMedia", $"WaitingWaydroidReady({count})");
        }

        public void InvokeTVAuthWidget()
        {
            Tizen.Log.Info("CNMedia", "InvokeTVAuthWidget");
        }
    }
}
