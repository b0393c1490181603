/*
 * Produces the sleep timer's localized label and its serialized preview JSON, either from a fixed
 * preset or from a count of remaining minutes. Both Data overloads fill a fresh ResourcePreview
 * with the same title, dim flag and default focused animation range, then set subtitle, icons and
 * frame counts before serializing. The preset overload returns an empty string instead of JSON for
 * an undefined enum value.
 */
using System;
using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// @brief ResourceSleepTimer Class
    /// @description ResourceSleepTimer Sub class
    /// </summary>
    public sealed class ResourceSleepTimer
    {
        /// <summary>
        /// Enum for sleep timer text type.
        /// </summary>
        public enum TextType
        {
            SetupSleepTimer
        }

        /// <summary>
        /// Enum for sleep timer UI type.
        /// </summary>
        public enum UIType
        {
            Timer30,
            Timer60,
            Timer120,
            Timer180,
            TimerOff
        }

        /// <summary>
        /// Only SetupSleepTimer has a case, so any other value, which can only come from a cast
        /// outside the enum's range, is logged and yields an empty string rather than null.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.SetupSleepTimer:
                    return ResourceSettingHelper.Text("TV_SID_EDEN_SETUP_OFF_TIMER"); // Sleep Timer

                default:
                    FSLogger.DebugC("Wrong type !!! : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(type));
                    break;
            }
            return "";
        }

        /// <summary>
        /// Builds the preview for a preset choice; flagDim is copied into extension.dim, and each
        /// branch sets the focused and unfocused icons to the same animation file.
        /// </summary>
        public static string Data(UIType type, bool flagDim)
        {
            var dataCss = new ResourcePreview();
            dataCss.extension.dim = flagDim;
            dataCss.title = ResourceSettingHelper.Text("SID_SLEEP_TIMER");
            // The 60 to 119 focused range is a default shared by every preset; TimerOff overwrites
            // it inside the switch, so these lines must stay ahead of it.
            dataCss.extension.focused_icon_animation_start_index = 60;
            dataCss.extension.focused_icon_animation_end_index = 119;

            switch (type)
            {
                case UIType.Timer30:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("TV_SID_30_MIN"); // 30 min
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/54_sleeptimer_On.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/54_sleeptimer_On.json");
                        // Timer30 alone starts on frame 30 while the hour presets start on 0,
                        // matching remainTime % 60 in the other overload: 30 % 60 = 30, 60 % 60 =
                        // 0, 180 % 60 = 0.
                        dataCss.extension.unfocused_icon_index = 30;
                        // Each preset's frame count is its minutes plus one (31, 61, 121, 181),
                        // the same rule the remaining-time overload applies as remainTime + 1.
                        dataCss.extension.focused_icon_animation_count = 31;
                        break;
                    }

                case UIType.Timer60:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("TV_SID_60_MIN"); // 60 min
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/54_sleeptimer_On.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/54_sleeptimer_On.json");
                        dataCss.extension.unfocused_icon_index = 0;
                        dataCss.extension.focused_icon_animation_count = 61;
                        break;
                    }

                case UIType.Timer120:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("TV_SID_120_MIN"); // 120 min
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/54_sleeptimer_On.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/54_sleeptimer_On.json");
                        dataCss.extension.unfocused_icon_index = 0;
                        dataCss.extension.focused_icon_animation_count = 121;
                        break;
                    }

                case UIType.Timer180:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("TV_SID_180_MIN"); // 180 min
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/54_sleeptimer_On.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/54_sleeptimer_On.json");
                        dataCss.extension.unfocused_icon_index = 0;
                        dataCss.extension.focused_icon_animation_count = 181;
                        break;
                    }

                // Off switches to a separate animation file and replaces the shared 60 to 119
                // range with 1 to 60 over 60 frames, resting unfocused on frame 0.
                case UIType.TimerOff:
                    {
                        dataCss.subtitle = ResourceSettingHelper.Text("COM_SID_SECURITY_OFF"); // Off
                        dataCss.extension.unfocused_icon_index = 0;
                        dataCss.extension.focused_icon_animation_start_index = 1;
                        dataCss.extension.focused_icon_animation_end_index = 60;
                        dataCss.extension.focused_icon_animation_count = 60;
                        dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/55_sleeptimer_Off.json");
                        dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/55_sleeptimer_Off.json");
                        break;
                    }

                // Reached only for a value outside the five defined members; returning here skips
                // serialization, so the caller gets an empty string, not JSON.
                default:
                    {
                        FSLogger.DebugC("Wrong type !!! : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(type));
                        return "";
                    }
            }

            return JsonSerializer.Serialize(dataCss);
        }

        public static string Data(int remainTime, bool flagDim)
        {
            var dataCss = new ResourcePreview();
            dataCss.extension.dim = flagDim;
            dataCss.title = ResourceSettingHelper.Text("SID_SLEEP_TIMER");
            // The minute count goes into the localized text through string.Format, so that text's
            // placeholders may refer only to index 0 or Format throws.
            dataCss.subtitle = string.Format(ResourceSettingHelper.Text("TV_SID_MIX_MIN_REMANING"), remainTime.ToString());
            // The remainder keeps the starting frame within 0 to 59 for non-negative input; for
            // example, 95 minutes gives 95 % 60 = 35.
            int unfocusIconIndex = remainTime % 60;
            dataCss.extension.unfocused_icon_index = unfocusIconIndex;
            dataCss.extension.focused_icon_animation_start_index = 60;
            dataCss.extension.focused_icon_animation_end_index = 119;
            dataCss.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/54_sleeptimer_On.json");
            dataCss.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/54_sleeptimer_On.json");
            // With 95 minutes left this gives 96 frames, the same minutes-plus-one rule the
            // presets hard-code.
            dataCss.extension.focused_icon_animation_count = remainTime + 1;

            return JsonSerializer.Serialize(dataCss);
        }
    }
}
