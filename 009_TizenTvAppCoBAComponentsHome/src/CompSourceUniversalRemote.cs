/*
 * Provides the home tile that launches the universal remote application. Its class ID is a fixed
 * string rather than one derived from the type, and it reports the "function" accelerator type.
 * WantToMaintainLastFocus keeps the last focus only when the remote app returned to home with a
 * manual return point.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourceUniversalRemote : CompSourceBase
    {
        public static readonly string CLASS_ID = "s/source.layer.universalremote";

        public static readonly string UNIVERSAL_REMOTE = "UNIVERSAL_REMOTE";

        public CompSourceUniversalRemote(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[] { new CompSourceUniversalRemoteElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceUniversalRemote(parent, instanceId);
        }

        /// <summary>
        /// Check last focus if CallerAppId is "org.tizen.mbr-app"
        /// </summary>
        /// <returns></returns>
        public override bool WantToMaintainLastFocus()
        {
            // All four checks must pass for true. The caller must be the remote app, reply data
            // must be present, it must parse into a map with a return_point key, and that key must
            // equal manual_return_firstscreen; any failure returns false.
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.DebugC("CallerAppId: " + callerAppId);
            if (callerAppId != "org.tizen.mbr-app")
            {
                // Not MBR app call
                return false;
            }

            string appControlReplyData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlReplyData);
            FSLogger.DebugC("AppControlReplyData: " + appControlReplyData);
            if (appControlReplyData == "" || appControlReplyData == null)
            {
                return false;
            }
            // Example: reply data {"return_point":"manual_return_firstscreen"} yields true, while
            // {"return_point":"other"} or a map without the key yields false.
            Dictionary<string, string> replyDataMap = JsonMap.Deserialize<Dictionary<string, string>>(appControlReplyData);
            if (replyDataMap == null || replyDataMap.ContainsKey("return_point") == false)
            {
                return false;
            }
            if (replyDataMap["return_point"] == "manual_return_firstscreen")
            {
                return true;
            }
            return false;
        }

        public override string AcceleratorType()
        {
            return "function";
        }

        public override void DoSourceChange()
        {
            FSLogger.InfoC("launch Universal Remote !!!");

            // Both the caller key and the relocate-below key carry this package name; the
            // home-return flag is passed as the string "true".
            var payload = new Dictionary<string, string>();
            payload.Add("called_app", Tizen.TV.Service.CoBA.Common.DB.PACKAGE_NAME);
            payload.Add("__K_RELOCATE_BELOW", Tizen.TV.Service.CoBA.Common.DB.PACKAGE_NAME);
            payload.Add("__K_EX_ENABLE_HOME_RETURN", "true");
            CompSourceCommon.LaunchApp("org.tizen.mbr-app", payload);
        }
    }
}
