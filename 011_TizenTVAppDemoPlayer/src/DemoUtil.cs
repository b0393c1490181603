/*
 * Stateless device helpers. They map remote-control key names to key types, read platform feature
 * values, toggle the TV speaker route, disable or restore settings menu items for this package,
 * and store the playback status in config. The only shared data is a read-only key table. Both
 * feature reads catch any exception and return false, so a missing or unreadable value counts as
 * feature off. SelectSoundSpeaker does nothing unless the platform getter reports success.
 */
using System.Collections.Generic;
using Tizen.TV.Service.Settings;
using Tizen.TV.System;
using Tizen.TV.Multimedia;
using Config = Tizen.TV.System.Config;

namespace Tizen.TV.App.DemoPlayer
{
    internal static class DemoUtil
    {
        /// <summary>
        /// Several key names can map to one action, for example "Left" and "XF86PreviousChapter"
        /// both give previous. Lookup uses the default comparer, so names are case-sensitive.
        /// </summary>
        private static readonly Dictionary<string, DemoCommon.ENDEMO_KEY_TYPE> RemoconKeyTable = new Dictionary<string, DemoCommon.ENDEMO_KEY_TYPE>
            {
                { "XF86Back", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_BACK },
                { "Return", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_OK },
                { "Up", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_UP },
                { "Down", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_DOWN },
                { "XF86AudioRewind", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_REWIND },
                { "XF86AudioNext", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_FORWARD },
                { "XF86AudioPlay", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_PLAY },
                { "XF86AudioPause", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_PAUSE },
                { "XF86AudioStop", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_STOP },
                { "XF86PlayBack", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_PLAYBACK },
                { "XF86PlayBackGame", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_PLAYBACK_GAME },
                { "Left", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_PREVIOUS },
                { "XF86PreviousChapter", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_PREVIOUS },
                { "Right", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_NEXT },
                { "XF86NextChapter", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_NEXT },
                { "XF86More", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_COLOR },
                { "XF86Color", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_COLOR },
                { "XF86PanelEnter", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_PANEL_ENTER },
                { "XF86RaiseChannel", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_CHANNEL_UP },
                { "XF86LowerChannel", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_CHANNEL_DOWN },
                { "XF86ChannelGuide", DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_CHANNEL_GUIDE },
            };

        /// <summary>
        /// Names not in the table give DEMO_KEY_UNKNOWN. A null name makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public static DemoCommon.ENDEMO_KEY_TYPE GetKeyType(string strKeyName)
        {
            if (RemoconKeyTable.TryGetValue(strKeyName, out DemoCommon.ENDEMO_KEY_TYPE KeyType))
            {
                return KeyType;
            }

            return DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_UNKNOWN;
        }
        public static bool IsShowDisclaimer()
        {
            try
            {
                // Any exception from the platform read is logged and read as false.
                return Config.system_info.GetCustomBoolean("com.quavilor/featureconf/internal_demo_player.show_disclaimer");
            }
            catch(global::System.Exception e)
            {
                DemoLog.Error(e.Message.ToString());
            }
            return false;
        }
        public static bool IsDirectBacklightModel()
        {
            try
            {
                // The integer capability becomes a bool: 0 gives false and any nonzero value, for
                // example 2, gives true.
                return global::System.Convert.ToBoolean(Config.system_info.GetInt(Config.SystemInfoKeye.EDO_CAPA_BACKLIGHT_TYPE));
            }
            catch (global::System.Exception e)
            {
                DemoLog.Error(e.Message.ToString());
            }
            return false;
        }

        public static void SelectSoundSpeaker()
        {
            Multimedia.SoundTvOutputRoute eSpeakerSelection = Multimedia.SoundTvOutputRoute.Unknown;
            // The route changes only when the getter returns None. On any other error code nothing
            // changes.
            if(Multimedia.Audio.SoundManagerGetSpeakerSelection(ref eSpeakerSelection) == (int)Multimedia.SoundManagerError.None)
            {
                DemoLog.Info("SpeakerSelection = " + eSpeakerSelection.ToString());
                // Toggles the route: Unknown becomes Dual_SpeakerR and any other route becomes
                // Unknown. Starting from Unknown, two calls bring the route back to Unknown.
                if(eSpeakerSelection == Multimedia.SoundTvOutputRoute.Unknown)
                {
                    Multimedia.Audio.SoundManagerSetSpeakerSelection(Multimedia.SoundTvOutputRoute.Dual_SpeakerR);
                }
                else
                {
                    Multimedia.Audio.SoundManagerSetSpeakerSelection(Multimedia.SoundTvOutputRoute.Unknown);
                }
            }
        }

        /// <summary>
        /// With the default of true, items are disabled. Passing false restores them.
        /// </summary>
        public static void SetMenuItems(bool bDisable = true)
        {
            DemoLog.Info(bDisable ? "Disable Menu Items" : "Enable Menu Items");
            if (bDisable)
            {
                try
                {
                    // The array's length is passed explicitly with the list, and the disabled
                    // items are registered under this package's name.
                    string[] MenuitemList = { "pip", "picturesize", "broadcasting","game-mode", "delete-contents-list", "tools-demo-update", "tools-picture-demo"  };
                    Tizen.TV.Service.Settings.Settings.DisableItemsByList(MenuitemList, MenuitemList.Length, DemoCommon.DEMO_PACKAGE_NAME);
                }
                catch (global::System.Exception e) { DemoLog.Error(e.Message.ToString()); }
            }
            else
            {
                // Restores by package name instead of by list, so it undoes whatever was disabled
                // under that name. Unlike the disable branch, no exception is caught here.
                Tizen.TV.Service.Settings.Settings.RemoveDisabledItemsByAppname(DemoCommon.DEMO_PACKAGE_NAME);
            }
        }

        public static void SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS EnPlayBackStatus)
        {
            DemoLog.Info($"PlayBack Status = {EnPlayBackStatus}");
            // The enum is stored as its integer value, so whatever reads it back must convert the
            // number to the enum.
            DemoConfig.SetConfigInt(DemoCommon.DEMO_PLAYBACK_STATUS, global::System.Convert.ToInt32(EnPlayBackStatus));
        }
    }
}
