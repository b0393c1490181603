/*
 * Wraps vconf integer access with logging and a boolean result, and watches two keys for changes
 * that shut the player down. RegisterVconfKey attaches one static callback to both keys. That
 * callback reads the changed node's name and value. It sends the exit event when the usage mode
 * becomes 0 or the internal demo menu becomes DEMO_MENU_OFF.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.System;

namespace Tizen.TV.App.DemoPlayer
{
    internal static class DemoConfig
    {
        public static bool SetConfigInt(string key, int value)
        {
            // Vconf reports failure with a nonzero return, which becomes false here.
            if (Vconf.SetInt(key, value) != 0)
            {
                DemoLog.Warn("set vconf value failed,key = " + key + ",value = " + value);
                return false;
            }
            DemoLog.Info("key = " + key + ",value = " + value);
            return true;
        }

        public static bool GetConfigInt(string key, out int value)
        {
            // On failure, value holds whatever Vconf.GetInt wrote to it, so callers must check the
            // result before using it.
            if (Vconf.GetInt(key, out value) != 0)
            {
                DemoLog.Warn("get vconf value failed,key = " + key + ",value = " + value);
                return false;
            }
            DemoLog.Info(" key = " + key + ",value = " + value);
            return true;
        }

        /// <summary>
        /// Kept so the registered callback is not collected.
        /// </summary>
        private static readonly Vconf.VconfCallBack VconfChangedCallback = OnVconfValueChanged;

        /// <summary>
        /// Listens to the usage mode and the demo menu, which end the player (OnVconfValueChanged).
        /// </summary>
        public static void RegisterVconfKey()
        {
            Vconf.NotifyKeyChanged(DemoCommon.DEMO_USAGE_MODE, VconfChangedCallback, IntPtr.Zero);
            Vconf.NotifyKeyChanged(DemoCommon.INTERNAL_DEMO_MENU_TYPE, VconfChangedCallback, IntPtr.Zero);
        }

        private static void OnVconfValueChanged(IntPtr keyNode, IntPtr userData)
        {
            try
            {
                // Copies the native key node into a managed struct so its name and integer value
                // can be read.
                VconfKeyNode node = Marshal.PtrToStructure<VconfKeyNode>(keyNode);
                string name = Vconf.KeynodeGetName(ref node);

                DemoLog.Info("Vconf value changed on " + name);

                if (name == DemoCommon.DEMO_USAGE_MODE)
                {
                    if (Vconf.KeynodeGetInt(ref node) == 0)
                    {
                        DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER);
                    }
                }
                else if (name == DemoCommon.INTERNAL_DEMO_MENU_TYPE)
                {
                    // DEMO_MENU_OFF is -1; any other menu value, including DEMO_MENU_ALL (0),
                    // keeps the player running.
                    if (DemoCommon.DEMO_MENU_OFF == Vconf.KeynodeGetInt(ref node))
                    {
                        DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged here instead of escaping into the native code that invoked
                // the callback.
                DemoLog.Error(e.ToString());
            }

        }
    }
}
