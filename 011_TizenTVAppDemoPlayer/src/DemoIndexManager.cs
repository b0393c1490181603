/*
 * Holds the current demo menu index and persists it under one of two config keys, chosen by
 * whether content is internal or on USB. For internal content, a 4-byte struct packs landscape
 * index, portrait index and rotation request into the bytes of one int, and that int is what is
 * saved. USB content uses a plain int. InitIndexManager loads the packed value, then
 * InitDemoMenuIndex picks the portrait or landscape byte from the window orientation. Both depend
 * on DemoDeviceManager's folder type being set first.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.App.DemoPlayer
{
    /// <summary>
    /// Explicit layout overlays the four byte fields on DemoMenuIndex at offset 0, so they share
    /// its storage. Which byte is which follows platform byte order. On little-endian, landscape 2
    /// and portrait 5 give DemoMenuIndex 2 + 5*256 = 1282.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    struct stDemoMenuItem
    {
        [FieldOffset(0)]
        //landscape Index
        byte LandscapeIndex;
        //protrait Index
        [FieldOffset(1)]
        byte PortraitIndex;
        //rotation Request
        [FieldOffset(2)]
        byte RotationRequest;
        //reserved
        [FieldOffset(3)]
        byte ReservedField;

        [FieldOffset(0)]
        int DemoMenuIndex;

        /// <summary>
        /// C# makes a struct constructor assign every field. DemoMenuIndex is assigned last, so its
        /// bytes overwrite the four zeros and MenuIndex is the result.
        /// </summary>
        public stDemoMenuItem(int MenuIndex)
        {
            LandscapeIndex = 0;
            PortraitIndex = 0;
            RotationRequest = 0;
            ReservedField = 0;
            DemoMenuIndex = MenuIndex;
        }

        /// <summary>
        /// Byte fields keep only the low 8 bits of iValue, so 300 becomes 44. The reserved case
        /// always writes 0 and ignores iValue. The default case, and any unknown mode, replaces all
        /// four bytes at once. The packed int is returned after the change.
        /// </summary>
        public int SetValue(DemoCommon.ENDEMO_MENU_MODE enMenuItem, int iValue)
        {
            switch (enMenuItem)
            {
                case DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_LANDSCAPE:
                    LandscapeIndex = (byte)iValue;
                    break;
                case DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_PORTRAIT:
                    PortraitIndex = (byte)iValue;
                    break;
                case DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_ROTATION_REQUEST:
                    RotationRequest = (byte)iValue;
                    break;
                case DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_RESERVED:
                    ReservedField = 0;
                    break;
                case DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_DEFAULT:
                default:
                    DemoMenuIndex = iValue;
                    break;
            }
            return DemoMenuIndex;
        }

        public int GetValue(DemoCommon.ENDEMO_MENU_MODE enMenuItem)
        {
            switch (enMenuItem)
            {
                case DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_LANDSCAPE:
                    return LandscapeIndex;
                case DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_PORTRAIT:
                    return PortraitIndex;
                case DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_ROTATION_REQUEST:
                    return RotationRequest;
                case DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_RESERVED:
                    // Returns a constant 0 rather than reading the reserved byte.
                    return 0;
                case DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_DEFAULT:
                default:
                    return DemoMenuIndex;
            }
        }
    }

    class DemoIndexManager
    {
        private int CurMenuIndex = 0;
        /// <summary>
        /// A mutable struct held in a non-readonly field, so SetValue changes it in place. Making
        /// the field readonly would send each SetValue to a copy and lose the change.
        /// </summary>
        private stDemoMenuItem DemoMenuItem = new stDemoMenuItem(0);

        public void InitIndexManager()
        {
            int iIndex = 0;
            // USB mode loads nothing here; its index is read directly in InitDemoMenuIndex.
            if (DemoDeviceManager.GetInstance().InternalDemoContent())
            {
                DemoConfig.GetConfigInt(DemoCommon.INTERNAL_DEMO_MENU_TYPE, out iIndex);
                DemoMenuItem.SetValue(DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_DEFAULT, iIndex);
            }
        }

        public void InitDemoMenuIndex()
        {
            if (DemoDeviceManager.GetInstance().InternalDemoContent())
            {
                if (DemoWindowManager.GetInstance().IsPortraitMode())
                {
                    CurMenuIndex = DemoMenuItem.GetValue(DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_PORTRAIT);
                }
                else
                {
                    CurMenuIndex = DemoMenuItem.GetValue(DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_LANDSCAPE);
                }
            }
            else
            {
                // The stored USB value goes straight into CurMenuIndex, whatever the orientation.
                DemoConfig.GetConfigInt(DemoCommon.USB_DEMO_MENU_TYPE, out CurMenuIndex);
            }
            DemoLog.Info("CurMenuIndex = " + CurMenuIndex);
        }

        public void SetDemoMenuIndex(int iValue, DemoCommon.ENDEMO_MENU_MODE enMenuItem = DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_DEFAULT)
        {
            DemoLog.Info(enMenuItem.ToString() + " ,iValue = " + iValue);
            if (DemoDeviceManager.GetInstance().InternalDemoContent())
            {
                // One byte (or the whole int, for the default mode) is changed, then the full
                // packed int is saved, so all orientation indexes persist together.
                DemoMenuItem.SetValue(enMenuItem, iValue);
                DemoConfig.SetConfigInt(DemoCommon.INTERNAL_DEMO_MENU_TYPE, DemoMenuItem.GetValue(DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_DEFAULT));

                // Rotation-request, reserved and default updates change the stored value but leave
                // CurMenuIndex as it was.
                if ((DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_PORTRAIT == enMenuItem) || (enMenuItem == DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_LANDSCAPE))
                {
                    CurMenuIndex = iValue;
                }

            }
            else
            {
                // USB mode ignores enMenuItem and treats every call as setting the single index.
                DemoConfig.SetConfigInt(DemoCommon.USB_DEMO_MENU_TYPE, iValue);
                CurMenuIndex = iValue;
            }
        }

        public int GetDemoMenuIndex(DemoCommon.ENDEMO_MENU_MODE enMenuItem)
        {
            DemoLog.Info(enMenuItem.ToString());
            if (DemoDeviceManager.GetInstance().InternalDemoContent())
            {
                return DemoMenuItem.GetValue(enMenuItem);
            }
            else
            {
                // USB content has no per-orientation values, so every mode returns the same
                // current index.
                return CurMenuIndex;
            }
        }

        public int GetCurMenuIndex()
        {
            DemoLog.Info("CurMenuIndex = " + CurMenuIndex);

            return CurMenuIndex;
        }


    }
}
