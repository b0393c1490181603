/*
 * Tracks which input device the user last used. The value is seeded from the cursor manager at
 * construction and then follows the platform's input-device-changed event. Listeners get a
 * parameterless InputDeviceChanged notice, then read CurrentInputDevice or call
 * CheckInputDeviceRemoteKey to learn the new device.
 */
using System;
using Tizen.TV.Application.Window;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    public class FSInputDeviceManager : Singleton<FSInputDeviceManager>
    {
        public event Action InputDeviceChanged = null;
#region Device
        /// <summary>
        /// Static, so every instance reads and overwrites the same value; each construction reseeds
        /// it and adds one more event subscription.
        /// </summary>
        static CursorMgrUtilExtension.DevClass inputDevice;
        public FSInputDeviceManager()
        {
            inputDevice = CursorMgrUtilExtension.Instance.CursorManagerGetLastInputDevice();
            InputDeviceManager.Instance.InputDeviceChangedEvent += InputDeviceChangedEvent;
        }

        public CursorMgrUtilExtension.DevClass CurrentInputDevice
        {
            get => inputDevice;
            private set
            {
                if (inputDevice != value)
                {
                    FSLogger.InfoC("inputDevice : %s1 to %s2", FSLogger.GetEnumName(inputDevice), FSLogger.GetEnumName(value));

                    inputDevice = value;
                    InputDeviceChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// WSCouchView 밑에 ViewLogic 전반에서 사용하게 될 리모컨 입력 여부 조사기
        /// </summary>
        /// <returns>리모컨이 입력 장치면 참</returns>
        public bool CheckInputDeviceRemoteKey()
        {
            return inputDevice == CursorMgrUtilExtension.DevClass.Remote || inputDevice == CursorMgrUtilExtension.DevClass.FrontRemote;
        }

        private void InputDeviceChangedEvent(object sender, InputDeviceChangedEventArgs e)
        {
            // Events with no args or no current device are ignored, and the last known device is
            // kept.
            if (e?.CurrentInputDevice != null)
            {
                CurrentInputDevice = e.CurrentInputDevice;
            }

        }
#endregion
    }
}
