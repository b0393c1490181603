/*
 * Works out why the network is unavailable, shows a matching message box and, when Wi-Fi is off,
 * turns Wi-Fi on and watches whether the connection succeeds. GetConnectionErrorType picks one of
 * three error kinds, and ShowPopup turns that kind into a dialog whose button opens the network
 * settings app, enables Wi-Fi, or opens the connection test app. Enabling Wi-Fi goes through
 * StartProcess, which sets isConnecting, subscribes to connection-type changes and three config
 * keys, and starts a timer. FinishProcess undoes all of this and must follow every StartProcess.
 * An attempt ends on a connection event, on the timer, or through Cancel, which also switches
 * Wi-Fi back off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Network.Connection;
using Tizen.Network.WiFi;
using Tizen.TV.Network.TVConnection;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    internal sealed class NetworkErrorPopup : Singleton<NetworkErrorPopup>, ITimer, IConfigStrListener, IConfigIntListener
    {
        /// <summary>
        /// Result of GetConnectionErrorType; each value selects one of the three dialogs in
        /// ShowPopup.
        /// </summary>
        public enum ErrorType
        {
            NoSettingInfo,
            WifiOff,
            ErrorCommon,
        }
        /// <summary>
        /// Non-null only between StartProcess and FinishProcess; each StartProcess replaces it.
        /// </summary>
        CSTimer timer = null;
        /// <summary>
        /// True while a Wi-Fi enable attempt started from the WifiOff dialog is pending; Cancel and
        /// OnTimer do nothing while it is false.
        /// </summary>
        bool isConnecting = false;

        /// <summary>
        /// Checks run in a fixed order and the first decisive one wins: a default gateway, a
        /// network type other than "Wireless", any exception, or a nonzero Wi-Fi state gives
        /// ErrorCommon; zero saved Wi-Fi configurations gives NoSettingInfo; Wi-Fi state 0 gives
        /// WifiOff. For example, type "Wireless", two saved configurations and state 0 yields
        /// WifiOff.
        /// </summary>
        ErrorType GetConnectionErrorType()
        {
            try
            {
                bool gateway = false;
                NetworkProfileAPIs.ConnProfileCheckDefaultGateway(ref gateway);
                FSLogger.DebugC("Gateway : %s1", gateway ? "T" : "F");

                if (gateway == true)
                {
                    return ErrorType.ErrorCommon;
                }
            }
            catch
            {
                FSLogger.DebugC("Gateway Exception");
                return ErrorType.ErrorCommon;
            }

            string networkType;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.NETWORK_TYPE, out networkType);
            FSLogger.DebugC("Network type : %s1", networkType);

            // The static String.Equals compares ordinally and case-sensitively, so "wireless" or a
            // null value counts as not wireless.
            if (false == String.Equals(networkType, "Wireless"))
            {
                FSLogger.DebugC("Not wireless");
                return ErrorType.ErrorCommon;
            }

            int cnt = 0;

            try
            {
                // Saved configurations are counted before the Wi-Fi state is read, so Wi-Fi off
                // with no saved networks reports NoSettingInfo rather than WifiOff.
                cnt = WiFiManager.GetWiFiConfigurations().ToList<WiFiConfiguration>().Count;
                FSLogger.DebugC("Setup Info Count : %d1", cnt);
            }
            catch
            {
                FSLogger.DebugC("Get Setup info Exception");
                return ErrorType.ErrorCommon;
            }

            if (cnt == 0)
            {
                return ErrorType.NoSettingInfo;
            }

            int wifiState = 0;

            try
            {
                WifiAPIs.GetWifiState(ref wifiState);
                FSLogger.DebugC("WIFI State : %d1", wifiState);

                if (wifiState == 0)
                {
                    return ErrorType.WifiOff;
                }
            }
            catch
            {
                FSLogger.DebugC("Get WIFI State Exception");
                return ErrorType.ErrorCommon;
            }
            // Any nonzero Wi-Fi state falls through to the common error.
            return ErrorType.ErrorCommon;
        }


        internal void ShowPopup()
        {
            // A pending attempt is cancelled first, which switches Wi-Fi off and drops its timer
            // and subscriptions before the state is classified again.
            if (isConnecting == true)
            {
                Cancel();
            }

            ErrorType errorType = GetConnectionErrorType();
            FSLogger.ErrorC("type : %s1", FSLogger.GetEnumName(errorType));

            switch (errorType)
            {
                case ErrorType.NoSettingInfo:
                    ShowNoSettingInfo();
                    break;
                case ErrorType.WifiOff:
                    ShowWifiOff();
                    break;

                case ErrorType.ErrorCommon:
                    ShowNetworkErrorCommon();
                    break;

            }
        }

        private void ShowNoSettingInfo()
        {
            string connect = ResourceCommon.Text(ResourceCommon.TextType.Connect);
            string cancel = ResourceCommon.Text(ResourceCommon.TextType.Cancel);

            // Cancel gets a null handler, so choosing it runs no code in this class.
            List<Button> buttons = new List<Button>()
            {
                new Button(connect, OnSettingsConnectSelected),
                new Button(cancel, null)
            };

            string title = ResourceCommon.Text(ResourceCommon.TextType.NoNetworkConnection);
            string content = ResourceCommon.Text(ResourceCommon.TextType.NoNetworkSettings);

            MessageBox messageBox = new MessageBox(title, content, buttons);
            messageBox.Show();
        }

        private void ShowWifiOff()
        {
            string connect = ResourceCommon.Text(ResourceCommon.TextType.Connect);
            string cancel = ResourceCommon.Text(ResourceCommon.TextType.Cancel);

            List<Button> buttons = new List<Button>()
            {
                new Button(connect, OnWifiConnectSelected),
                new Button(cancel, null)
            };

            string title = ResourceCommon.Text(ResourceCommon.TextType.NoWifiConnection);
            string content = ResourceCommon.Text(ResourceCommon.TextType.ConectWifi);

            MessageBox messageBox = new MessageBox(title, content, buttons);
            messageBox.Show();
        }

        private void ShowNetworkErrorCommon()
        {
            string troubleshoot = ResourceCommon.Text(ResourceCommon.TextType.TroubleShoot);
            string cancel = ResourceCommon.Text(ResourceCommon.TextType.Cancel);

            List<Button> buttons = new List<Button>()
            {
                new Button(troubleshoot, OnTroubleShootSelected),
                new Button(cancel, null)
            };

            string title = ResourceCommon.Text(ResourceCommon.TextType.NetworkError);
            string content = ResourceCommon.Text(ResourceCommon.TextType.UnableConnectNW);

            MessageBox messageBox = new MessageBox(title, content, buttons);
            messageBox.Show();
        }

        private void OnSettingsConnectSelected()
        {
            Dictionary<string, string> launchParams = new Dictionary<string, string>();
            launchParams.Add("caller_id", DB.PACKAGE_NAME);
            launchParams.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            // Uses the same caller parameters as OnTroubleShootSelected, plus start_page, which
            // selects the page the settings app opens on.
            launchParams.Add("start_page", "NetworkWireless");

            AppLauncher.LaunchApp("org.tizen.NetworkSetting-Tizen", launchParams);
        }

        private void OnWifiConnectSelected()
        {
            try
            {
                // StartProcess runs before SetWifiState so the connection-type subscription and
                // timer exist before the state change can raise an event. If SetWifiState throws,
                // the attempt stays active and the timer ends it with the common error dialog.
                StartProcess();
                WifiAPIs.SetWifiState(true);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            // The "connecting" toast is shown whether or not the enable call threw.
            ShowConnectPopup(false);
        }

        private void OnTroubleShootSelected()
        {
            Dictionary<string, string> launchParams = new Dictionary<string, string>();
            launchParams.Add("caller_id", DB.PACKAGE_NAME);
            launchParams.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            AppLauncher.LaunchApp("org.tizen.smarthub-connection-test", launchParams);
        }


        /// <summary>
        /// Timeout passed to GetTimer for one connection attempt; if OnTimer fires while
        /// isConnecting is still true, the attempt is treated as failed.
        /// </summary>
        static readonly uint TIMER_CONNECTING = 10000U;

        private void ShowConnectPopup(bool connected)
        {
            if (connected == true)
            {
                BPIFactory.GetInstance().ShowToastPopup(new ToastPopup(ResourceCommon.Text(ResourceCommon.TextType.Connected)));
            }
            else
            {
                BPIFactory.GetInstance().ShowToastPopup(new ToastPopup(ResourceCommon.Text(ResourceCommon.TextType.WIFIConnecting)));
            }
        }

        private void Cancel()
        {
            // Acts only during an attempt: it reverts the Wi-Fi enable and then releases the timer
            // and subscriptions.
            if (isConnecting == true)
            {
                WifiAPIs.SetWifiState(false);
                FinishProcess();
            }
        }

        /// <summary>
        /// Any connection type other than Disconnected counts as success and shows the Connected
        /// toast. A Disconnected event still ends the attempt, but without any popup.
        /// </summary>
        public void OnConnectionTypeChanged(object sender, ConnectionTypeEventArgs e)
        {
            FSLogger.DebugC("%s1", FSLogger.GetEnumName(e.ConnectionType));

            if (e.ConnectionType != ConnectionType.Disconnected)
            {
                ShowConnectPopup(true);
            }
            FinishProcess();
        }

        private void StartProcess()
        {
            isConnecting = true;
            ConnectionManager.ConnectionTypeChanged += OnConnectionTypeChanged;

            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.VCONFKEY_SETAPPL_NAVIGATION_BAR_TYPE_STR, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.UIFW_TOP_UI_CATEGORY, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.UIFW_INPUTMANAGER_STATE, this);

            // The previous timer is stopped before it is replaced, so it cannot fire during the
            // new attempt.
            if (timer != null)
            {
                timer.Stop();
            }

            timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_CONNECTING);
            timer.SetHandler(this);
            timer.Start();
        }

        private void FinishProcess()
        {
            // Leaves Wi-Fi in whatever state it is in; only Cancel turns it off.
            isConnecting = false;

            if (timer != null)
            {
                timer.Stop();
            }
            timer = null;

            ConnectionManager.ConnectionTypeChanged -= OnConnectionTypeChanged;

            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.VCONFKEY_SETAPPL_NAVIGATION_BAR_TYPE_STR, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.UIFW_TOP_UI_CATEGORY, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.UIFW_INPUTMANAGER_STATE, this);
        }

        /// <summary>
        /// On timeout during an attempt, shows the common error dialog and ends the attempt without
        /// switching Wi-Fi off. It returns false in every case.
        /// </summary>
        public bool OnTimer()
        {
            if (isConnecting == true)
            {
                ShowNetworkErrorCommon();
                FinishProcess();
            }

            return false;
        }

        void IConfigStrListener.OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.DebugC("VConf Changed: [%s1] => [%s2]", FSLogger.GetEnumName(key), changedValue);

            // A navigation bar type other than "full", or a top UI category other than
            // "d/media.category", cancels the attempt; other keys are ignored. Cancel does nothing
            // when no attempt is pending.
            switch (key)
            {
                case FSConfigAdapter.StrKey.VCONFKEY_SETAPPL_NAVIGATION_BAR_TYPE_STR:
                    if (string.Equals(changedValue, "full") == false)
                    {
                        Cancel();
                    }
                    break;

                case FSConfigAdapter.StrKey.UIFW_TOP_UI_CATEGORY:
                    if (string.Equals(changedValue, "d/media.category") == false)
                    {
                        Cancel();
                    }
                    break;
            }
        }

        void IConfigIntListener.OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.DebugC("VConf Changed: [%s1] => [%d1]", FSLogger.GetEnumName(key), changedValue);

            // Only an input manager state of 0 cancels; other values and other keys are ignored.
            if (key == FSConfigAdapter.IntKey.UIFW_INPUTMANAGER_STATE && changedValue == 0)
            {
                Cancel();
            }
        }
    }

}
