/*
 * Home component for the apps entry that opens the app store. The constructor creates its single
 * launcher element and a ComponentControl. It then hands RegisterUpdateHandler to FSEventManager
 * at mid priority; that handler sets the CheckAppsInstalled flag, and OnExit clears the flag
 * again. WantToFocus raises focus priority when the store is in the foreground or the HMT source
 * is active. OnSelected launches the store with a fixed bundle, or shows a retry message when the
 * store is not installed.
 */
using System.Collections.Generic;
using Tizen.TV.Application;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompApps : Component
    {
        public static readonly string CLASS_ID = "s/apps";
        public static readonly string APP_STORE = "com.quavilor.tv.store";

        public CompApps(Component parent, string instanceId = null)
            : base(parent, CLASS_ID, instanceId)
        {
            using (new CheckTime(nameof(CompApps)))
            {
                Elements = new[] { new AppsLauncherElement(this) };
                CurrentElement = Elements[0];

                m_control = new ComponentControl(this);

                FSEventManager.Send(_ => { RegisterUpdateHandler(); },
                    priority: FSEventManager.Priority.Mid);
            }
        }

        ~CompApps()
        { }

        public override void OnExit()
        {
            base.OnExit();

            // Clears the flag set by RegisterUpdateHandler, after the base exit work has run.
            FSConfigAdapter.GetInstance().SetConfigBool(FSConfigAdapter.BoolKey.CheckAppsInstalled, false);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompApps(parent, instanceId);
        }

        /// <summary>
        /// Priority is 100 when the store app is in the foreground, otherwise 4 when the current
        /// source service type is HMT, otherwise whatever the base class decides. The store check
        /// wins when both hold, and the LastServiceAppBooting value is only logged.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            SourceServiceType srcType        = SourceManager.GetInstance().CurrentSourceServiceType();
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.LastServiceAppBooting, out string lastServiceAppBooting);
            FSLogger.DebugC("CompWebApp LastServiceAppBooting: %s1, serviceType:%s2", s1: lastServiceAppBooting,
                    s2: FSLogger.GetEnumName(srcType));
            if (CommonApp.IsForeground(APP_STORE))
            {
                priority = 100;
                FSLogger.DebugC("CompApps :%s1 priority:%d1", d1: priority, s1: lastServiceAppBooting);
                return true;
            }
            else if (srcType == SourceServiceType.HMT)
            {
                priority = 4;
                FSLogger.DebugC("CompApps :%s1 priority:%d1", d1: priority, s1: lastServiceAppBooting);
                return true;
            }
            return base.WantToFocus(ref priority);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // The installed check uses the same store app ID that ContentInfo reports through
            // APP_STORE.
            if (AppManagerExtension.IsApplicationInstalled("com.quavilor.tv.store"))
            {
                var bundle = new Dictionary<string, string> {
                    { "Title", ResourceApps.GetAppsTitle() },
                    { "BookmarkLaunch", "true" },
                    { "SignalUseType", "No" },
                    { "__K_EX_FORCE_BOOST", "enable" },
                    { "__K_RELOCATE_BELOW", DB.PACKAGE_NAME },
                    { "__K_SPLASH_SCREEN", "LA_UI_DEFAULT" }
                };
                AppLauncher.LaunchApp("com.quavilor.tv.store", bundle);
            }
            else
            {
                ShowMsgSourceServiceNotReady();
            }
        }

        /// <summary>
        /// Shows a message box with an empty title, the "updating, try again" resource text and a
        /// single OK button.
        /// </summary>
        private static void ShowMsgSourceServiceNotReady()
        {
            var buttons = new List<Button>() { new(ResourceApps.Text(ResourceApps.TextType.OK)) };
            var msg     = ResourceApps.Text(ResourceApps.TextType.UpdateingTryAgain);
            var mBox    = new MessageBox("", msg, buttons);
            mBox.Show();
        }

        ///<inheritdoc/>
        public override string ContentType()
        {
            return "apps";
        }

        ///<inheritdoc/>
        public override string ContentInfo()
        {
            return APP_STORE;
        }

        private void RegisterUpdateHandler()
        {
            FSLogger.DebugC("RegisterUpdateHandler");

            FSConfigAdapter.GetInstance().SetConfigBool(FSConfigAdapter.BoolKey.CheckAppsInstalled, true);
            
            var commonApps = AppsCommon.GetInstance();
        }

        /// <summary>
        /// Reloads the children before UpdateAll so that the update covers the rebuilt child set.
        /// </summary>
        private void OnDataChanged()
        {
            FSLogger.DebugC("OnDataChanged");
            ReloadChild();
            UpdateAll();
        }

        public override string VoiceName()
        {
            return "TV_SID_NON_APPS_PANEL";
        }
    }
}
