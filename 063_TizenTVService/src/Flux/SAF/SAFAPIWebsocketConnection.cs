/*
 * Stores an app name and hands scheduler and callback registrations straight to PISAClient, then
 * starts the connection in the background. LoadWebsocketSO must run before init, because the
 * background task reads the stored name when it connects.
 */
using LitJson;
using System.Threading;
using System.Threading.Tasks;


namespace Tizen.TV.Service.Flux.SAF
{
    public class SAFAPIWebsocketConnection
    {
        private static string strAppName= "";

        public static void LoadWebsocketSO(string AppName)
        {
            strAppName = AppName;
            SAFLogger.D("Appname : "+strAppName);
        }

        public static void SetScheduler(TaskScheduler Scheduler, Thread UIThread)
        {
            SAFLogger.D("SetScheduler IN ");
            PISAClient.SetScheduler(Scheduler, UIThread);
            SAFLogger.D("SetScheduler OUT");
        }

        public delegate string ReceiveDelegate(JsonData InValue);

        public static void SetCallback(string CallbackName, ReceiveDelegate CbFunc)
        {
            SAFLogger.D("SetCallback IN");
            PISAClient.SetCallback(CallbackName, CbFunc);
            SAFLogger.D("SetCallback OUT");
        }

  
        public static void init(int retryPeriod = 500)
        {
            SAFLogger.D("init IN");
            
            // Runs on a thread-pool task, so init returns before the connection attempt finishes.
            // The stored name and 3000 are passed to PISAClient.init.
            Task.Run(() =>
            {
                SAFLogger.D("Connect to Dseal by pisa start");   
               
                PISAClient.init(strAppName, 3000);
               
            });

            SAFLogger.D("init OUT");
        }

    }
}
