/*
 * A singleton that caches the user's parsed disclaimer agreement, answers agreement queries from
 * that cache, shows the revised-terms popup and launches setup apps. Construction reads the cache
 * and subscribes to the DisclaimerAgree string key and the DISCLAIMER_REVISED_POPUP int key; the
 * finalizer unsubscribes both. Launch routes each LaunchType to a helper. The SmartHub and network
 * paths first call ShowCISBlock, and when it shows its toast they stop there and report success.
 */
using System;
using System.Collections.Generic;
using static Tizen.TV.Service.CoBA.Common.PlatformHelper;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.Bnr;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    public sealed partial class Disclaimer : Singleton<Disclaimer>,
        IConfigIntListener,
        IConfigStrListener
    {
        public enum LaunchType { SmartHubSetup, TvSetup, NetworkSetup, OtherSetup };

        /// <summary>
        /// Filled by JsonMap.Deserialize from the DisclaimerAgree config string. Each value is kept
        /// as a string, and the queries below compare it case-insensitively with "TRUE".
        /// </summary>
        class DisclaimerAgreeData
        {
            public string pp { get; set; } = null;
            public string pp_sub1 { get; set; } = null;
            public string rm { get; set; } = null;
            public string rm_pn { get; set; } = null;
            public string service_request { get; set; } = null;
            public string syncplus { get; set; } = null;
            public string tnc { get; set; } = null;
            public string viewing { get; set; } = null;
            public string voice_new { get; set; } = null;
            public string voice_service { get; set; } = null;

            /// <summary>
            /// Compares all ten properties with ordinal string equality. The argument must not be
            /// null; UpdateDisclaimerDataCache checks for null before calling.
            /// </summary>
            public bool Equals(DisclaimerAgreeData comparedData)
            {
                return
                    (pp == comparedData.pp) &&
                    (pp_sub1 == comparedData.pp_sub1) &&
                    (rm == comparedData.rm) &&
                    (rm_pn == comparedData.rm_pn) &&
                    (service_request == comparedData.service_request) &&
                    (syncplus == comparedData.syncplus) &&
                    (tnc == comparedData.tnc) &&
                    (viewing == comparedData.viewing) &&
                    (voice_new == comparedData.voice_new) &&
                    (voice_service == comparedData.voice_service);
            }
        }
        /// <summary>
        /// Stays null when the config value is missing or fails to parse, and every query then
        /// treats agreement as not given.
        /// </summary>
        private DisclaimerAgreeData DisclaimerDataCache = null;
        /// <summary>
        /// The cache is read before the change subscriptions start, so the first change event is
        /// compared against the stored value.
        /// </summary>
        private Disclaimer()
        {
            // Initialize DisclaimerDataCache with Read Disclaimer Data

            DisclaimerDataCache = GetDisclaimerAgree();

            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(
                FSConfigAdapter.StrKey.DisclaimerAgree, this);

            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(
                FSConfigAdapter.IntKey.DISCLAIMER_REVISED_POPUP, this);
        }

        ~Disclaimer()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(
                FSConfigAdapter.StrKey.DisclaimerAgree, this);

            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(
                FSConfigAdapter.IntKey.DISCLAIMER_REVISED_POPUP, this);
        }
        /// <summary>
        /// Callback for the single OK button of the revised-terms popup. It opens the home setting
        /// app with task "revised".
        /// </summary>
        private void OnRevisedBtnOk()
        {
            FSLogger.InfoC("Launching Home Setting MessageBox.");

            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("task", "revised");

            AppLauncher.LaunchApp("org.tizen.homesetting", payload, false);
        }


        /// <summary>
        /// Any read or parse exception is logged and turned into null, so construction does not
        /// fail on malformed config data.
        /// </summary>
        private DisclaimerAgreeData GetDisclaimerAgree(string data = null)
        {
            try
            {
                if (null == data)
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.DisclaimerAgree, out data);
                return JsonMap.Deserialize<DisclaimerAgreeData>(data);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return null;

        }
        /// <summary>
        /// Does nothing unless DISCLAIMER_REVISED_POPUP is non-zero. The message is the headline,
        /// then either the single-term text when DISCLAIMER_REVISED is 1 or the multi-term text
        /// with "{0}" replaced by the count, then the SMDS title on its own line. For example, a
        /// count of 3 inserts "3". A count of 0 also takes the multi-term branch.
        /// </summary>
        public void
            CheckDisclaimerRevised()
        {

            int status;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DISCLAIMER_REVISED_POPUP, out status);

            if (status != 0)
            {

                int count;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DISCLAIMER_REVISED, out count);
                string smds;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SMDS_CONTENTS_TITLE, out smds);

                string msg = ResourceCommon.Text(ResourceCommon.TextType.COM_SID_TERMS_AND_CONDITIONS_UPDATED_OK_FESURES_SERVICE);

                if (count == 1)
                {
                    msg += "\n\n" + ResourceCommon.Text(ResourceCommon.TextType.TV_SID_EDEN_1_TERM_BEEN_UPDATED);
                }
                else
                {
                    // If the resource text is null, the ?. operator yields null and only the two
                    // newlines are added.
                    msg += "\n\n" + ResourceCommon.Text(ResourceCommon.TextType.TV_SID_EDEN_MIX_TERMS_UPDATED)?.Replace("{0}", count.ToString());
                }
                msg += "\n" + smds;

                FSLogger.DebugC("Show DisclaimerRevised MessageBox.");
                FSLogger.DebugC("[Text] %s1", s1: msg);

                List<MessageBox.Button> buttons = new List<MessageBox.Button>();
                buttons.Add(new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.Ok), OnRevisedBtnOk));

                MessageBox msgbox = new MessageBox("", msg, buttons, 0, DimType.AROUND_SAFETY_AREA);

                msgbox.Show();

                // The flag is reset right after Show, so the popup appears once for each time the
                // flag is set, whether or not the user presses OK.
                FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.DISCLAIMER_REVISED_POPUP, (int)POPUP_MODE.NONE);

            }
        }


        /// <summary>
        /// True only when the viewing value is "true" in any letter case. A null cache or a null
        /// field gives false.
        /// </summary>
        public bool IsDisclaimerAgreeViewing()
        {
            if (DisclaimerDataCache == null || DisclaimerDataCache.viewing == null) return false;
            FSLogger.DebugC("DisclaimerAgree.viewing: %s1", s1: DisclaimerDataCache.viewing);

            return (DisclaimerDataCache.viewing.ToUpperInvariant().Equals("TRUE"));
        }


        /// <summary>
        /// The SDK emulator always reports agreement. Otherwise both tnc and pp must equal "TRUE"
        /// ignoring case; a null cache or field gives false.
        /// </summary>
        public bool IsDisclaimerAgreeDefault()
        {

            if (FSSystemProperty.IsSdkEmulator)
            {
                FSLogger.DebugC("IsSdkEmulator, IsDisclaimerAgreeDefault return true");
                return true;
            }

            if (DisclaimerDataCache == null || DisclaimerDataCache.tnc == null || DisclaimerDataCache.pp == null) return false;
            FSLogger.DebugC("DisclaimerAgree.tnc: %s1, pp: %s2", s1: DisclaimerDataCache.tnc, s2: DisclaimerDataCache.pp);

            return (DisclaimerDataCache.tnc.ToUpperInvariant().Equals("TRUE") && DisclaimerDataCache.pp.ToUpperInvariant().Equals("TRUE"));

        }


        /// <summary>
        /// The return value means something was shown or launched. OtherSetup with a null payload
        /// falls through to false, and actionType and application are only used by OtherSetup.
        /// </summary>
        public bool Launch(LaunchType type, string actionType = null, string application = null, Dictionary<string, string> payload = null)
        {
            FSLogger.DebugC("type: %s1", s1: type.GetEnumName());

            switch (type)
            {
                case LaunchType.SmartHubSetup:
                    return LaunchSmartHubSetup();

                case LaunchType.TvSetup:
                    return LaunchTvSetup();

                case LaunchType.NetworkSetup:
                    return LauncherNetworkSetup();
                case LaunchType.OtherSetup:
                    if (payload != null)
                    {
                        return LaunchOtherSetup(actionType, application, payload);
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// When the CIS block toast is shown, the wizard is not launched but the method still
        /// returns true. The payload opens the SmartHub setup wizard at the network page.
        /// </summary>
        private bool LauncherNetworkSetup()
        {
            if (ShowCISBlock())
            {
                return true;
            }

            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("type", "SMARTHUB_SETUP");
            payload.Add("start_page", "SystemSetupNetworkUG-efl");
            payload.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            AppLauncher.LaunchApp("org.tizen.wizard", payload, false);

            return true;
        }

        private bool LaunchSmartHubSetup()
        {
            if (ShowCISBlock())
            {
                return true;
            }

            // Users who already agreed get false and no wizard.
            if (IsDisclaimerAgreeDefault())
                return false;

            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("type", "SMARTHUB_SETUP");
            payload.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            AppLauncher.LaunchApp("org.tizen.wizard", payload, false);

            return true;
        }


        private bool LaunchTvSetup()
        {
            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("type", "TV_SETUP");
            payload.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            AppLauncher.LaunchApp("org.tizen.wizard", payload, false);

            return true;
        }

        /// <summary>
        /// actionType is only logged; the launch uses application and payload.
        /// </summary>
        private bool LaunchOtherSetup(string actionType = null, string application = null, Dictionary<string, string> payload = null)
        {
            FSLogger.DebugC("actionType:%s1 / application:%s2", s1: actionType, s2: application);

            AppLauncher.LaunchApp(application, payload, false);

            return true;
        }
        /// <summary>
        /// Show informational popup for CIS Block
        /// </summary>
        public bool ShowCISBlock()
        {
            // Only the BROKEN channel category shows the toast and returns true; every other
            // category returns false.
            int channel;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TV_CHANNEL_CATEGORY, out channel);

            FSLogger.DebugC("cisBlock: %d1", channel);

            if (channel != (int)ChannelCategory.BROKEN)
            {
                //CIS fields are correctly updated
                return false;
            }

            // The generic TV text is the fallback. It is replaced only when the product device SID
            // lookup succeeds, and a lookup failure is logged while the fallback is kept.
            string productDeviceType = ResourceHelper.Text("REP.DEVICE.TV");
            try
            {
                string productDeviceTypeSID = Tizen.TV.System.Config.system_info.GetCustomString("com.quavilor/featureconf/product.device_sid");
                productDeviceType = ResourceHelper.Text(productDeviceTypeSID);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            string warningMsg = string.Format(
                ResourceHelper.Text("TV_SID_HOME_MIX_CBAUG_SOME_FEATURES_NOT_SUPPORTED_REGION"),
                    productDeviceType);

            ToastPopup popup = new ToastPopup(warningMsg);

            popup.Show();
            return true;
        }

    }
}
