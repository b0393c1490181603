/*
 * Links the TV setup wizard with a companion mobile app over the OCF channel "oobe". It tracks the
 * link state in Status (Unconnected, EasySetup, IoTCloud, Delaying) and mirrors most transitions
 * into a vconf key. It watches vconf keys for easy-setup and IoT readiness, and routes incoming
 * JSON step messages to registered pages or answers them itself. OnMobileConnectionEvent either
 * updates the cloud connection state or dispatches on "step" to a Process method, which echoes the
 * request's version, featureVersion, seqNum and step in a reply sent through
 * MobileConnectionManager. A 120-second timer marks an idle connection as Delaying, and a 500 ms
 * timer defers some messages right after a reconnect. Initialize sets up the watches and Destroy
 * removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Tizen.NUI;
using Tizen.System;
using Tizen.TV.Application.Window;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.Wizard.Core.Utils;
using Tizen.TV.System;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// Singleton registered with MobileConnectionManager as the OCF listener for CHANNEL, so it
    /// receives every mobile message through OnMobileConnectionEvent.
    /// </summary>
    class WizardMobileConnectManager : Singleton<WizardMobileConnectManager>, IMobileConnectionListner
    {
        /// <summary>
        /// Two-minute idle timer. ResetDelayingTimer creates it. OnDelayingTimer or Destroy
        /// disposes it and sets it to null, and null means no timer exists yet.
        /// </summary>
        private Timer TimeoutDelaying = null;

        /// <summary>
        /// One-shot timer that replays the message held in Step and ReceivedData. OnMessageTimer
        /// disposes it after each run, so the next deferral builds a new one.
        /// </summary>
        private Timer MessageDelaying = null;

        /// <summary>
        /// Current link mode. Every value other than Unconnected counts as connected for
        /// IsMobileConnected. Delaying is never written to the vconf key; the other transitions
        /// are.
        /// </summary>
        private MobileConnectionStatuses Status = MobileConnectionStatuses.Unconnected;

        /// <summary>
        /// True once a mobile session has really started (MobileInitial start or easy-setup
        /// "setting"). Cleared on exit and disconnect. While false, step messages arriving in
        /// Unconnected are dropped and a cloud "TRUE" event does not move the state to IoTCloud.
        /// </summary>
        private bool RealConnected = false;

        private const string NETWORK_STATUS_VCONF = "db/wizard/network_setting_status";
        private const string WIZARD_SETTING_BY_MOBILE = "db/wizard/setting_by_mobile";
        private const string EASY_SETUP_STATUS_VCONF = "db/easysetup/mobile_oobe";
        /// <summary>
        /// IoT readiness key. Only when it reads IOT_THING_STATUS_READY is the OCF handler
        /// registered; otherwise the key is watched until it does.
        /// </summary>
        private const string IOT_THING_STATUS = "memory/iot/thing/thing_status";
        private const int IOT_THING_STATUS_READY = 1;

        /// <summary>
        /// Channel name passed to every register, unregister and send call in this class, so both
        /// ends must use the same value.
        /// </summary>
        private const string CHANNEL = "oobe";

        private const string TV_NAME_VCONF = "db/menu/network/devicename/tv_name";

        /// <summary>
        /// Timer intervals are in milliseconds: 120 * 1000 = 120000 ms, two minutes without mobile
        /// traffic before Delaying.
        /// </summary>
        private const int WIZARD_DELAYING_TIME = 120 * 1000;
        /// <summary>
        /// Delay before a deferred notifyPageChanged or exit message is processed.
        /// </summary>
        private const int WIZARD_MESSAGE_TIME = 500;

        /// <summary>
        /// featureVersion string from the last initialize request. OriVersion holds its numeric
        /// version. Both are echoed in the exit message that SetUnConnectedByTV sends, and stay ""
        /// and 0 if no initialize has arrived.
        /// </summary>
        private string Version = "";
        private double OriVersion = 0;

        /// <summary>
        /// InitializeStep, InitializeSeqNum and InitializeVersion are kept because SendGetPageList
        /// may run after ProcessInitializeRequest returns and must still echo that request's
        /// header.
        /// </summary>
        private string InitializeStep;
        private string CurrentPageName = "";

        /// <summary>
        /// Set when a step message reconnects the session (from Unconnected or Delaying). While
        /// set, notifyPageChanged and exit are deferred through MessageDelaying instead of being
        /// handled at once.
        /// </summary>
        private bool IsExceptionCase = false;
        /// <summary>
        /// Step name and raw JSON of the deferred message. A second deferral before the timer fires
        /// overwrites them, so only the latest one is processed.
        /// </summary>
        private string Step = "";
        private string ReceivedData = "";

        /// <summary>
        /// VisiblePageList holds pages from the mobile's list that the TV can show. MobilePageList
        /// holds the mobile's whole list in its order. Both stay null until the first getPageList
        /// initialize.
        /// </summary>
        private List<string> VisiblePageList = null;
        private List<string> MobilePageList = null;

        /// <summary>
        /// Registered page handlers, keyed by name. Keys are compared with step names, page names
        /// and condition targets sent by the mobile.
        /// </summary>
        private Dictionary<string, IWizardMobilePage> pagelist = new Dictionary<string, IWizardMobilePage>();
        /// <summary>
        /// Page names handled by the native side. When a message targets one of these and no
        /// registered page takes it, no reply is sent from here.
        /// </summary>
        private List<string> NativePageList = null;

        private int InitializeSeqNum = 0;
        private double InitializeVersion = 0;

        public WizardMobileConnectManager()
        {
        }

        /// <summary>
        /// Adds or replaces handlers by key. A duplicate key is only logged, and the later handler
        /// replaces the earlier one.
        /// </summary>
        public void RegisterPageForMobile(Dictionary<string, IWizardMobilePage> pages)
        {
            FSLogger.Info("RegisterPageForMobile");
            foreach (var item in pages)
            {
                if (pagelist.ContainsKey(item.Key))
                {
                    FSLogger.Info("already contained :" + item.Key);
                }
                FSLogger.Info("key:"+item.Key + ", PageName:" + item.Value.PageName);
                // The indexer set, not Add, is used, so a duplicate key does not throw.
                pagelist[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// Removes the given keys from pagelist. Keys that are not registered are ignored, and the
        /// handler values are not compared.
        /// </summary>
        public void UnRegisterPageForMobile(Dictionary<string, IWizardMobilePage> pages)
        {
            FSLogger.Info("RegisterPageForMobile");
            foreach (var item in pages)
            {
                FSLogger.Info("item.Key :" + item.Key);
                if (pagelist.ContainsKey(item.Key))
                {
                    FSLogger.Info("contained :" + item.Key);
                    pagelist.Remove(item.Key);
                }
            }
        }

        /// <summary>
        /// Replaces the native page list's contents with a copy of the given names. Later changes
        /// to the caller's list do not affect it.
        /// </summary>
        public void RegisterNativePageList(List<string> pages)
        {
            if (NativePageList == null)
            {
                NativePageList = new List<string>();
                NativePageList.AddRange(pages);
            } else
            {
                NativePageList.Clear();
                NativePageList.AddRange(pages);
            }
        }

        /// <summary>
        /// If IoT is already ready, registers the OCF handler now. Otherwise it waits on the
        /// readiness key, and IOTStatusChangedHandler registers later. Any exception is logged and
        /// swallowed.
        /// </summary>
        private void InitializeIOTThing()
        {
            try
            {
                Vconf.GetInt(IOT_THING_STATUS, out var iotStatus);
                FSLogger.Info($"iotStatus:{iotStatus}");
                if (iotStatus == IOT_THING_STATUS_READY)
                {
                    Singleton<MobileConnectionManager>.GetInstance().RegisterMobileConnectionHandler(this,
                        MobileConnectionType.OCF, CHANNEL);
                }
                else
                {
                    Vconf.NotifyKeyChanged(IOT_THING_STATUS, IOTStatusChangedHandler);
                }
            }
            catch (Exception e)
            {
                FSLogger.Info($"Exception is occurred:{e}");
            }
        }

        /// <summary>
        /// Call before mobile traffic is expected. Every wizard type gets the vconf watches; only
        /// MobileInitial also starts the IoT registration here. For OOBE that happens later, from
        /// ChangeHandler on an easy-setup "setting".
        /// </summary>
        public void Initialize()
        {
            FSLogger.Info("Initialize");
            Status = MobileConnectionStatuses.Unconnected;
            if (Singleton<WizardContext>.GetInstance().WizardType == SetupTypes.MobileInitial)
            {
                InitializeIOTThing();
            }
            // Both keys share ChangeHandler, which tells them apart by the key name in the
            // callback node.
            Vconf.NotifyKeyChanged(EASY_SETUP_STATUS_VCONF, ChangeHandler);
            Vconf.NotifyKeyChanged(NETWORK_STATUS_VCONF, ChangeHandler);

            // In MobileInitial the mobile has already started the session. RealConnected becomes
            // true and the vconf key says IoTCloud while Status stays Unconnected. The first step
            // message then takes the Unconnected-with-RealConnected path in
            // OnMobileConnectionEvent and sets Status to IoTCloud.
            if (Singleton<WizardContext>.GetInstance().WizardType == SetupTypes.MobileInitial)
            {
                Status = MobileConnectionStatuses.Unconnected;
                RealConnected = true;
                Vconf.SetInt(WIZARD_SETTING_BY_MOBILE, (int)MobileConnectionStatuses.IoTCloud);

                // Starts the two-minute idle timer already, so OnDelayingTimer can fire even if no
                // message arrives.
                ResetDelayingTimer();
                foreach (var item in pagelist)
                {
                    item.Value.OnMobileConnected(MobileConnectionStatuses.Unconnected);
                }
            }
        }

        /// <summary>
        /// Undoes Initialize and the OCF registration, and clears all registered pages. Every step
        /// is in one try block, so an exception at any step skips the remaining ones and is only
        /// logged.
        /// </summary>
        public void Destroy()
        {
            try
            {
                Singleton<MobileConnectionManager>.GetInstance().UnregisterMobileConnectionHandler(this,
                    MobileConnectionType.OCF, CHANNEL);
                if (pagelist != null)
                {
                    pagelist.Clear();
                }

                Status = MobileConnectionStatuses.Unconnected;
                Vconf.SetInt(WIZARD_SETTING_BY_MOBILE, (int)MobileConnectionStatuses.Unconnected);
                Vconf.IgnoreKeyChanged(EASY_SETUP_STATUS_VCONF, ChangeHandler);
                Vconf.IgnoreKeyChanged(NETWORK_STATUS_VCONF, ChangeHandler);
                Vconf.IgnoreKeyChanged(IOT_THING_STATUS, IOTStatusChangedHandler);

                TimeoutDelaying.Stop();
                TimeoutDelaying.Dispose();
                TimeoutDelaying = null;
                MessageDelaying.Stop();
                MessageDelaying.Dispose();
                MessageDelaying = null;
            } catch (Exception e)
            {
                FSLogger.Error("Exception:" + e.Message);
            }
        }

        /// <summary>
        /// Delaying and EasySetup both count as connected. Only Unconnected returns false.
        /// </summary>
        public bool IsMobileConnected()
        {
            FSLogger.Info($"IsMobileConnected:{Status}");
            return Status == MobileConnectionStatuses.Unconnected ? false : true;
        }

        public string GetMobileVersion()
        {
            FSLogger.Info("GetMobileVersion:[" + Version + "]");
            return Version;
        }

        /// <summary>
        /// Ends the session from the TV side. RealConnected is cleared even when already
        /// Unconnected, so later step messages are dropped as "already mobile oobe exit".
        /// </summary>
        public void SetUnConnectedByTV()
        {
            RealConnected = false;
            if (Status == MobileConnectionStatuses.Unconnected)
            {
                return;
            }
            else
            {
                // The mobile is only told to exit over the cloud link (IoTCloud or Delaying). An
                // EasySetup session just changes state locally.
                if (Status == MobileConnectionStatuses.IoTCloud || Status == MobileConnectionStatuses.Delaying)
                {
                    ExitRequestData exitRequestData = new ExitRequestData();
                    exitRequestData.version = OriVersion;
                    exitRequestData.featureVersion = this.Version;
                    exitRequestData.step = "exit";
                    // Fixed sequence number, with the version fields taken from the last
                    // initialize request.
                    exitRequestData.seqNum = 3;
                    exitRequestData.submit = new ExitRequestData.Submit();
                    exitRequestData.submit.action = "exit";

                    var value = JsonConvert.SerializeObject(exitRequestData);
                    FSLogger.Info("exitRequestData:" + value);
                    Singleton<MobileConnectionManager>.GetInstance().Send(MobileConnectionType.OCF, value, CHANNEL);
                }
                Status = MobileConnectionStatuses.Unconnected;
                Vconf.SetInt(WIZARD_SETTING_BY_MOBILE, (int)MobileConnectionStatuses.Unconnected);
                Screensaver.ResetTimeout();
                foreach (var item in pagelist)
                {
                    // The mobile name is empty here because it is not read from the easy-setup
                    // key.
                    item.Value.OnMobileUnConnected("", MobileUnConntionReasons.TVBackKey);
                }
            }
        }

        public void SetTVCurrentPage(string name)
        {
            CurrentPageName = name;
        }

        public string GetTVCurrentPageName()
        {
            return CurrentPageName;
        }

        /// <summary>
        /// One-shot readiness watch. Once the IoT status reaches ready it registers the OCF handler
        /// and stops watching, so later changes to the key are ignored.
        /// </summary>
        private void IOTStatusChangedHandler(IntPtr node, IntPtr userData)
        {
            try
            {
                Vconf.GetInt(IOT_THING_STATUS, out var iotStatus);
                FSLogger.Info($"iotStatus:{iotStatus}");
                if (iotStatus == IOT_THING_STATUS_READY)
                {
                    Singleton<MobileConnectionManager>.GetInstance().RegisterMobileConnectionHandler(this,
                        MobileConnectionType.OCF, CHANNEL);
                    Vconf.IgnoreKeyChanged(IOT_THING_STATUS, IOTStatusChangedHandler);
                }
            }
            catch (Exception e)
            {
                FSLogger.Info($"Exception is occurred:{e}");
            }
        }

        /// <summary>
        /// Reacts to easy-setup changes. The key name is read from the native node the callback
        /// passes. While Status is IoTCloud every change is ignored, and a network-status change
        /// only reaches the logs.
        /// </summary>
        private void ChangeHandler(IntPtr key, IntPtr data)
        {
            try
            {
                FSLogger.Info("ChangeHandler");
                VconfKeyNode node = (VconfKeyNode)global::System.Runtime.InteropServices.Marshal.PtrToStructure(key, typeof(VconfKeyNode));
                var keyname = global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(node.keyname);
                FSLogger.Info("keyname: " + keyname);
                if(Status == MobileConnectionStatuses.IoTCloud)
                {
                    FSLogger.Info("CONNECTED_IOT_CLOUD");
                    return;
                }
                if (keyname == EASY_SETUP_STATUS_VCONF)
                {
                    var str = Vconf.GetString(EASY_SETUP_STATUS_VCONF);
                    FSLogger.Info("string = " + str);
                    // The value must be JSON with "page" and "mobilename". If either is missing,
                    // ToString on null throws and the catch below only logs it.
                    var jObject = Newtonsoft.Json.Linq.JObject.Parse(str);
                    var page = jObject["page"].ToString();
                    var mobileName = jObject["mobilename"].ToString();
                    FSLogger.Info("page:" + page);
                    // For "setting" and "disconnect", the raw JSON goes only to the "wizard-error"
                    // page first. The state change follows below. For "complete" and "exit" it
                    // goes only to "wizard-progress", and the state does not change.
                    if (page == "setting" || page == "disconnect")
                    {
                        Screensaver.ResetTimeout();
                        foreach (var item in pagelist)
                        {
                            if (item.Key == "wizard-error")
                            {
                                item.Value.OnMessageFromMobile(str);
                                break;
                            }
                        }
                    }
                    else if (page == "complete" || page == "exit")
                    {
                        foreach (var item in pagelist)
                        {
                            if (item.Key == "wizard-progress")
                            {
                                item.Value.OnMessageFromMobile(str);
                                break;
                            }
                        }
                    } else if(page == "connecting")
                    {
                        FSLogger.Info("db/easysetup/mobile_oobe is connecting.");
                        if(Singleton<WizardContext>.GetInstance().WizardType == SetupTypes.OOBE
                            && Singleton<WizardContext>.GetInstance().CurrentPageName == "mobile-promotion")
                        {
                            Screensaver.ResetTimeout();
                            WizardPageControl.GotoSpecificPage("mobile-promotion");
                        }
                        return;
                    }
                    // Example: {"page":"setting","mobilename":"M"} sets Status to EasySetup, tells
                    // every page OnMobileConnected(EasySetup), and in OOBE starts the IoT
                    // registration. This branch does not write the vconf key.
                    if (page == "setting")
                    {
                        Status = MobileConnectionStatuses.EasySetup;
                        RealConnected = true;

                        foreach (var item in pagelist)
                        {
                            item.Value.OnMobileConnected(MobileConnectionStatuses.EasySetup);
                        }
                        if (Singleton<WizardContext>.GetInstance().WizardType == SetupTypes.OOBE)
                        {
                            InitializeIOTThing();
                        }
                    }
                    else if (page == "disconnect")
                    {
                        Status = MobileConnectionStatuses.Unconnected;
                        RealConnected = false;
                        Vconf.SetInt(WIZARD_SETTING_BY_MOBILE, (int)MobileConnectionStatuses.Unconnected);
                        foreach (var item in pagelist)
                        {
                            item.Value.OnMobileUnConnected(mobileName, MobileUnConntionReasons.EasySetupPINFailed);
                        }
                    }
                }
            } catch(Exception e)
            {
                FSLogger.Error("Exception:" + e.Message);
            }
        }

        /// <summary>
        /// Runs once, two minutes after the last ResetDelayingTimer. A connected session becomes
        /// Delaying, and pages get the mobile name read from the easy-setup key. The timer is
        /// disposed and set to null, so the next message builds a fresh one.
        /// </summary>
        private void OnDelayingTimer()
        {
            FSLogger.Info("OnDelayingTimer");
            try
            {
                if (Status != MobileConnectionStatuses.Unconnected)
                {
                    Status = MobileConnectionStatuses.Delaying;

                    TimeoutDelaying.Stop();
                    TimeoutDelaying.Dispose();
                    TimeoutDelaying = null;
                    var easySetupStr = Vconf.GetString(EASY_SETUP_STATUS_VCONF);
                    FSLogger.Info("easySetupStr:" + easySetupStr);
                    var jObject = Newtonsoft.Json.Linq.JObject.Parse(easySetupStr);
                    var mobileName = jObject["mobilename"].ToString();
                    FSLogger.Info("mobileName:" + mobileName);
                    foreach (var item in pagelist)
                    {
                        item.Value.OnMobileDelaying(mobileName);
                    }
                }
            } catch (Exception e)
            {
                FSLogger.Error("Exception:" + e.Message);
            }
        }

        /// <summary>
        /// Replays the deferred message saved in OnMobileConnectionEvent, parsing ReceivedData
        /// again. Only notifyPageChanged and exit are ever deferred; any other Step only logs.
        /// </summary>
        private void OnMessageTimer()
        {
            FSLogger.Info($"Step = {Step}, ReceivedData = {ReceivedData}");
            if(Step == "notifyPageChanged")
            {
                var notifyPageChangedRequestData = JsonConvert.DeserializeObject<NotifyPageChangedRequestData>(ReceivedData);
                if(notifyPageChangedRequestData != null)
                {
                    ProcessNotifyPageChangedRequest(notifyPageChangedRequestData);
                }
            } else if(Step == "exit")
            {
                var exitRequestData = JsonConvert.DeserializeObject<ExitRequestData>(ReceivedData);
                if(exitRequestData != null)
                {
                    ProcessExitRequest(exitRequestData);
                }
            } else
            {
                FSLogger.Error("Error state!");
            }
            // Disposing and clearing the timer here lets ResetMessageTimer create a new one-shot
            // timer for the next deferral.
            if(MessageDelaying != null)
            {
                MessageDelaying.Stop();
                MessageDelaying.Dispose();
                MessageDelaying = null;
            }
        }

        /// <summary>
        /// Handles the "Connection" flag from the OCF link, only for OOBE and MobileInitial
        /// wizards. Other wizard types only log.
        /// </summary>
        private void CloudConnectionChanged(bool connected)
        {
            FSLogger.Info($"connected:{connected}");

            var wizardType = Singleton<WizardContext>.GetInstance().WizardType;
            if (wizardType != SetupTypes.OOBE && wizardType != SetupTypes.MobileInitial)
            {
                FSLogger.Error("this type wizard is NOT supported");
            }
            else if (!connected)
            {
                Status = MobileConnectionStatuses.Unconnected;
                Vconf.SetInt(WIZARD_SETTING_BY_MOBILE, (int)MobileConnectionStatuses.Unconnected);
                var easySetupStr = Vconf.GetString(EASY_SETUP_STATUS_VCONF);
                var jObject = Newtonsoft.Json.Linq.JObject.Parse(easySetupStr);
                if (jObject == null)
                {
                    FSLogger.Error("<<WARN: NOT JSON TYPE MESSAGE>>");
                    return;
                }
                var mobileName = jObject["mobilename"].ToString();
                FSLogger.Info("mobileName:" + mobileName);
                foreach (var item in pagelist)
                {
                    item.Value.OnMobileUnConnected(mobileName, MobileUnConntionReasons.IoTCloudFailed);
                }
            }
            else if(Status != MobileConnectionStatuses.IoTCloud && Status != MobileConnectionStatuses.Delaying
                    && RealConnected)
            {
                Status = MobileConnectionStatuses.IoTCloud;
                Vconf.SetInt(WIZARD_SETTING_BY_MOBILE, (int)MobileConnectionStatuses.IoTCloud);
                ResetDelayingTimer();
                foreach (var item in pagelist)
                {
                    item.Value.OnMobileConnected(MobileConnectionStatuses.IoTCloud);
                }
            }
        }

        /// <summary>
        /// Entry point for every OCF message on CHANNEL. A message with a "Connection" field is a
        /// link-state event. Any other message is a wizard step dispatched by its "step" value.
        /// </summary>
        public void OnMobileConnectionEvent(MobileConnectionType connectionType, string channelName, string data)
        {
            FSLogger.Info("data:" + data);
            var jObject = Newtonsoft.Json.Linq.JObject.Parse(data);
            if (jObject == null)
            {
                FSLogger.Error("mobileData is null");
                return;
            }
            if (jObject["Connection"] != null)
            {
                var connection = jObject["Connection"].ToString();
                if (!string.IsNullOrEmpty(connection))
                {
                    // Only the exact string "TRUE" counts as connected. Any other non-empty value
                    // is treated as a disconnect, and an empty value is ignored.
                    CloudConnectionChanged(connection.Equals("TRUE") ? true : false);
                }
            }
            else
            {
                // A step message revives the session: Unconnected with RealConnected becomes
                // IoTCloud, and Delaying returns to IoTCloud in ResetConnectStatus. Both set
                // IsExceptionCase; an already live session only restarts the idle timer.
                if (Status == MobileConnectionStatuses.Unconnected)
                {
                    if (!RealConnected)
                    {
                        FSLogger.Error("already mobile oobe exit.");
                        return;
                    }
                    Status = MobileConnectionStatuses.IoTCloud;
                    Vconf.SetInt(WIZARD_SETTING_BY_MOBILE, (int)MobileConnectionStatuses.IoTCloud);
                    ResetDelayingTimer();
                    IsExceptionCase = true;
                    foreach (var item in pagelist)
                    {
                        item.Value.OnMobileConnected(MobileConnectionStatuses.IoTCloud);
                    }
                }
                else
                {
                    ResetConnectStatus();
                }

                // "step" is read without a null check, so a message without it throws out of this
                // method.
                var step = jObject["step"].ToString();
                FSLogger.Info("step:" + step);
                // Each known step is deserialized into its own request type. A null result is
                // skipped without a reply. Unknown steps go to ProcessSendMessageRequest.
                if (step.Equals("initialize"))
                {
                    Screensaver.ResetTimeout();
                    var initializeRequestData = JsonConvert.DeserializeObject<InitializeRequestData>(data);
                    if (initializeRequestData != null)
                    {
                        ProcessInitializeRequest(initializeRequestData);
                    }
                }
                else if (step.Equals("checkToSkip"))
                {
                    var checkToSkipRequestData = JsonConvert.DeserializeObject<CheckToSkipRequestData>(data);
                    if (checkToSkipRequestData != null)
                    {
                        ProcessCheckToSkipRequest(checkToSkipRequestData);
                    }
                }
                else if (step.Equals("yourTvNamePage"))
                {
                    var yourTvNamePageRequestData = JsonConvert.DeserializeObject<YourTvNamePageRequestData>(data);
                    if (yourTvNamePageRequestData != null)
                    {
                        ProcessYourTvNamePageRequestData(yourTvNamePageRequestData);
                    }
                }
                else if (step.Equals("notifyPageChanged"))
                {
                    var notifyPageChangedRequestData = JsonConvert.DeserializeObject<NotifyPageChangedRequestData>(data);
                    if(notifyPageChangedRequestData != null)
                    {
                        Screensaver.ResetTimeout();
                        // Right after a reconnect, handling waits WIZARD_MESSAGE_TIME (500 ms) and
                        // runs later from OnMessageTimer with the saved raw JSON.
                        if(IsExceptionCase)
                        {
                            Step = step;
                            ReceivedData = data;
                            ResetMessageTimer();
                        }else
                        {
                            ProcessNotifyPageChangedRequest(notifyPageChangedRequestData);
                        }
                    }
                }
                else if (step.Equals("condition"))
                {
                    var conditionRequestData = JsonConvert.DeserializeObject<ConditionRequestData>(data);
                    if (conditionRequestData != null)
                    {
                        ProcessConditionRequest(conditionRequestData);
                    }
                }
                else if (step.Equals("exit"))
                {
                    var exitRequestData = JsonConvert.DeserializeObject<ExitRequestData>(data);
                    if (exitRequestData != null)
                    {
                        Screensaver.ResetTimeout();
                        if (IsExceptionCase)
                        {
                            Step = step;
                            ReceivedData = data;
                            ResetMessageTimer();
                        }
                        else
                        {
                            ProcessExitRequest(exitRequestData);
                        }
                    }
                }
                else
                {
                    ProcessSendMessageRequest(data);
                }
                // Cleared after every step message, so the deferral only applies to the message
                // that caused the reconnect.
                IsExceptionCase = false;
            }
        }

        /// <summary>
        /// Stores the request header for later replies, then builds the visible page list when the
        /// action is "getPageList". The reply is sent only if native pages are already registered;
        /// otherwise SendGetPageList must be called once they are.
        /// </summary>
        private void ProcessInitializeRequest(InitializeRequestData initializeRequestData)
        {
            try
            {
                FSLogger.Info("ProcessInitializeRequest");
                OriVersion = initializeRequestData.version;
                this.Version = initializeRequestData.featureVersion;
                InitializeSeqNum = initializeRequestData.seqNum;
                InitializeStep = initializeRequestData.step;
                InitializeVersion = initializeRequestData.version;
                if (initializeRequestData.request.action != "getPageList")
                {
                    FSLogger.Info("action is NOT getPageList");
                    return;
                }
                if (VisiblePageList == null)
                {
                    VisiblePageList = new List<string>();
                } else
                {
                    VisiblePageList.Clear();
                }

                if (MobilePageList == null)
                {
                    MobilePageList = new List<string>();
                } else
                {
                    MobilePageList.Clear();
                }
                // The mobile's list is copied in its own order; SendGetPageList keeps that order.
                MobilePageList = initializeRequestData.request.data.list.ToList();
                var allPageList = Singleton<WizardAppManager>.GetInstance().AllPageList;
                // Example: mobile list [a, b, ug-sso-tv-registration-page], with a registered and
                // active for mobile, and b unknown. a is visible, b is visible as a mobile-only
                // page, and the ug-sso page is left out unless it is registered and active or in
                // AllPageList.
                foreach (var page in initializeRequestData.request.data.list)
                {
                    bool found = false;
                    foreach (var item in pagelist)
                    {
                        if (page.Equals(item.Key) && item.Value.WhetherActivityForMobile())
                        {
                            VisiblePageList.Add(page);
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        //covered the page in Unprepared WizardPageStatus.
                        foreach (var item in allPageList)
                        {
                            if (page.Equals(item.Value))
                            {
                                found = true;
                                VisiblePageList.Add(page);
                                break;
                            }
                        }
                        if (IsMobileOnlyPage(found, page))
                        {
                            FSLogger.Info("mobileOnlyPage:" + page);
                            VisiblePageList.Add(page);
                        }
                    }
                }

                if (this.NativePageList != null)
                {
                    this.SendGetPageList(this.NativePageList);
                }
            }
            catch (Exception e)
            {
                FSLogger.Info($"Exception is occurred:{e}");
            }
        }

        /// <summary>
        /// True only when the page was not found on the TV and is not
        /// "ug-sso-tv-registration-page". Both callers treat such a page as shown only on the
        /// mobile.
        /// </summary>
        private bool IsMobileOnlyPage(bool found, string pageName)
        {
            FSLogger.Info($"found:{found}, pageName:{pageName}");
            if (found || pageName == "ug-sso-tv-registration-page")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Answers getPageList with the mobile's pages that are also visible and native, in the
        /// mobile's order. Does nothing until a getPageList initialize has filled both lists.
        /// </summary>
        public void SendGetPageList(List<string> nativePageList)
        {
            if (this.VisiblePageList == null || this.MobilePageList == null)
            {
                FSLogger.Error("Not get the nativePageList or MobilePageList!!");
                return;
            }
            FSLogger.Info("MobilePageList:" + string.Join(",", this.MobilePageList));
            FSLogger.Info("nativePageList:" + string.Join(",", nativePageList));
            FSLogger.Info("VisiblePageList:" + string.Join(",", this.VisiblePageList));

            List<string> pageList = new List<string>();
            // Example: MobilePageList [a, b, c], VisiblePageList [a, c], native [c, a] gives [a,
            // c]. A name repeated in MobilePageList is added once for each occurrence.
            foreach (var step in this.MobilePageList)
            {
                foreach (var visibleStep in this.VisiblePageList)
                {
                    bool found = false;
                    foreach (var nativePage in nativePageList)
                    {
                        if (step.Equals(visibleStep) && step.Equals(nativePage))
                        {
                            pageList.Add(step);
                            found = true;
                            break;
                        }
                    }
                    if(found) { break; }
                }
            }

            InitializeResponseData initializeResponseData = new InitializeResponseData();
            // The header echoes the stored initialize request. The body adds device facts the
            // mobile uses to build its flow.
            initializeResponseData.error = "0";
            initializeResponseData.featureVersion = this.Version;
            initializeResponseData.seqNum = this.InitializeSeqNum;
            initializeResponseData.step = this.InitializeStep;
            initializeResponseData.version = this.InitializeVersion;
            initializeResponseData.response = new InitializeResponseData.Response();
            initializeResponseData.response.action = "getPageList";
            initializeResponseData.response.data = new InitializeResponseData.Data();
            initializeResponseData.response.data.list = pageList.ToList();
            initializeResponseData.response.data.modelid = WizardConfigUtil.GetModelID();
            // Strips ".utf8" from the language string, for example "en_US.utf8" becomes "en_US".
            initializeResponseData.response.data.locale = WizardConfigUtil.GetCurrentLanguage().Replace(".utf8", "");
            initializeResponseData.response.data.firmcode = WizardConfigUtil.GetFirmCode();
            initializeResponseData.response.data.duid = WizardConfigUtil.GetDUID();
            initializeResponseData.response.data.mvpdAutoDetection = WizardFeatureUtil.IsSupportAutoDetection() ? "on" : "off";
            initializeResponseData.response.data.isSupportOC = WizardFeatureUtil.GetTVModelType() != (int)WizardFeatureUtil.TVModelType.InterARC ? "yes" : "no";
            // ISDB is sent as "4". Every other standard is sent as its enum's integer value.
            initializeResponseData.response.data.dtvStandardType = WizardAntennaUtil.GetDTVStandard() == WizardAntennaUtil.TVStandardType.ISDB ? "4" : ((int)WizardAntennaUtil.GetDTVStandard()).ToString();
            initializeResponseData.response.data.smartHubCountry = WizardConfigUtil.GetCountryCode();
            initializeResponseData.response.data.isSupportSC = WizardFeatureUtil.FlagSupportSmartControl() ? "yes" : "no";
            initializeResponseData.response.data.isSupportIRBlaster = WizardFeatureUtil.FlagSupportIRBlasterForBuiltIn() ? "yes" : "no";
            initializeResponseData.response.data.isEUType = WizardFeatureUtil.CheckDVB();
            initializeResponseData.response.data.isTunerlessSupport = WizardFeatureUtil.isTunerlessSupported();
            // May throw if the version file is missing. When called from ProcessInitializeRequest
            // that exception is caught there and no reply is sent.
            initializeResponseData.response.data.wizardVersion = GetWizardVersion();
            var value = JsonConvert.SerializeObject(initializeResponseData);
            FSLogger.Info("ResponseData:" + value);
            Singleton<MobileConnectionManager>.GetInstance().Send(MobileConnectionType.OCF, value, CHANNEL);
        }

        /// <summary>
        /// Returns the version file's text, preferring the copy under /opt when it exists. Open
        /// throws if neither file exists.
        /// </summary>
        private string GetWizardVersion()
        {
            string filename = "/usr/apps/com.quavilor.tv.wizard/version.txt";

            if (global::System.IO.File.Exists("/opt" + filename))
            {
                filename = "/opt" + filename;
            }

            using (global::System.IO.FileStream fsr = new global::System.IO.FileStream(filename, global::System.IO.FileMode.Open, global::System.IO.FileAccess.Read))
            {
                byte[] buffer = new byte[fsr.Length];
                int total_bytes_read = (int)fsr.Length;
                int buffer_pos = 0;

                // Read may return fewer bytes than asked, so it loops until the whole length is
                // read or Read returns 0.
                while (total_bytes_read > 0)
                {
                    int bytes_read = fsr.Read(buffer, buffer_pos, total_bytes_read);

                    if (bytes_read == 0)          
                        break;                           //EOF
                    buffer_pos += bytes_read;
                    total_bytes_read -= bytes_read;
                }

                // Decoded with the platform default encoding and returned unchanged, including any
                // trailing newline in the file.
                var version = global::System.Text.Encoding.Default.GetString(buffer);
                FSLogger.Info("version:" + version);
                return version;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against the native list. With no native list registered it
        /// logs and returns false, so every page is treated as non-native.
        /// </summary>
        private bool HasNativePage(string nativePage)
        {
            if (this.NativePageList == null)
            {
                FSLogger.Exception(new Exception("NativePageList should be NOT null"));
                return false;
            }

            foreach (var step in this.NativePageList)
            {
                if (step == nativePage)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the next page that should not be skipped, walking the mobile's candidate list in
        /// order. Native pages only set a flag and are passed over. A registered page answers if
        /// its handler declines to skip, for the given direction.
        /// </summary>
        private void ProcessCheckToSkipRequest(CheckToSkipRequestData checkToSkipRequestData)
        {
            FSLogger.Info("ProcessCheckToSkipRequest");
            var nextPageName = "";
            var hasNativePage = false;
            // Example: [x native, y registered but skipping, z unknown] passes over x and skips y.
            // z is then returned at once as a mobile-only page.
            foreach (var page in checkToSkipRequestData.request.data.list)
            {
                if (HasNativePage(page))
                {
                    hasNativePage = true;
                }
                else
                {
                    var found = false;
                    var skipAgain = true;
                    foreach (var item in pagelist)
                    {
                        if (item.Key == page)
                        {
                            found = true;
                            WizardAppUtil appUtil = new WizardAppUtil();
                            if (!item.Value.WhetherSkipForMobile(appUtil.PageMovingDir[checkToSkipRequestData.request.data.direction]))
                            {
                                nextPageName = item.Key;
                                skipAgain = false;
                                FSLogger.Info("nextPageName:" + nextPageName);
                                break;
                            }
                        }
                    }
                    // A page that is neither native nor registered is answered immediately as
                    // mobile-only. The ug-sso registration page is the exception and is skipped.
                    if (IsMobileOnlyPage(found, page))
                    {
                        nextPageName = page;
                        FSLogger.Info("nextPageName:" + nextPageName);
                        break;
                    }
                    if (!skipAgain)
                    {
                        break;
                    }
                }
            }

            CheckToSkipResponseData checkToSkipResponseData = new CheckToSkipResponseData();
            checkToSkipResponseData.featureVersion = checkToSkipRequestData.featureVersion;
            checkToSkipResponseData.seqNum = checkToSkipRequestData.seqNum;
            checkToSkipResponseData.step = checkToSkipRequestData.step;
            checkToSkipResponseData.version = checkToSkipRequestData.version;
            // If no page was chosen but a native page was seen, no reply is sent here. If none was
            // seen, the mobile gets error "1".
            if (string.IsNullOrEmpty(nextPageName))
            {
                if (hasNativePage)
                {
                    FSLogger.Info("It should be treated by Native");
                    return;
                } else
                {
                    checkToSkipResponseData.error = "1";
                    checkToSkipResponseData.response = new CheckToSkipResponseData.Response();
                    checkToSkipResponseData.response.action = "checkToSkip";
                    checkToSkipResponseData.response.data = "Not Found. there is no next/prev page";
                }
            } else
            {
                checkToSkipResponseData.error = "0";
                checkToSkipResponseData.response = new CheckToSkipResponseData.Response();
                checkToSkipResponseData.response.action = "checkToSkip";
                checkToSkipResponseData.response.data = nextPageName;
            }

            var value = JsonConvert.SerializeObject(checkToSkipResponseData);
            FSLogger.Info("ResponseData:" + value);
            Singleton<MobileConnectionManager>.GetInstance().Send(MobileConnectionType.OCF, value, CHANNEL);
        }

        /// <summary>
        /// Tells every registered page the mobile's current and previous page and the direction,
        /// then always replies OK. A request with another action gets no reply.
        /// </summary>
        private void ProcessNotifyPageChangedRequest(NotifyPageChangedRequestData notifyPageChangedRequestData)
        {
            FSLogger.Info("ProcessNotifyPageChangedRequest");
            if (notifyPageChangedRequestData.request.action != "notifyPageChanged")
            {
                FSLogger.Info("action is NOT notifyPageChanged");
                return;
            }
            foreach (var item in pagelist)
            {
                WizardAppUtil appUtil = new WizardAppUtil();
                PageMovingDirections direction = appUtil.PageMovingDir[notifyPageChangedRequestData.request.data.direction];
                var pageName = notifyPageChangedRequestData.request.data.currentPage;
                var preName = notifyPageChangedRequestData.request.data.previousPage;
                item.Value.OnStepChangedForMobile(pageName, preName, direction);
            }

            NotifyPageChangedResponseData notifyPageChangedResponseData = new NotifyPageChangedResponseData();
            notifyPageChangedResponseData.featureVersion = notifyPageChangedRequestData.featureVersion;
            notifyPageChangedResponseData.seqNum = notifyPageChangedRequestData.seqNum;
            notifyPageChangedResponseData.step = notifyPageChangedRequestData.step;
            notifyPageChangedResponseData.version = notifyPageChangedRequestData.version;
            notifyPageChangedResponseData.error = "0";
            notifyPageChangedResponseData.response = new NotifyPageChangedResponseData.Response();
            notifyPageChangedResponseData.response.action = "notifyPageChanged";
            notifyPageChangedResponseData.response.status = "OK";
            notifyPageChangedResponseData.response.statusDiscription = "";
            var value = JsonConvert.SerializeObject(notifyPageChangedResponseData);
            FSLogger.Info("ResponseData:" + value);
            Singleton<MobileConnectionManager>.GetInstance().Send(MobileConnectionType.OCF, value, CHANNEL);
        }

        /// <summary>
        /// Saves the mobile-chosen TV name to vconf before replying. The reply is always OK, with
        /// the action "setYourTvName".
        /// </summary>
        private void ProcessYourTvNamePageRequestData(YourTvNamePageRequestData yourTvNamePageRequestData)
        {
            Vconf.SetString(TV_NAME_VCONF, yourTvNamePageRequestData.submit.data.tvName);
            YourTvNamePageResponseData yourTvNamePageResponseData = new YourTvNamePageResponseData();
            yourTvNamePageResponseData.featureVersion = yourTvNamePageRequestData.featureVersion;
            yourTvNamePageResponseData.seqNum = yourTvNamePageRequestData.seqNum;
            yourTvNamePageResponseData.step = yourTvNamePageRequestData.step;
            yourTvNamePageResponseData.version = yourTvNamePageRequestData.version;
            yourTvNamePageResponseData.error = "0";
            yourTvNamePageResponseData.response = new YourTvNamePageResponseData.Response();
            yourTvNamePageResponseData.response.action = "setYourTvName";
            yourTvNamePageResponseData.response.status = "OK";
            yourTvNamePageResponseData.response.statusDescription = "";
            var value = JsonConvert.SerializeObject(yourTvNamePageResponseData);
            FSLogger.Info("ResponseData:" + value);
            Singleton<MobileConnectionManager>.GetInstance().Send(MobileConnectionType.OCF, value, CHANNEL);
        }

        /// <summary>
        /// Fallback for unrecognized steps: the step name is treated as a page key. The raw JSON
        /// goes to the first page with that key, and that page is responsible for any reply.
        /// </summary>
        private void ProcessSendMessageRequest(string data)
        {
            var jObject = Newtonsoft.Json.Linq.JObject.Parse(data);
            if(jObject == null)
            {
                FSLogger.Error("jobject is null");
                return;
            }
            var step = jObject["step"].ToString();

            var found = false;
            foreach (var item in pagelist)
            {
                if (item.Key == step)
                {
                    FSLogger.Info("mobile to [" + step + "]");
                    item.Value.OnMessageFromMobile(data);
                    found = true;
                    break;
                }
            }
            // No registered page took it. A native page gets no reply; any other name gets error
            // "1" with "notFoundPage", echoing the request header.
            if (!found)
            {
                if (HasNativePage(step))
                {
                    FSLogger.Info("It should be treated by Native");
                    return;
                }

                SendMessageResponseData sendMessageResponseData = new SendMessageResponseData();
                sendMessageResponseData.featureVersion = jObject["featureVersion"].ToString();
                sendMessageResponseData.seqNum = jObject["seqNum"].ToObject<int>();
                sendMessageResponseData.step = jObject["step"].ToString();
                sendMessageResponseData.version = jObject["version"].ToObject<int>();
                sendMessageResponseData.error = "1";
                sendMessageResponseData.response = new SendMessageResponseData.Response();
                sendMessageResponseData.response.action = "notFoundPage";

                var sendValue = JsonConvert.SerializeObject(sendMessageResponseData);
                FSLogger.Info("ResponseData:" + sendValue);
                Singleton<MobileConnectionManager>.GetInstance().Send(MobileConnectionType.OCF, sendValue, CHANNEL);
            }
        }

        /// <summary>
        /// Answers condition checks. Targets "wizard-framework" and "wizard-portland-complete" are
        /// answered here; any other target is forwarded to the registered page with that name.
        /// </summary>
        private void ProcessConditionRequest(ConditionRequestData conditionRequestData)
        {
            FSLogger.Info("ProcessConditionRequest");
            if (conditionRequestData.request.action != "condition")
            {
                FSLogger.Info("action is NOT condition");
                return;
            }

            ConditionResponseData conditionResponseData = new ConditionResponseData();
            conditionResponseData.featureVersion = conditionRequestData.featureVersion;
            conditionResponseData.seqNum = conditionRequestData.seqNum;
            conditionResponseData.step = conditionRequestData.step;
            conditionResponseData.version = conditionRequestData.version;
            conditionResponseData.response = new ConditionResponseData.Response();
            conditionResponseData.response.data = new ConditionResponseData.Data();
            conditionResponseData.response.action = "condition";

            if (conditionRequestData.request.data.target == "wizard-framework")
            {
                var checkResult = "";
                // restoreTotalNum and unknown check items leave checkResult empty, yet the reply
                // still carries error "0" and status OK.
                if(conditionRequestData.request.data.checkItem == "restoreTotalNum")
                {
                    FSLogger.Error("not supported yet");
                } else if(conditionRequestData.request.data.checkItem == "chipSet")
                {
                    // chipSet returns "1" when MBR is not supported and "0" when it is.
                    if(!WizardFeatureUtil.IsMBRSupported())
                    {
                        checkResult = "1";
                    }
                    else
                    {
                        checkResult = "0";
                    }
                }
                conditionResponseData.error = "0";
                conditionResponseData.response.status = "OK";
                conditionResponseData.response.statusDescription = "";
                conditionResponseData.response.data.target = "wizard-framework";
                conditionResponseData.response.data.checkResult = checkResult;

                var sendValue = JsonConvert.SerializeObject(conditionResponseData);
                FSLogger.Info("ResponseData:" + sendValue);
                Singleton<MobileConnectionManager>.GetInstance().Send(MobileConnectionType.OCF, sendValue, CHANNEL);
            } else if(conditionRequestData.request.data.target == "wizard-portland-complete")
            {
                // A checkItem other than "isSupoport" is only logged; the reply is the same OK
                // with checkResult "0".
                if(conditionRequestData.request.data.checkItem != "isSupoport")
                {
                    FSLogger.Error("wrong parameter for target or checkItem");
                }

                conditionResponseData.error = "0";
                conditionResponseData.response.data.target = "wizard-portland-complete";
                conditionResponseData.response.data.checkResult = "0";
                conditionResponseData.response.status = "OK";
                conditionResponseData.response.statusDescription = "success";

                var sendValue = JsonConvert.SerializeObject(conditionResponseData);
                FSLogger.Info("ResponseData:" + sendValue);
                Singleton<MobileConnectionManager>.GetInstance().Send(MobileConnectionType.OCF, sendValue, CHANNEL);
            } else
            {
                if (conditionRequestData.step != "condition")
                {
                    FSLogger.Info("step is NOT condition");
                    return;
                }

                // The whole request is serialized again and passed to the page, which must reply
                // itself. A native target gets no reply; an unknown one gets FAIL with error "1".
                var found = false;
                foreach (var item in pagelist)
                {
                    if (item.Key == conditionRequestData.request.data.target)
                    {
                        var value = JsonConvert.SerializeObject(conditionRequestData);
                        item.Value.OnMessageFromMobile(value);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    if (HasNativePage(conditionRequestData.request.data.target))
                    {
                        FSLogger.Info("It should be treated by Native");
                        return;
                    }

                    conditionResponseData.error = "1";
                    conditionResponseData.response.status = "FAIL";
                    var sendValue = JsonConvert.SerializeObject(conditionResponseData);
                    FSLogger.Info("ResponseData:" + sendValue);
                    Singleton<MobileConnectionManager>.GetInstance().Send(MobileConnectionType.OCF, sendValue, CHANNEL);
                }
            }
        }

        /// <summary>
        /// Handles a mobile-initiated exit. Only the action "exit" is acted on; anything else
        /// returns without a reply.
        /// </summary>
        private void ProcessExitRequest(ExitRequestData exitRequestData)
        {
            if (exitRequestData.submit.action != "exit")
            {
                return;
            }

            try
            {

                // State is cleared before the easy-setup key is parsed. If parsing throws, the
                // session is already Unconnected, but pages are not told and no reply is sent.
                Status = MobileConnectionStatuses.Unconnected;
                Vconf.SetInt(WIZARD_SETTING_BY_MOBILE, (int)MobileConnectionStatuses.Unconnected);
                RealConnected = false;
                var easySetupStr = Vconf.GetString(EASY_SETUP_STATUS_VCONF);
                var jObject = Newtonsoft.Json.Linq.JObject.Parse(easySetupStr);
                if (jObject == null)
                {
                    FSLogger.Error("<<WARN: NOT JSON TYPE MESSAGE>>");
                    return;
                }
                var mobileName = jObject["mobilename"].ToString();
                FSLogger.Info("mobileName:" + mobileName);
                foreach (var item in pagelist)
                {
                    // Pages see this as the mobile's back key, with the mobile name read from the
                    // easy-setup key.
                    item.Value.OnMobileUnConnected(mobileName, MobileUnConntionReasons.MobileBackKey);
                }

                ExitResponseData exitResponseData = new ExitResponseData();
                exitResponseData.featureVersion = exitRequestData.featureVersion;
                exitResponseData.seqNum = exitRequestData.seqNum;
                exitResponseData.step = exitRequestData.step;
                exitResponseData.version = exitRequestData.version;
                exitResponseData.error = "0";
                exitResponseData.response = new ExitResponseData.Response();
                exitResponseData.response.action = "exit";
                exitResponseData.response.status = "OK";
                exitResponseData.response.statusDescription = "";
                var value = JsonConvert.SerializeObject(exitResponseData);
                FSLogger.Info("ResponseData:" + value);
                Singleton<MobileConnectionManager>.GetInstance().Send(MobileConnectionType.OCF, value, CHANNEL);
            } catch(Exception e)
            {
                FSLogger.Error("e:" + e.Message);
            }
        }

        /// <summary>
        /// Called for step messages on a live session. It restarts the idle timer. From Delaying it
        /// also returns to IoTCloud, sets IsExceptionCase, and tells every page; the vconf key
        /// already says IoTCloud from before.
        /// </summary>
        private void ResetConnectStatus()
        {
            FSLogger.Info($"Status:{Status}");
            if(Status != MobileConnectionStatuses.Unconnected)
            {
                ResetDelayingTimer();
                if(Status == MobileConnectionStatuses.Delaying)
                {
                    IsExceptionCase = true;
                    Status = MobileConnectionStatuses.IoTCloud;
                    foreach (var item in pagelist)
                    {
                        item.Value.OnMobileConnected(MobileConnectionStatuses.IoTCloud);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a one-shot timer on the first deferral; the tick returns false, so it fires
        /// once. If a timer is still pending, only its interval is set again.
        /// </summary>
        private void ResetMessageTimer()
        {
            FSLogger.Info("ResetMessageTimer");
            if (MessageDelaying == null)
            {
                MessageDelaying = new Timer(WIZARD_MESSAGE_TIME);
                MessageDelaying.Tick += (object source, Timer.TickEventArgs e) =>
                {
                    OnMessageTimer();
                    return false;
                };
                MessageDelaying.Start();
            }
            else
            {
                MessageDelaying.Interval = WIZARD_MESSAGE_TIME;
            }
        }

        /// <summary>
        /// Same pattern for the idle timer. OnDelayingTimer clears it after it fires, so the next
        /// call builds a new one.
        /// </summary>
        private void ResetDelayingTimer()
        {
            FSLogger.Info("ResetDelayingTimer");
            if (TimeoutDelaying == null)
            {
                TimeoutDelaying = new Timer(WIZARD_DELAYING_TIME);
                TimeoutDelaying.Tick += (object source, Timer.TickEventArgs e) =>
                {
                    OnDelayingTimer();
                    return false;
                };
                TimeoutDelaying.Start();
            }
            else
            {
                TimeoutDelaying.Interval = WIZARD_DELAYING_TIME;
            }
        }

        /// <summary>
        /// Lets pages send their own JSON replies on the same OCF channel. No connection state is
        /// checked or changed.
        /// </summary>
        public void SendMessageToMobile(string data)
        {
            FSLogger.Info("data:" + data);
            Singleton<MobileConnectionManager>.GetInstance().Send(MobileConnectionType.OCF, data, CHANNEL);
        }
    }
}
