using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// Provides APIs to control the Haptic and Led features.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public class Feedback
    {
        /// <summary>
        /// Caches a single Cynara session for all Feedback calls, so each privilege check reuses
        /// the SMACK label and uid read once at startup instead of reinitializing Cynara every
        /// time.
        /// </summary>
        internal class PrivilegeUtil
        {
            /// <summary>
            /// Created once when the class is first touched; if Cynara initialization fails here,
            /// the IOException surfaces as a TypeInitializationException and every later Feedback
            /// call fails the same way.
            /// </summary>
            static PrivilegeUtil privUtil = new PrivilegeUtil();
            string smackLabel;
            string uid;
            string clientSession;

            /// <summary>
            /// Throws IOException when Cynara cannot be initialized, so no instance ever exists
            /// with a half-set label or uid.
            /// </summary>
            internal PrivilegeUtil()
            {
                if (Cynara.CynaraInitialize(false) != 0)
                {
                    throw new IOException("Cynara initialization failed");
                }
                // The SMACK label of the calling process is read from procfs; Cynara checks
                // against this label, not against the application id.
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();
                // An empty client session is passed to every check; the label and uid alone
                // identify the caller.
                clientSession = "";
            }

            /// <summary>
            /// Cynara is finished only when the shared instance is finalized, which for the static
            /// instance happens at process shutdown.
            /// </summary>
            ~PrivilegeUtil()
            {
                Cynara.CynaraFinish();
            }

            public bool IsAllowed(string privilegeName)
            {
                // Only a result of exactly 2 counts as allowed; any other value, including error
                // codes, is treated as denied.
                if (Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName) != 2)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Static entry point so the public methods never construct their own instance and
            /// always share the cached session.
            /// </summary>
            public static bool IsAllowedStatic(string privilegeName)
            {
                return privUtil.IsAllowed(privilegeName);
            }
        }

        ///  <summary>
        /// Initialize feedback: usually latency function takes long time operation, such as
        /// loading the feedback file. feedback_initialize() loads the table file (XML), and
        /// decodes operation information.
        /// It takes certain time, if you just use the feedback once, it is recommended to call
        /// feedback_initialize() right before feedback_play() and then call
        /// feedback_deinitalize() after feedback_play() for the device resource.
        /// Note that, however, if you are willing to use feedback several times, it is
        /// recommened to call feedback_initialize() and feedback_deinitialize() respectively
        /// only once to avoid unnecessary latency. That means the sequence of the function
        /// calls is feedback_initializ()->feedback_play()->feedback_stop()...->
        /// feedback_play()->feedback_stop() -> feedback_deinitialize();
        ///  </summary>
        ///  <returns>
        ///  0 on success, otherwise a negative error value.
        ///  </returns>
        ///  <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
        ///  <since_tizen> 6 </since_tizen>
        ///  <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int FeedbackInitialize()
        {
            int ret = 0;

            // The privilege check runs before the native call, so a caller without the privilege
            // never reaches the feedback library.
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }
            ret = Interop.Feedback.feedback_initialize();

            return ret;
        }

        ///  <summary>
        /// Deinitialize feedback : unload the file module and release memory.
        ///  </summary>
        ///  <returns>
        ///  0 on success, otherwise a negative error value.
        ///  </returns>
        ///  <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
        ///  <since_tizen> 6 </since_tizen>
        ///  <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int FeedbackDeinitialize()
        {
            int ret = 0;

            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }
            ret = Interop.Feedback.feedback_deinitialize();

            return ret;
        }

        /// <summary>
        /// Plays the feedback of each pattern.
        /// </summary>
        /// <param name="type">Type of the operation to generate a feedback, such as sound, vibration, or LED.</param>
        /// <param name="pattern">Pattern of the operation, such as tap or hold.</param>
        /// <returns>0 on success, otherwise a negative error value.</returns>
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
        ///  <since_tizen> 6 </since_tizen>
        ///  <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int FeedbackPlayType(FeedbackType type, FeedbackPattern pattern)
        {
            int ret = 0;
            // Arguments are passed to the native call unchanged; nothing validates or
            // converts them.
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }
            ret = Interop.Feedback.feedback_play_type(type, pattern);

            return ret;
        }
        /// <summary>
        /// Plays the feedback of each pattern.
        /// </summary>
        /// <param name="pattern">Pattern of the operation, such as tap or hold.</param>
        /// <returns>0 on success, otherwise a negative error value.</returns>
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
        ///  <since_tizen> 6 </since_tizen>
        ///  <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int FeedbackPlay(FeedbackPattern pattern)
        {
            int ret = 0;

            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }
            ret = Interop.Feedback.feedback_play(pattern);

            return ret;
        }

        /// <summary>
        /// Stops to play the feedback.
        /// </summary>
        /// <returns>0 on success, otherwise a negative error value.</returns>
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
        ///  <since_tizen> 6 </since_tizen>
        ///  <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int FeedbackStop()
        {
            int ret = 0;

            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }
            ret = Interop.Feedback.feedback_stop();

            return ret;
        }

        /// <summary>
        /// Checks whether a "pattern" of a "type is supported.
        /// </summary>
        /// <param name="type">Type of the operation to generate a feedback, such as sound, vibration, or LED.</param>
        /// <param name="pattern">Pattern of the operation, such as tap or hold.</param>
        /// <param name="status">
        ///	true if the pattern of the type is supported, 
        ///	false if it's not supported
        ///	</param>
        /// <returns>
        ///	0 on success, otherwise a negative error value.
        ///	</returns>
        /// <exception cref="MethodAccessException">Thrown when failed to access due to privilege problem.</exception>
        ///  <since_tizen> 6 </since_tizen>
        ///  <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int FeedbackIsSupportedPattern(FeedbackType type, FeedbackPattern pattern, nint status)
        {
            // The status pointer is handed straight to the native call, which writes the result
            // through it; the caller must pass writable memory that stays valid for the call.
            int ret = 0;
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new global::System.MethodAccessException(PlatformPrivilege);
            }
            ret = Interop.Feedback.feedback_is_supported_pattern(type, pattern, status);

            return ret;
        }

        private static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";


    }
}
