/*
 * Drives panel rotation through one shared instance. Initialize creates the display rotator and a
 * virtual key device only when rotation is supported, and subscribes to the rotator's status
 * changes. The status handler keeps PanelRotating in step with the rotator: a request or start
 * raises it, and completion, failure or no support clears it. SendRotationVirtualKey sends the
 * rotation key only while no rotation is in progress. Otherwise it arms a timer whose OnDemoTimer
 * callback retries the send, so requests wait until the panel settles. Destroy unsubscribes and
 * releases the virtual key device.
 */
using System;

namespace Tizen.TV.App.DemoPlayer
{
    internal class DemoAutoRotation : DemoTimer
    {
        /// <summary>
        /// Set when a key is sent or when the rotator reports RequestChange or ChangeStarted; the
        /// status handler clears it on ChangeDone or a failure status.
        /// </summary>
        public bool PanelRotating { get; private set; } = false;

        private Tizen.TV.System.DisplayRotator.DisplayRotator PanelRotator = null;
        private Tizen.TV.Application.Window.VirtualKey VirtualInputDevice = null;

        /// <summary>
        /// Created when the type is loaded; the private constructor leaves GetInstance as the only
        /// way to reach it.
        /// </summary>
        private static DemoAutoRotation SingletonInstance = new DemoAutoRotation();
        private DemoAutoRotation()
        {
        }

        public static DemoAutoRotation GetInstance()
        {
            return SingletonInstance;
        }

        public void Initialize()
        {
            DemoLog.Info();
            try
            {
                // When rotation is not supported both fields stay null, so IsSupportRotator
                // returns false.
                if (Tizen.TV.System.DisplayRotator.DisplayRotator.IsSupported)
                {
                    PanelRotator = new Tizen.TV.System.DisplayRotator.DisplayRotator();
                    PanelRotator.DataUpdated += DisplayRotatorStatusUpdated;

                    VirtualInputDevice = new Tizen.TV.Application.Window.VirtualKey("DEMO_PLAYER_VIRTUAL_DEVICE");
                }
            }
            catch (Exception e)
            {
                DemoLog.Error(e.Message);
            }
        }

        public void Destroy()
        {
            try
            {
                if (PanelRotator != null)
                {
                    PanelRotator.DataUpdated -= DisplayRotatorStatusUpdated;
                }

                if (VirtualInputDevice != null)
                {
                    VirtualInputDevice.Dispose();
                }

            }
            catch (Exception e)
            {
                DemoLog.Error(e.Message);
            }
        }

        public bool IsSupportRotator()
        {
            try
            {
                if (PanelRotator != null)
                {
                    DemoLog.Info($"current rotator status : {PanelRotator.Status.ToString()}");

                    // Relies on the numeric order of DisplayRotatorStatus: ChangeDone and every
                    // status declared after it count as supported.
                    if (PanelRotator.Status >= Tizen.TV.System.DisplayRotator.DisplayRotatorStatus.ChangeDone)
                    {
                        DemoLog.Info("TV Support Rotation");
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                DemoLog.Error(e.Message);
            }

            DemoLog.Info("TV does not support rotation");
            return false;
        }

        public void SendRotationVirtualKey()
        {
            DemoLog.Info();

            // While a rotation is in progress this request goes to the timer, which calls back
            // here until PanelRotating clears.
            if (PanelRotating)
            {
                AddTimer(ENDEMO_TIMER_ID.DEMO_TIMER_PANEL_OTATION_DELAY);
            }
            else
            {
                PanelRotating = true;
                // The flag is raised before sending, so a second call that arrives before the
                // rotator's first status event is deferred instead of sending another key.
                VirtualInputDevice.Send(569);
                // Drops any retry armed by an earlier deferred call, now that the key has been
                // sent.
                DeleteTimer(ENDEMO_TIMER_ID.DEMO_TIMER_PANEL_OTATION_DELAY);
            }
        }

        protected override bool OnDemoTimer(object source, EventArgs e, ENDEMO_TIMER_ID TimerID)
        {
            DemoLog.Info();
            SendRotationVirtualKey();
            return true;
        }

        private void DisplayRotatorStatusUpdated(object sender, Tizen.TV.System.DisplayRotator.DisplayRotatorDataUpdatedEventArgs EventArgs)
        {
            Tizen.TV.System.DisplayRotator.DisplayRotatorStatus enRotatorStatus = EventArgs.Status;

            // Any status not listed here leaves PanelRotating unchanged.
            switch (enRotatorStatus)
            {
                case Tizen.TV.System.DisplayRotator.DisplayRotatorStatus.NotSupported:
                case Tizen.TV.System.DisplayRotator.DisplayRotatorStatus.ChangeFailed:
                case Tizen.TV.System.DisplayRotator.DisplayRotatorStatus.Unknown:
                    DemoLog.Info("TV Does Not Support Rotation");
                    PanelRotating = false;
                    break;

                case Tizen.TV.System.DisplayRotator.DisplayRotatorStatus.ChangeDone:
                    DemoLog.Info("TV Rotation Done");
                    PanelRotating = false;
                    break;

                case Tizen.TV.System.DisplayRotator.DisplayRotatorStatus.ChangeStarted:
                case Tizen.TV.System.DisplayRotator.DisplayRotatorStatus.RequestChange:
                    PanelRotating = true;
                    break;
            }
        }
    }

}
