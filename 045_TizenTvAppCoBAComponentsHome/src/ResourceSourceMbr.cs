/*
 * Maps activity modes to icon paths. activityModeResourceTable keys each MbrActivityMode by its
 * name and stores focused and unfocused icon names with no third value; GetActivityModeResource
 * resolves the entry for one mode into full paths.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static partial class ResourceSource
    {
        /// <summary>
        /// Every combined home-theater mode (HTSOut, HTSIn, STBHTS, BDHTS, OTTHTS, GAMEHTS) uses
        /// the home theater icon; only STB, BD, OTT and GAME have their own. The third column is
        /// null in every row.
        /// </summary>
        private static readonly Dictionary<string, Tuple<string, string, string>> activityModeResourceTable = new Dictionary<string, Tuple<string, string, string>>()
        {
            // focus_icon, unfocus_icon, bgcolor
            { MbrActivityMode.STB.ToString(),           new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_cablebox.svg", PRINCIPLE_PATH + "i_icon_device_m_cablebox.svg", null)},
            { MbrActivityMode.BD.ToString(),            new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_blueray.svg", PRINCIPLE_PATH + "i_icon_device_m_blueray.svg", null)},
            { MbrActivityMode.HTSOut.ToString(),        new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", null)},
            { MbrActivityMode.HTSIn.ToString(),         new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", null)},
            { MbrActivityMode.STBHTS.ToString(),        new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", null)},
            { MbrActivityMode.BDHTS.ToString(),         new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", null)},
            { MbrActivityMode.OTT.ToString(),           new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_streamingmediaplayer.svg", PRINCIPLE_PATH + "i_icon_device_m_streamingmediaplayer.svg", null)},
            { MbrActivityMode.OTTHTS.ToString(),        new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", null)},
            { MbrActivityMode.GAME.ToString(),          new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_gamepad.svg", PRINCIPLE_PATH + "i_icon_device_m_gamepad.svg", null)},
            { MbrActivityMode.GAMEHTS.ToString(),       new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", null)}
        };

        /// <summary>
        /// Returns the focused, unfocused and third paths; the third is always null because
        /// ResourcePath returns null for a null name. A mode missing from the table, reachable only
        /// by casting an undeclared number, sets info to null after logging.
        /// </summary>
        public static void GetActivityModeResource( MbrActivityMode modeType,
                                                    out Tuple<string, string, string> info)
        {
            try
            {
                info = new Tuple<string, string, string>(
                            ResourcePath(activityModeResourceTable[modeType.ToString()].Item1),
                            ResourcePath(activityModeResourceTable[modeType.ToString()].Item2),
                            ResourcePath(activityModeResourceTable[modeType.ToString()].Item3));
            }
            catch (global::System.Collections.Generic.KeyNotFoundException e)
            {
                FSLogger.InfoC("KeyNotFoundException : " + e.Message);
                info = null;
                return;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                info = null;
                return;
            }
            return;
        }
    }
}
