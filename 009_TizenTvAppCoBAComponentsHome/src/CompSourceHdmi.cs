/*
 * Runs one home-screen input source entry, identified by the "s/source.layer.hdmi" class id, that
 * follows soundbar/receiver state and performs the switch to its input. Run notes whether the
 * component was added by hotplug, registers a soundbar-state callback and loads the receiver flags
 * before the base run; OnExit removes that callback. UpdateReceiverState rereads the flags on a
 * parallel task and posts a UI event only when a flag changed. DoSourceChange may power-sync
 * through Mbr under a timeout, then picks title and icon resources and calls
 * CompSourceCommon.ChangeSource. The other overrides answer capability checks from SourceManager,
 * config values and SourceInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Mbr;
// using Tizen.TV.Service.CoBA.Common.Specialization; (no file declares this namespace; nothing in it is used here)

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourceHdmi : CompSourceBase
    {
        public static readonly string CLASS_ID = "s/source.layer.hdmi";

        /// <summary>
        /// Config key read as an int by IsAnynetPlusMenuSupported; only the value 1 enables the
        /// menu.
        /// </summary>
        private const string VCONF_CEC_ONOFF = "db/menu/system/hdmicec/on_off";

        public bool FromHotplug
        {
            get
            {
                return fromHotplug;
            }
        }
        private SourceSoundbarManager.SoundbarStateChangedCallback delegateSoundbarStateChanged = null;

        /// <summary>
        /// Set only in Run: true when the user data is a string equal to HOTPLUG_POSTFIX, and false
        /// for any other string. Non-string user data leaves the previous value.
        /// </summary>
        private bool fromHotplug = false;
        /// <summary>
        /// Cached copy of the soundbar state's menu flag, written from the parallel task in
        /// UpdateReceiverState.
        /// </summary>
        private bool isShowAnynetPlusrMenu = false;

        internal bool IsShowReceiverTitle { get; set; } = false;

        public CompSourceHdmi(Component parent, string instanceId, SourceInfo sourceInfo) : base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            // Holds exactly one element, so CurrentElement is always this HDMI element; Title and
            // DoSourceChange cast it back to CompSourceHdmiElement.
            Elements = new Element[]
                {
                    new CompSourceHdmiElement(this),
                };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return CreateSourceInstance(typeof(CompSourceHdmi), parent, instanceId);
        }
        public override void Run(int syncCount = 0)
        {
            FSLogger.InfoC("Run:[%s1]", ID);
            var userData = UserData();
            if (userData is string args)
            {
                FSLogger.InfoC("  my user data : [%s1]", args);
                fromHotplug = (args == Tizen.TV.Service.CoBA.Core.Globals.HOTPLUG_POSTFIX);
                if (fromHotplug)
                {
                    FSLogger.ErrorC("  AddToHome from Hotplug : [%s1]   fromHotplug:[%s2 | %s3]", ID, fromHotplug ? "T" : "F", FromHotplug ? "T" : "F");
                }
            }

            // The delegate is kept in a field so that OnExit can unregister the same instance.
            delegateSoundbarStateChanged = new SourceSoundbarManager.SoundbarStateChangedCallback(OnSoundbarStateChanged);
            SourceSoundbarManager.GetInstance().RegisterCallback(delegateSoundbarStateChanged);
            // Receiver flags are loaded before base.Run, so the element reads current values.
            UpdateReceiverState();
            base.Run(syncCount);
        }

        public override void OnExit()
        {
            if (delegateSoundbarStateChanged != null)
            {
                SourceSoundbarManager.GetInstance().UnregisterCallback(delegateSoundbarStateChanged);
                // Clearing the field makes a second OnExit skip unregistering.
                delegateSoundbarStateChanged = null;
            }
            base.OnExit();
        }

        private void OnSoundbarStateChanged(Dictionary<SourceType, SourceSoundbarManager.SoundbarStateChanged> changedList)
        {
            FSLogger.InfoC("[%s1] OnSoundbarStateChanged", ID);
            // The changed list is ignored; the full state for this component's own source type is
            // read again instead.
            UpdateReceiverState();
        }

        public override void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            base.UpdateSourceInfo(sourceInfo, updateElement);
            // The base update runs first, so SourceInfo is already replaced when the soundbar
            // manager is asked to refresh.
            SourceSoundbarManager.GetInstance().Update();
        }

        private void UpdateReceiverState()
        {
            FSParallelThread.Task((o) =>
            {
                // Old values are copied before they are overwritten, so the change checks below
                // can compare them.
                bool isShowReceiverTitle = IsShowReceiverTitle;
                bool isShowAnynetPlusrMenu = this.isShowAnynetPlusrMenu;

                SourceSoundbarManager.SoundbarState state;
                SourceSoundbarManager.GetInstance().GetSoundbarState(SourceInfo.SourceType, out state);

                // Cached flags are updated even when nothing changed; only the event below depends
                // on the comparison.
                IsShowReceiverTitle = state.ReceiverTitleFlag;
                this.isShowAnynetPlusrMenu = state.ShowAnynetPlusrMenu;

                var receiverTitleFlagChanged = (isShowReceiverTitle != IsShowReceiverTitle);
                var isShowAnynetPlusrMenuChanged = (isShowAnynetPlusrMenu != this.isShowAnynetPlusrMenu);
                FSLogger.InfoC("[%s1] IsShowReceiverTitle [%s2 -> %s3]", ID, isShowReceiverTitle ? "T" : "F", IsShowReceiverTitle ? "T" : "F");
                FSLogger.InfoC("[%s1] isShowAnynetPlusrMenu [%s2 -> %s3]", ID, isShowAnynetPlusrMenu ? "T" : "F", this.isShowAnynetPlusrMenu ? "T" : "F");

                // Example: title flag goes false to true and the menu flag stays the same, so only
                // element.Update runs, followed by UpdateItem.
                if (receiverTitleFlagChanged | isShowAnynetPlusrMenuChanged)
                {
                    // UI refresh is sent through the event manager instead of running on the
                    // parallel task thread.
                    FSEventManager.Send<FSEventManager.Object>((oo) => {
                        if (CurrentElement is CompSourceElementBase element)
                        {
                            FSLogger.InfoC("[%s1] Update (Menu Changed|%s2, Title Changed|%s3)",
                                ID,
                                isShowAnynetPlusrMenuChanged ? "T" : "F",
                                receiverTitleFlagChanged ? "T" : "F");

                            if (isShowAnynetPlusrMenuChanged)
                            {
                                element.UpdateMenu();
                            }
                            if (receiverTitleFlagChanged)
                            {
                                element.Update();
                            }
                            UpdateItem();
                        }
                    }, new FSEventManager.Object(null));
                }
                // The task's result is not used.
                return null;
            });
        }

        public override void DoSourceChange()
        {
            if (SourceInfo == null) { throw new Exception("Invalid Source Info : [" + ID + "]"); }

            // A negative activity index skips the power sync entirely.
            if (SourceInfo.MbrActivityIndex >= 0)
            {
                var ret = FSTimeoutCall.Run((o) =>
                {
                    Mbr.Powersync(Convert.ToInt32(SourceInfo.SourceType));
                });
                // A timeout is only logged; the source change still goes ahead.
                if (!ret)
                {
                    FSLogger.ErrorC("Timeout - Mbr.Powersync");
                }
            }

            var element = CurrentElement as CompSourceHdmiElement;
            var detectedName = SourceInfo.SourceType.ToString();

            // The HD-contents condition replaces the source-type name as the resource lookup key.
            if (SourceInfo.Conditions.HasFlag(SourceCondition.HDMI_HD_CONTENTS))
            {
                detectedName = SourceCondition.HDMI_HD_CONTENTS.ToString();
            }

            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.ComponentType.SourceLauncher, detectedName, out Tuple<string, string, string, string, string> resInfo);

            // Title is resInfo.Item1 when DetectedName is null, otherwise the source type name;
            // the icon is the element's path, or resInfo.Item2 when that is null. Example: HDMI2
            // with no detected name uses the resource title.
            CompSourceCommon.ChangeSource(InstanceID,
                            new Tuple<string, string>((SourceInfo.DetectedName == null) ? resInfo.Item1 : SourceInfo.SourceType.ToString(),
                            element?.sourceIconPath ?? resInfo.Item2), element?.prefixTitle, IsSupportMSLayer);
        }

        public override bool HasMbrAbility()
        {
            if (!SourceManager.GetInstance().IsMbrSupported())
            {
                return false;
            }

            try
            {
                // A failed lookup returns false without logging.
                if (!SourceManager.GetInstance().GetHdmiDetectionState(SourceInfo.SourceType, out string state))
                {
                    return false;
                }
                FSLogger.InfoC("HDMI Detection State : %s1", state);
                // Only the states "unknown" and "no_need" count as MBR-capable; any exception also
                // yields false.
                return state == "unknown" || state == "no_need";
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return false;
        }

        public override bool IsEditable()
        {
            return true;
        }
        public override bool IsAnynetPlusMenuSupported()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(VCONF_CEC_ONOFF, out int cecOnOff);
            // Both the config switch and the soundbar-reported menu flag must be on.
            return cecOnOff == 1 && isShowAnynetPlusrMenu;
        }

        public override bool IsSetUpTVAvailable()
        {
            if (!SourceManager.GetInstance().IsMbrSupported())
            {
                return false;
            }

            // Each gate returns false early: MBR support, a cable-box source, provider settings,
            // and the service provider switch must all hold.
            if (!SourceManager.GetInstance().IsCableBox(SourceInfo) || !SourceManager.GetInstance().HasProviderSetting())
            {
                return false;
            }

            if (!SourceData.GetInstance().IsServiceProviderOn)
            {
                return false;
            }

            SourceManager.GetInstance().GetProviderSourceType(out SourceType providerType);
            FSLogger.InfoC("Provider SourceType : %s1", FSLogger.GetEnumName(providerType));
            FSLogger.InfoC("Current SourceType : %s1", FSLogger.GetEnumName(SourceInfo.SourceType));

            switch (SourceInfo.SourceType)
            {
                case SourceType.HDMI1:
                case SourceType.HDMI2:
                case SourceType.HDMI3:
                case SourceType.HDMI4:
                case SourceType.HDMI5:
                case SourceType.HDMI6:
                case SourceType.IP_TV:
                case SourceType.CUSTOM_IP:
                    // Example: provider on HDMI1, this source HDMI2 gives true; this source HDMI1
                    // gives false. Types outside this list always give false.
                    return providerType != SourceInfo.SourceType;
                default:
                    break;
            }
            return false;
        }

        public override bool IsUsbInputPortSetUp()
        {
            // A null SourceInfo makes both category checks false, so the result is false.
            if (CompSourceCommon.IsUsbInputPortSetUpSupport &&
                (SourceInfo?.SourceCategory == SourceCategory.HDMIUniversal ||
 SourceInfo?.SourceCategory == SourceCategory.CABLE_BOX))
            {
                return true;
            }
            return false;
        }

        public string Title()
        {
            var element = CurrentElement as CompSourceHdmiElement;
            // Returns null if the element is not a CompSourceHdmiElement.
            return element?.title;
        }
    }
}
