/*
 * Turns a live TV input source into short text labels, and records which screen element launched
 * TV Plus by storing a caller string in config. The caller string is a fixed suffix per caller
 * type. The promotion and preview types already carry the "discover" prefix in the table. The
 * launcher and recent types get "foryou" or "discover" when they are set.
 */
using Tizen.TV.Service.CoBA.Common;
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class LiveTVKPI
    {
        public enum TVPlusCallerType
        {
            Launcher,       // "_launcher_tile"
            RecentClick,    // "_recent_click"
            RecentAutoTune, // "_recent_auto"
            PromotionClick, // "_promotion_row_click"
            PromotionAutoTune,// "_promotion_row_auto"
            HomeTabPreviewClick,// "_preview_row_click"
            OnNowClick,         // "live_on_now_click"
            OnNowAutoTune,      // "live_on_now_auto"
            LiveTabPreviewClick,// "live_ug_row_click"
        }

        private static string PREFIX_FORYOU     = "foryou";
        private static string PREFIX_DISCOVER   = "discover";

        /// <summary>
        /// Launcher and recent entries have no prefix here because SetTVPlusCallerValue adds it. On
        /// Now and live tab entries are used unchanged.
        /// </summary>
        private static Dictionary<TVPlusCallerType, string> TVPlusCallerValueDic = new Dictionary<TVPlusCallerType, string> {
            {TVPlusCallerType.Launcher, "_launcher_tile"},
            {TVPlusCallerType.RecentClick, "_recent_click"},
            {TVPlusCallerType.RecentAutoTune, "_recent_auto"},
            {TVPlusCallerType.PromotionClick, string.Concat(PREFIX_DISCOVER, "_promotion_row_click")},
            {TVPlusCallerType.PromotionAutoTune, string.Concat(PREFIX_DISCOVER, "_promotion_row_auto")},
            {TVPlusCallerType.HomeTabPreviewClick, string.Concat(PREFIX_DISCOVER, "_preview_row_click")},
            {TVPlusCallerType.OnNowClick, "live_on_now_click"},
            {TVPlusCallerType.OnNowAutoTune, "live_on_now_auto"},
            {TVPlusCallerType.LiveTabPreviewClick, "live_ug_row_click"}
        };

        /// <summary>
        /// RF gives "tuner", TVPlus gives "tvplus", and HDMI, AV and COMP give "stb". Every other
        /// source, RVU included, gives "other".
        /// </summary>
        public static string ContentType(ParamSource source)
        {
            switch (source)
            {
                case ParamSource.RF:
                    return "tuner";
                case ParamSource.TVPlus:
                    return "tvplus";
                case ParamSource.HDMI:
                case ParamSource.AV:
                case ParamSource.COMP:
                    return "stb";
                default:
                    break;
            }
            return "other";
        }

        /// <summary>
        /// Unlike ContentType, this treats RVU as an external input. External inputs get the
        /// display text built from the port and activity index instead of a fixed label. Unmatched
        /// sources give "unknown".
        /// </summary>
        public static string ContentInfo(ParamSource source, int hdmiPort, int mbrIndex)
        {
            switch (source)
            {
                case ParamSource.RF:
                    return "tuner";
                case ParamSource.TVPlus:
                    return "tvplus";
                case ParamSource.HDMI:
                case ParamSource.RVU:
                case ParamSource.AV:
                case ParamSource.COMP:
                    return LiveTVUtil.GetSourceText(source, hdmiPort, mbrIndex, true);
                default:
                    break;
            }
            return "unknown";
        }

        public static void SetTVPlusCallerValue(TVPlusCallerType type)
        {
            // Each declared member has an entry, so this exits only for values cast from outside
            // the enum.
            if (!TVPlusCallerValueDic.ContainsKey(type))
                return;

            string callerDetailValue = TVPlusCallerValueDic[type];

            // check setting UG support
            switch (type)
            {
                case TVPlusCallerType.Launcher:
                case TVPlusCallerType.RecentClick:
                case TVPlusCallerType.RecentAutoTune:
                    // For example, Launcher gives "foryou_launcher_tile" when UG is supported and
                    // "discover_launcher_tile" when it is not.
                    callerDetailValue = (LiveTVUtil.IsUGSupported() ? PREFIX_FORYOU : PREFIX_DISCOVER) + callerDetailValue;
                    break;
            }

            // Each call overwrites the previous caller detail in config.
            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.CALLER_DETAIL, callerDetailValue);
        }

    }
}
