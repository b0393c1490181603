/*
 * Writes channel list usage events as Info lines through Logger, using one shared instance. Each
 * line holds the event name followed by the given texts.
 */
using System;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// The channel lists' usage log (KPI): an event with its texts, written to the log.
    /// </summary>
    public class LogKPI
    {
        public enum Event
        {
            ADD_FAV_CH_LIST,
            ADD_VIRTUAL_CH,
            ADJUSTMENT,
            AddChannelCategoryChange,
            CHANNEL,
            CM_DELETE_VIRTUAL_CHANNEL,
            END_TO_END_TEST_END,
            KPI006_ChDestn,
            MARK_ALL_CHANNELS_DETAILS_EXIT_KEY,
            MARK_ALL_FAVORITES_DETAILS_EXIT_KEY,
            RC_CHANNEL_UP_DOWN_NUMKEY,
            TV_KPI_EVENT_CHMGR_MENU_EXIT,
            UNMARK_ALL_FROM_CHANNEL_LIST_DETAILS_EXIT_KEY,
            UNMARK_ALL_FROM_FAVORITES_DETAILS_EXIT_KEY,
        }

        /// <summary>
        /// Created eagerly with the class, so Instance is never null.
        /// </summary>
        private static readonly LogKPI instance = new LogKPI();

        public static LogKPI Instance
        {
            get { return instance; }
        }

        public void LogKPIEvent(Event kpiEvent, params string[] values)
        {
            // An explicit null array counts as empty. LogKPIEvent(Event.CHANNEL, "5", "up") writes
            // "KPI CHANNEL: 5, up".
            Logger.Info($"KPI {kpiEvent}: {string.Join(", ", values ?? new string[0])}");
        }
    }
}
