/*
 * Shows a multiview accelerator in quick settings and launches the multiview app when it is
 * selected. The item is visible only when the device reports the multiview feature flag. Its
 * enabled state comes from UpdateEnable, which combines the MultiViewCommon checks for
 * multi-control support, the running state and kids mode. That state is recomputed on every show
 * and whenever either watched vconf key changes. Key watches and the minimap-zoom close callback
 * are registered in Run and removed in OnExit when useCache is false, and are registered in
 * UpdateByOnShow when it is true. If minimap zoom is active at selection, a message box asks
 * before zoom is closed and the app is launched.
 */
using Config = Tizen.TV.System.Config;
using System;
using System.Collections.Generic;
using Tizen.Tv.App.CoBA.Components;
using Tizen.TV.System;
using Tizen.TV.Service.GameBar;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingMV : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/setting.layer.multiview";
        /// <summary>
        /// Holds the minimap-zoom close handler only while the handlers are registered. It is null
        /// before RegisterUpdateHandler and becomes null again once UnregisterUpdateHandler removes
        /// the handler.
        /// </summary>
        private GameBarAPI.MinimapZoomClosedCallBack closeCB = null;
        private static readonly string MultiControlState = "memory/mcf/multicontrol_state";
        private static readonly string VCONF_KIDSMODE = "db/cnmedia/kids_mode";

        /// <summary>
        /// Starts false, so an element built before the first UpdateEnable is created dimmed.
        /// </summary>
        private bool flagEnable = false;

        public CompSettingMV(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            if (!useCache)
            {
                base.Elements = new Element[]
                {
                    new MVElement(this, flagEnable)
                };
                base.CurrentElement = base.Elements[0];
            }
            // Visibility is fixed at construction from the feature flag; a failed lookup leaves
            // the item hidden.
            Visible = IsMultiviewSupport();
        }
        ~CompSettingMV() { }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            if (!useCache)
            {
                RegisterUpdateHandler();
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            FSLogger.Debug("CompSettingMV Alloc");
            return (Component)new CompSettingMV(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "Multiview";
        }

        public override void OnSelected(Element element)
        {
            FSLogger.Debug("CompSettingMV OnSelected");
            base.OnSelected(element);

            // Shows a toast and stops here when the item is disabled or multi-control is running
            // now, even if flagEnable is still true from the last refresh.
            if (MultiViewCommon.ShowDisableMessage(flagEnable))
            {
                return;
            }

            // With minimap zoom active the launch is deferred: the message box's continue button
            // requests the zoom close, and the close callback performs the launch.
            if (IsMinimapZoomMode())
            {
                FSLogger.Error("Minimap Zoom Mode");
                ShowMsgBox();
            }
            else
            {
                LaunchMV();
            }
        }

        public override bool WantToMaintainLastFocus()
        {
            string data = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.Debug("CallerAppId: " + data);
            if (data == "org.tizen.menu")
            {
                return true;
            }

            return false;
        }

        public override void UpdateByOnShow()
        {
            if (useCache)
            {
                // The cached path registers the handlers here because Run skips them while
                // useCache is set.
                RegisterUpdateHandler();

                base.Elements = new Element[]
                {
                    new MVElement(this, flagEnable)
                };
                base.CurrentElement = base.Elements[0];
            }
            useCache = false;

            // Runs on every show, so the enabled state is refreshed even when no new element was
            // built.
            UpdateAllElements();

            base.UpdateByOnShow();
        }

        private void UpdateAllElements()
        {
            FSLogger.DebugC("CompSettingMV UpdateAllElements");
            // There is no refresh in standby or while quick settings is not shown. flagEnable
            // keeps its previous value until the next show or key change.
            if (IsStandByMode())
            {
                FSLogger.DebugC("CompSettingMV Skip update stand by powerstate");
                return;
            }
            if (!CompSettingCommon.QuickSettingShowState())
            {
                return;
            }

            UpdateEnable();
        }

        public override void UpdateEnable()
        {
            // The item is disabled when multi-control is supported and running, or when kids mode
            // is on. Example: support true with state 2 means running, so flagEnable becomes
            // false. Support false with state 2 ignores the running state, and the item stays
            // enabled unless kids mode is "1".
            flagEnable = !(MultiViewCommon.IsSupportMultiControl && MultiViewCommon.IsMultiControlRunning()) && !MultiViewCommon.IsKidsMode();
            SetEnableStatus(flagEnable);
        }

        private void RegisterUpdateHandler()
        {
            // The two watched keys are the ones MultiViewCommon reads, so any change to either
            // reruns UpdateAllElements.
            closeCB += new GameBarAPI.MinimapZoomClosedCallBack(MinimapZoomCloseCallback);
            Vconf.NotifyKeyChanged(MultiControlState, OnMultiControlStateChanged, IntPtr.Zero);
            Vconf.NotifyKeyChanged(VCONF_KIDSMODE, OnKidsModeChanged, IntPtr.Zero);
        }

        private void UnregisterUpdateHandler()
        {
            // Removing a newly created delegate still detaches the handler, because delegate
            // removal matches by target and method.
            closeCB -= new GameBarAPI.MinimapZoomClosedCallBack(MinimapZoomCloseCallback);
            Vconf.IgnoreKeyChanged(MultiControlState, OnMultiControlStateChanged);
            Vconf.IgnoreKeyChanged(VCONF_KIDSMODE, OnKidsModeChanged);
        }

        private void OnKidsModeChanged(IntPtr node, IntPtr userData)
        {
            UpdateAllElements();
        }

        private void OnMultiControlStateChanged(IntPtr node, IntPtr userData)
        {
            UpdateAllElements();
        }

        public override string AcceleratorInfo() => "MS";

        public override string ContentType() => "settings";

        public override string AcceleratorSectionInfo() => "Quick Settings";

        /// <summary>
        /// Any exception from the lookup is logged and treated as unsupported.
        /// </summary>
        private static bool IsMultiviewSupport()
        {
            bool result = false;

            try
            {
                string property = "com.quavilor/featureconf/multiview.support";
                result = Config.system_info.GetCustomBoolean(property);
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex.Message);
            }

            return result;
        }

        private void ShowMsgBox()
        {
            // The first button continues by requesting the minimap-zoom close; the second button
            // has a null handler.
            List<MessageBox.Button> buttons = new List<MessageBox.Button> { new MessageBox.Button(ResourceMV.Text(ResourceMV.TextType.Button1), OnContinueSelected),
                                                                            new MessageBox.Button(ResourceMV.Text(ResourceMV.TextType.Button2), null)};

            string content = ResourceMV.Text(ResourceMV.TextType.Content);
            CompSettingCommon.ShowMessageBox(content, buttons);
        }

        private void LaunchMV()
        {
            Dictionary<string, string> bundle = new Dictionary<string, string>();
            // The launch bundle holds entry_point plus whatever AddLaunchReturnParam adds through
            // the reference.
            bundle.Add("entry_point", "multiview_key");

            CompSettingCommon.AddLaunchReturnParam(ref bundle);
            AppLauncher.LaunchApp("com.quavilor.tv.csfs", bundle, false);

            // KPI : PDM-154_Setting
            KPIManager.SendSelect(this);
        }
        private bool IsMinimapZoomMode()
        {
            bool bIsZoomMode;
            // A status result of 0 counts as success. Any other result treats zoom as off, so the
            // selection launches directly.
            if (GameBarAPI.Instance().GetMinimapZoomStatus(out bIsZoomMode) == 0)
            {
                return bIsZoomMode;
            }
            else
            {
                FSLogger.Error("Fail to get minimap zoom status");
                return false;
            }
        }

        private void MinimapZoomCloseCallback(int ret)
        {
            // Only ret 1 launches the app. Any other value is logged as an exception and nothing
            // is launched.
            if (ret == 1)
            {
                LaunchMV();
            }
            else
            {
                FSLogger.Exception(new Exception("Fail to close minimap zoom"));
            }
        }

        private void OnContinueSelected()
        {
            try
            {
                // closeCB is passed as it currently is; it holds the handler only between
                // registration and unregistration.
                GameBarAPI.Instance().RequestCloseMinimapZoom(closeCB);
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex.Message);
            }
        }
    }

    #region Element
    internal sealed class MVElement : SettingAcceleratorElementBase
    {
        private bool flagDim = false;
        public MVElement(Entity parent, bool enable) : base(parent)
        {
            // Stores the inverse of enable: false means the resource data is built dimmed.
            flagDim = !enable;
        }

        public override void Update()
        {
            // The dim state is read on each Update, so a change from UpdateEnable shows only at
            // the next Update.
            base.UIJson = ResourceMV.Data(flagDim);
            base.Update();
        }

        public override void UpdateEnable(bool enable)
        {
            flagDim = !enable;
        }
    }
    #endregion
}
