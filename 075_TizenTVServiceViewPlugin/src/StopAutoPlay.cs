/*
 * Pauses the focused tile view's media around a power animation on rollable devices and resumes it
 * after a delay. The constructor subscribes OnVconfPowerAnimation to the power-animation vconf
 * key. A value of 1 unfocuses the monitored view. A value of 0 unfocuses it and arms
 * blockMediaTimer, whose tick refocuses the view only if it still holds focus and is visible.
 * StartMonitorRollable and StopMonitorRollable set or clear the shared focusedView, and while the
 * timer runs they defer to it. On non-rollable devices every entry point returns early.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.NUI;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Config = Tizen.TV.System.Config;

/// <summary>
/// Internal name space for Tizen.TV.Service.ViewPlugin
/// </summary>
namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// Class for Foldable De-Focused of main screen
    /// </summary>
    internal class StopAutoPlay : Singleton<StopAutoPlay>
    {
        /// <summary>
        /// View whose media is paused and resumed; shared by the vconf callback, the timer tick and
        /// both monitor calls, and null when nothing is monitored.
        /// </summary>
        private VPFlexibleViewBase focusedView = null;
        private Timer blockMediaTimer = null;

        private StopAutoPlay()
        {
            if (VPGUIDef.IS_ROLLABLE)
            {
                FSLogger.InfoC("Add Vconf");
                Vconf.NotifyKeyChanged(VPGUIDef.VCONF_POWER_ANIMATION, OnVconfPowerAnimation);
                // Created with no interval, because OnVconfPowerAnimation sets the real delay
                // before each start; on non-rollable devices it stays null.
                blockMediaTimer = new Timer(0);
                blockMediaTimer.Tick += (object source, Timer.TickEventArgs e) =>
                {
                    if (focusedView == null)
                    {
                        FSLogger.InfoC("focused view is null");
                        return false;
                    }

                    blockMediaTimer.Stop();

                    // Resumes only if focus is still on an auto-play tile of this view or on the
                    // view's own entity; otherwise the view is dropped so later callbacks ignore
                    // it.
                    if (focusedView.IsAutoPlayTabTile(CurrentState.FocusedTile) ||
                        CurrentState.FocusedTile?.ID == focusedView.MyEntity?.ID)
                    {
                        if (focusedView.IsVisible())
                        {
                            FSLogger.InfoC("Start Media");
                            AutoTuneTimeManager.GetInstance().ResetPreviousFocusedId();
                            OnFocused();
                        }
                        else
                        {
                            focusedView = null;
                        }
                    }
                    else
                    {
                        focusedView = null;
                    }
                    return false;
                };
            }
        }
        ~StopAutoPlay()
        {
            if (VPGUIDef.IS_ROLLABLE)
            {
                FSLogger.InfoC("Remove Vconf");
                Vconf.IgnoreKeyChanged(VPGUIDef.VCONF_POWER_ANIMATION, OnVconfPowerAnimation);
            }
            EraseUtil.DisposeAndEraseTimer<Timer>(ref blockMediaTimer);
        }

        public void StartMonitorRollable(VPFlexibleViewBase view)
        {
            if (VPGUIDef.IS_ROLLABLE == false)
            {
                FSLogger.InfoC("skip");
                return;
            }
            focusedView = view;

            // A running timer means the delay after a power animation has not ended, so the newly
            // monitored view is paused now and the tick resumes it later.
            if (blockMediaTimer.IsRunning())
            {
                FSLogger.InfoC("blockMediaTimer is Running");
                OnUnfocused();
            }
            FSLogger.InfoC("Set monitor : %s1", focusedView?.ClassID);
        }

        public void StopMonitorRollable(VPFlexibleViewBase view)
        {
            if (VPGUIDef.IS_ROLLABLE == false)
            {
                FSLogger.InfoC("skip");
                return;
            }

            // Only the currently monitored view, matched by ClassID, may clear it, so a late call
            // from a previously focused view does nothing.
            if (focusedView?.ClassID != view.ClassID)
            {
                FSLogger.InfoC("ignore previous view");
                return;
            }

            // While the delay runs the view is kept, so the tick can decide whether to resume or
            // drop it.
            if (blockMediaTimer  == null || ! blockMediaTimer.IsRunning())
            {
                FSLogger.InfoC("Stop monitor : %s1", focusedView?.ClassID);
                focusedView = null;
            }
        }
        private void OnUnfocused()
        {
            FSLogger.InfoC("");
            // Virtual screen views use their own unfocus handler; other views get
            // OnUnfocused(false, true).
            if (focusedView is VPVirtualScreenView vv)
            {
                vv.m_OnUnfocused();
            }
            else
            {
                focusedView.OnUnfocused(false, true);
            }
        }

        private void OnFocused()
        {
            FSLogger.InfoC("");
            if (focusedView is VPVirtualScreenView vv)
            {
                vv.m_OnFocused();
            }
            else
            {
                focusedView.OnFocused(true);
            }
        }

        private void OnVconfPowerAnimation(IntPtr node, IntPtr userData)
        {
            // Copies the native vconf node into a managed struct to read its integer value.
            VconfKeyNode pNode = Marshal.PtrToStructure<VconfKeyNode>(node);
            FSLogger.InfoC("power animation status : %d1", pNode.intValue);

            if (focusedView == null)
            {
                FSLogger.InfoC("focsuedView is null");
                if (pNode.intValue == 0)
                {
                    int opacityOnStandby;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.IntKeyOpacityOnStandby, out opacityOnStandby);
                    // With no view yet, the timer is armed only when the opacity-on-standby
                    // setting is 1, so a view monitored during the delay is paused by
                    // StartMonitorRollable and resumed by the tick.
                    if (opacityOnStandby == 1)
                    {
                        FSLogger.DebugC("Set blockMediaTimer at null case");
                        int xmldata_upwardDelayTime = Config.system_info.GetCustomInt(VPGUIDef.VDFMS_UPWARD_RENDERING_TIME);
                        // The custom value is scaled by 100 into the timer interval, e.g. 5 gives
                        // 500; calling Stop before Start restarts the countdown from zero.
                        blockMediaTimer.Interval = (uint) (xmldata_upwardDelayTime*100);
                        blockMediaTimer.Stop();
                        blockMediaTimer.Start();
                    }
                }
                return;
            }
            if (pNode.intValue == 1)
            {
                OnUnfocused();
            }
            else if (pNode.intValue == 0)
            {
                int xmldata_upwardDelayTime = Config.system_info.GetCustomInt(VPGUIDef.VDFMS_UPWARD_RENDERING_TIME);
                blockMediaTimer.Interval = (uint)(xmldata_upwardDelayTime * 100);
                blockMediaTimer.Stop();
                blockMediaTimer.Start();
                // Media stays paused until the tick calls OnFocused after the delay.
                OnUnfocused();
            }
        }
    }
}
