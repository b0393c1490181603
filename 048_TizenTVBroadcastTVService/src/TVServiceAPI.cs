using System.IO;
using System.Diagnostics;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.API.Bridges;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService
{
    /// <summary>
    /// This class provides the APIs to manage interfaces for broadcasting service.
    /// </summary>
    public class TVServiceAPI
    {
        private TVServiceAPIConnection pTVSConnection;
        private bool isDebugImage;
        private SessionControlBridge sessionControl = new SessionControlBridge();
        internal TVServiceAPI()
        {
            // The privilege check runs before any connection is made, so a caller without the
            // needed privileges is stopped before the broadcast service is contacted.
            Privilege privilege = new Privilege();
            privilege.Check();
            // The Cynara client is finished straight after the check; nothing later in this class
            // checks privileges again.
            privilege.CynaraFinish();
            string mInterface = "com.quavilor.TVService.SignalIFace";
            string mObjPath = "/com/quavilor/TVService/SignalObject";

            // This one connection is handed to every object created below, so all of them talk to
            // the service over the same channel and signal interface.
            pTVSConnection = new TVServiceAPIConnection(mInterface, mObjPath, true);
            // Read only once, at construction. Creating or deleting the file later changes nothing
            // for this instance, because the flag decides whether sessions carry debug trace data.
            isDebugImage = File.Exists("/etc/debug");
        }

        ~TVServiceAPI()
        {
            // The callback is cleared before the connection is destroyed, so no signal can reach a
            // callback that is using a connection already torn down.
            SignalSubscriber.UnsetCallback();
            if (pTVSConnection != null)
            {
                Logger.Info("pTVSConnection.Destroy(), release the connection");
                pTVSConnection.Destroy();
                pTVSConnection = null;
            }
            if (sessionControl != null)
            {
                sessionControl = null;
            }
        }

        /// <summary>
        /// Get TVService Instance
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <returns>Returns TVService Instance </returns>
        public static TVServiceAPI Instance()
        {
            // Every caller shares this one object, and so shares one connection and one session
            // bridge. The constructor is internal so no second connection can be opened from
            // outside the assembly.
            return Nested.instance;
        }

        /// <summary>
        /// Create ServiceNavigation
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <param name="profileId"> Profile Identifier </param>
        /// <param name="subId"> SubId </param>
        /// <returns> IServiceNavigation Instance </returns>
        public IServiceNavigation CreateServiceNavigation(Profile profileId, ushort subId = 0)
        {
             Logger.Debug($"Create ServiceNavigation profileId={profileId}, subid={subId}");
             return new ServiceNavigation(pTVSConnection, profileId, subId);
        }
        
        /// <summary>
        /// Create ServiceGuide
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <returns>Returns IServiceGuide Instance </returns>
        public IServiceGuide CreateServiceGuide()
        {
            Logger.Debug("Create ServiceGuide");
            return new ServiceGuide(pTVSConnection);
        }

        /// <summary>
        /// Create SourceControl
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <param name="profileId"> Profile Identifier </param>
        /// <param name="subId"> SubId </param>
        /// <returns>Returns ISourceControl Instance </returns>
        public ISourceControl CreateSourceControl(Profile profileId, ushort subId = 0)
        {
            Logger.Debug($"Create SourceControl profileId={profileId}, subid={subId}");
            return new SourceControl(pTVSConnection, profileId, subId);
        }

        /// <summary>
        /// Create Service
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <returns>Returns IService Instance </returns>
        public IService CreateService()
        {
            Logger.Debug("Create Service");
            return new Service(pTVSConnection);
        }

        /// <summary>
        /// Create Satellite
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <returns>Returns ISatellite Instance </returns>
        public ISatellite CreateSatellite()
        {
            Logger.Debug("Create Satellite");
            return new Satellite(pTVSConnection);
        }

        /// <summary>
        /// Create Util
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <returns>Returns IUtil Instance </returns>
        public IUtil CreateUtil()
        {
            Logger.Debug("Create Util");
            return new Util(pTVSConnection);
        }

        /// <summary>
        /// Create SignalSubscriber
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <param name="callbackobj"> SignalCallbackObject </param>
        /// <returns>Returns ISignalSubscriber Instance </returns>
        public ISignalSubscriber CreateSignalSubscriber(SignalCallbackObject callbackobj)
        {
            Logger.Debug("Create SignalSubscriber");
            // The shared connection has to be set before the callback is registered, because the
            // subscriber is a static singleton and needs the connection to deliver signals.
            // Calling this again replaces the callback for every holder of the returned instance.
            SignalSubscriber.InitTVSConnection(pTVSConnection);
            SignalSubscriber.SetCallback(callbackobj);
            // The same subscriber instance is returned every time, not a new object per call.
            return SignalSubscriber.Instance();
        }

        /// <summary>
        /// Create VideoControl
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <param name="profileId"> Profile Identifier </param>
        /// <param name="screenId"> Screen Identifier </param>
        /// <returns>Returns IVideoControl Instance </returns>
        public IVideoControl CreateVideoControl(Profile profileId, ushort screenId = 0)
        {
            Logger.Debug($"Create VideoControl profileId={profileId}, screenId={screenId}");
            return new VideoControl(pTVSConnection, profileId, screenId);
        }

        /// <summary>
        /// Create ReferenceCount
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <param name="profileId"> Profile Identifier </param>
        /// <param name="screenId"> Screen Identifier </param>
        /// <returns>Returns IReferenceCount Instance </returns>
        public IReferenceCount CreateReferenceCount(Profile profileId, ushort screenId)
        {
            Logger.Debug($"Create ReferenceCount profileId={profileId}, screenId={screenId}");
            return new ReferenceCount(pTVSConnection, profileId, screenId);
        }

        /// <summary>
        /// Create AVControl
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <param name="profileId"> Profile Identifier </param>
        /// <param name="screenId"> Screen Identifier </param>
        /// <returns>Returns IAVControl Instance </returns>
        public IAVControl CreateAVControl(Profile profileId, ushort screenId = 0)
        {
            Logger.Debug($"Create AVControl profileId={profileId}, screenId={screenId}");
            return new AVControl(pTVSConnection, profileId, screenId);
        }

        /// <summary>
        /// Create DataControl
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <param name="profileId"> Profile Identifier </param>
        /// <param name="screenId"> Screen Identifier </param>
        /// <returns>Returns IDataControl Instance </returns>
        public IDataControl CreateDataControl(Profile profileId, ushort screenId)
        {
            Logger.Debug($"Create DataControl profileId={profileId}, screenId={screenId}");
            return new DataControl(pTVSConnection, profileId, screenId);
        }

        /// <summary>
        /// Create ServiceOperatorSpecControl
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <returns>Returns IServiceOperatorSpecControl Instance </returns>
        public IServiceOperatorSpecControl CreateServiceOperatorSpecControl()
        {
            Logger.Debug("Create ServiceOperatorSpecControl");
            return new ServiceOperatorSpecControl(pTVSConnection);
        }

        /// <summary>
        /// Create ServiceOperatorSpecApp
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <param name="profileId"> Profile Identifier </param>
        /// <param name="screenId"> Screen Identifier </param>
        /// <returns>Returns IServiceOperatorSpecApp Instance </returns>
        public IServiceOperatorSpecApp CreateServiceOperatorSpecApp(Profile profileId, ushort screenId)
        {
            Logger.Debug($"Create ServiceOperatorSpecApp profileId={profileId}, screenId={screenId}");
            return new ServiceOperatorSpecApp(pTVSConnection, profileId, screenId);
        }

        /// <summary>
        /// Create ServiceDataAux
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <param name="profileId"> Profile Identifier </param>
        /// <param name="screenId"> Screen Identifier </param>
        /// <returns>Returns IServiceDataAux Instance </returns>
        public IServiceDataAux CreateServiceDataAux(Profile profileId, ushort screenId)
        {
            Logger.Debug($"Create ServiceDataAux profileId={profileId}, screenId={screenId}");
            return new ServiceDataAux(pTVSConnection, profileId, screenId);
        }

        /// <summary>
        /// Create ServiceDataUtility
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <param name="profileId"> Profile Identifier </param>
        /// <param name="screenId"> Screen Identifier </param>
        /// <returns>Returns IServiceDataUtility Instance </returns>
        public IServiceDataUtility CreateServiceDataUtility(Profile profileId, ushort screenId)
        {
            Logger.Debug($"Create ServiceDataUtility profileId={profileId}, screenId={screenId}");

            // Unlike the other factories, this one gets neither the connection nor profileId or
            // screenId; those two are used only in the log line above.
            return new ServiceDataUtility();
        }

        /// <summary>
        /// Create ServiceUtility
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <returns>Returns IServiceUtility Instance </returns>
        public IServiceUtility CreateServiceUtility()
        {
            Logger.Debug("Create ServiceUtility");
            // This returns a shared singleton, so every caller of this method gets the same
            // object.
            return ServiceUtility.Instance();
        }

        /// <summary>
        /// Create RatingUtil
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <param name="profileId"> Profile Identifier </param>
        /// <param name="screenId"> Screen Identifier </param>
        /// <returns>Returns IRatingUtil Instance </returns>
        public IRatingUtil CreateRatingUtil(Profile profileId, ushort screenId = 0)
        {
            Logger.Debug($"Create RatingUtil profileId={profileId}, screenId={screenId}");
            return new RatingUtil(pTVSConnection, profileId, screenId);
        }

        /// <summary>
        /// Create TunerControl
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        /// <param name="profileId"> Profile Identifier </param>
        /// <param name="screenId"> Screen Identifier </param>
        /// <returns>Returns ITunerControl Instance </returns>
        public ITunerControl CreateTunerControl(Profile profileId, ushort screenId)
        {
            Logger.Debug($"Create TunerControl profileId={profileId}, screenId={screenId}");

            return new TunerControl(pTVSConnection, profileId, screenId);
        }

        /// <summary>
        /// This is called when a disposable handle is created. On debug images the process name, id
        /// and stack trace are recorded with the trace id first, then the session is opened; on
        /// other images only the session is opened.
        /// </summary>
        internal void AddTVSDisposable(TVSDisposable tvsDisposable)
        {
            if (isDebugImage)
            {
                Logger.Debug("Getting debug data");

                // False means no file and line information is collected, which keeps capture
                // cheaper; the method names are enough for the trace.
                string stackTrace = new StackTrace(false).ToString();
                // Process holds a native handle, so it is disposed right after the name and id are
                // read.
                using (global::System.Diagnostics.Process proc = global::System.Diagnostics.Process.GetCurrentProcess())
                {
                    string processName = proc.ProcessName;
                    string processId = proc.Id.ToString();
                    // The trace id is logged in hex so it can be matched with the service side's
                    // record of the same session.
                    Logger.Debug($"processName={processName}, processId={processId}, traceId=0x{tvsDisposable.traceId:X}");
                    Logger.Debug($"stacktrace=" + stackTrace);

                    // Debug mode UpdateSession.
                    Logger.Debug("UpdateSession -> OpenDebugTrace");
                    sessionControl.OpenDebugTrace(tvsDisposable.traceId, processName, processId, stackTrace);
                }
            }

            Logger.Debug("Open Session");
            sessionControl.Open();
        }

        /// <summary>
        /// This mirrors AddTVSDisposable in reverse order: the session is closed first, then the
        /// debug trace is closed. The trace id passed here must match the one used when the session
        /// was opened, or the service cannot pair the two records.
        /// </summary>
        internal void RemoveTVSDisposable(TVSDisposable tvsDisposable)
        {
            Logger.Debug("CloseSession");
            sessionControl.Close();

            // This is the same flag that was read at construction, so a trace is closed only when
            // it was opened.
            if (isDebugImage)
            {
                // Debug mode UpdateSession.
                Logger.Debug("UpdateSession -> CloseDebugTrace");
                sessionControl.CloseDebugTrace(tvsDisposable.traceId);
            }
        }

        private class Nested
        {
            /// <summary>
            /// An explicit static constructor keeps the type from being marked beforefieldinit, so
            /// the instance is not built early when the class is merely touched; it waits until the
            /// field is first read.
            /// </summary>
            static Nested()
            {
            }

            /// <summary>
            /// Built by the static initializer of Nested, so the single TVServiceAPI, with its
            /// privilege check and service connection, is created the first time Instance() is
            /// called, and the runtime guarantees it happens once even when several threads ask at
            /// the same time.
            /// </summary>
            internal static readonly TVServiceAPI instance = new TVServiceAPI();
        }
    }
}
