using System.Collections.Generic;
using static Tizen.TV.Service.CoBA.Core.Component;
using static Tizen.TV.Service.CoBA.Core.Vdb;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Static element area configuration elements
    /// </summary>
    public class CompSourceConnectionGuide : CompSourceBase
    {
        /// <summary>
        /// Identifies the connection-guide entry; it is passed to the base constructor without any
        /// SourceInfo.
        /// </summary>
        public static readonly string CLASS_ID = "s/source.layer.connectionguide";
        public static readonly string CONNECTION_GUIDE = "CONNECTION_GUIDE";

        public CompSourceConnectionGuide(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[]{
                new CompSourceConnectionGuideElement(this)
            };
            CurrentElement = Elements[0];
            // This entry launches an app rather than switching input, so source-change-first mode
            // is turned off.
            SourceChangeFirstMode = false;
        }


        public static Tizen.TV.Service.CoBA.Core.Component Alloc(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId)
        {
            // Unlike the input entries, this needs no SourceInfo, so it is constructed directly.
            return new CompSourceConnectionGuide(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            bool visible;
            // Visibility is read from configuration on every Run, before the base Run, so a
            // configuration change shows up on the next run.
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.ENABLE_CONNECTION_GUIDE, out visible);
            FSLogger.Info("ConnectionGuide visible : %s1", visible ? "T" : "F");

            Visible = visible;
            base.Run(syncCount);
        }

        public override bool WantToMaintainLastFocus()
        {
            FSLogger.Info("WantToMaintainLastFocus: %s1", Singleton<Tizen.TV.Service.CoBA.Core.Vdb>.GetInstance().Data(StringKey.HALF_HOME_LAUNCH_APP_ID));
            // Focus is kept only when the connection-guide app was the one launched from half
            // home.
            if (Singleton<Tizen.TV.Service.CoBA.Core.Vdb>.GetInstance().Data(StringKey.HALF_HOME_LAUNCH_APP_ID) != DB.PKG_CONNECTION_GUIDE)
            {
                return false;
            }

            string appControlData = Singleton<Tizen.TV.Service.CoBA.Core.Vdb>.GetInstance().Data(StringKey.APP_CONTROL_DATA);
            FSLogger.Info("AppControlData: %s1", appControlData);
            // Null, empty or "{}" control data all mean a plain launch, which is the only case
            // that keeps focus.
            if (appControlData is null || appControlData == "" || appControlData == "{}")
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
            FSLogger.Info("launch Connection Guide !!!");
            Dictionary<string, string> bundle = new global::System.Collections.Generic.Dictionary<string, string>();
            // Tells the guide app which package launched it, and asks it to place itself below
            // this package and allow a return to home.
            bundle.Add("launchedby", DB.PACKAGE_NAME);
            bundle.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            bundle.Add("__K_EX_ENABLE_HOME_RETURN", "true");
            CompSourceCommon.LaunchApp(DB.PKG_CONNECTION_GUIDE, bundle, false);
        }
    }
}
