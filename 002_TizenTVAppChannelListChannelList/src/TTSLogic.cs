/*
 * Builds the text-to-speech strings for channel list items, category items and the antenna and
 * sort buttons. The static readContentOption field is state shared by every callback.
 * ChannelItemTTSCallback and the button callbacks choose what to speak from it, and after a
 * one-time announcement they set it back to BrowseChannel. Code that sets it must therefore do so
 * before the matching callback runs. On LaunchApp or SwitchView, a channel item's text is prefixed
 * with the category name and the channel count. Instance exposes a single TTSLogic object whose
 * Init and UnInit do nothing.
 */
using System;
using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList.Common;
using SortMode = Tizen.TV.Broadcast.BroadcastAppUtil.SortMode;
using TextResources = Tizen.TV.App.ChannelList.ChannelListTextResources.TextResources;

namespace Tizen.TV.App.ChannelList.ChannelList
{
    internal class TTSLogic : ITTSLogic
    {
        public static TTSLogic Instance
        {
            get { return TTSLogicInstance; }
        }

        public enum ReadContentOption
        {
            LaunchApp,
            SwitchView,
            BrowseChannel,
            SortOrderChange,
            AntennaChange
        };
        /// <summary>
        /// Starts at LaunchApp, so the first channel item that is read also announces the list, its
        /// category and its count. AntennaChange and SortOrderChange are consumed only by the
        /// antenna and sort button callbacks.
        /// </summary>
        public static ReadContentOption readContentOption = ReadContentOption.LaunchApp;

        // c is binding context(null)
        public static string ChannelItemTTSCallback(Tizen.TV.FLUX.Component.Component component, Object c)
        {
            Logger.Debug($"component.BindingContext={component.BindingContext}");
            // An empty string is returned when the bound data is not a ChannelItemData, so nothing
            // is read for that component.
            ChannelItemData item = component.BindingContext as ChannelItemData;
            if (item == null)
            {
                Logger.Error("fail to get BindingContext as ChannelItemData");
                return "";
            }

            ChannelItemData pChannelItem = component.BindingContext as ChannelItemData;

            if (pChannelItem == null)
            {
                Logger.Error("pChannelItem is null");
                return "";
            }

            String channelItemTTS = "";
            // Any recording state other than Idle puts the recording text first.
            if (pChannelItem.Recording != RecordingMode.Idle)
            {
                channelItemTTS += TextResources.Resources.SID_RECORDING;
            }

            // A major number of zero or less drops the whole number part. The minor part is added
            // only when it is positive and not 0xFFFE. For example, Major 7 and Minor 1 give "7",
            // the dash text, then "1", while Minor 0 gives just "7".
            if (pChannelItem.Major > 0)
            {
                channelItemTTS += pChannelItem.Major.ToString();
                if (pChannelItem.Minor > 0 && pChannelItem.Minor != 0xFFFE)
                {
                    channelItemTTS += TextResources.Resources.TV_SID_DASH_TTS;	/* To make it 'ONE-ONE' rather than '1 1' */
                    channelItemTTS += pChannelItem.Minor.ToString();
                }
            }

            // The separator is added even when no number was written, so such text starts with ",
            // " and then the channel name.
            channelItemTTS += ", ";
            channelItemTTS += pChannelItem.ChannelName;
            String currentProgramName = pChannelItem.Title;
            // An empty title adds nothing; otherwise the title is added between separators,
            // leaving a trailing ", ".
            if (currentProgramName.Length > 0)
            {
                channelItemTTS += ", ";
                channelItemTTS += currentProgramName;
                channelItemTTS += ", ";
            }

            String fullString = "";
            Logger.Debug($"readContentOption={readContentOption}");
            // Example: on LaunchApp with 12 channels, the text is the list title, the category,
            // the items string formatted with 12, then the channel text. The option then becomes
            // BrowseChannel, so the next focused item reads only its own channel text.
            // SortOrderChange and AntennaChange return an empty string here and leave the option
            // unchanged.
            switch (readContentOption)
            {
                case ReadContentOption.LaunchApp:
                    fullString += TextResources.Resources.SID_CHANNEL_LIST;
                    fullString += ", ";
                    fullString += GetCategoryName();
                    fullString += ", ";
                    int channelsCount = GetChannelsCount();
                    // The plural format is chosen only when the count is above 1, so counts of 0
                    // and 1 both use the singular format.
                    fullString += String.Format((channelsCount > 1) ? TextResources.Resources.TV_SID_MIX_ITEMS : TextResources.Resources.TV_SID_MIX_ITEM, channelsCount);
                    fullString += ", ";
                    fullString += channelItemTTS;
                    readContentOption = ReadContentOption.BrowseChannel;
                    break;
                case ReadContentOption.SwitchView:
                    fullString += GetCategoryName();
                    fullString += ", ";
                    channelsCount = GetChannelsCount();
                    fullString += String.Format((channelsCount > 1) ? TextResources.Resources.TV_SID_MIX_ITEMS : TextResources.Resources.TV_SID_MIX_ITEM, channelsCount);
                    fullString += ", ";
                    fullString += channelItemTTS;
                    readContentOption = ReadContentOption.BrowseChannel;
                    break;
                case ReadContentOption.BrowseChannel:
                    fullString += channelItemTTS;
                    break;
                case ReadContentOption.SortOrderChange:
                    break;
                default:
                    break;
            }

            Logger.Debug("the Read Message: " + fullString, fullString);

            return fullString;
        }

        public static string CategoryItemTTSCallback(Tizen.TV.FLUX.Component.Component component, Object c)
        {
            Logger.Debug($"component.BindingContext={component.BindingContext}");
            // A binding context that is not a CategoryItem yields an empty string.
            CategoryItem item = component.BindingContext as CategoryItem;
            if (item == null)
            {
                Logger.Error("fail to get BindingContext as CategoryItem");
                return "";
            }

            CategoryItem pCategoryItem = component.BindingContext as CategoryItem;
            Logger.Debug("category=" + pCategoryItem.CategoryName + " " + pCategoryItem.SubcategoryName);

            String Message = "";

            Message += TextResources.Resources.SID_CATEGORY;
            Message += ",";
            Message += pCategoryItem.CategoryName;

            // Only these categories have their subcategory name appended.
            switch (pCategoryItem.Category.id)
            {
                case Category.ID.ChannelType:
                case Category.ID.Genre:
                    Message += ",";
                    Message += pCategoryItem.SubcategoryName;
                    break;
                default:
                    break;
            }
            return Message;
        }


        private static string GetCategoryName()
        {
            // The name comes from ChannelListApp.PreviewCategory, while GetChannelsCount reads
            // CategoryCache.CurrentCategory, so the two are taken from different sources.
            CategoryItem pCategoryItem = new CategoryItem(ChannelListApp.PreviewCategory);
            String categoryName = pCategoryItem.CategoryName;

            if (pCategoryItem.HasSubcategories)
            {
                // The subcategory name is appended only when the category reports subcategories.
                categoryName += "," + pCategoryItem.SubcategoryName;
            }

            return categoryName;
        }

        private static int GetChannelsCount()
        {
            var currentCategory = CategoryCache.CurrentCategory;
            var services = CategoryCache.GetServices(currentCategory);
            // The count is the number of services CategoryCache holds for the current category.
            return services.Count;
        }

        private static readonly TTSLogic TTSLogicInstance = new TTSLogic();

        internal static string AntennaButtonCallback(Tizen.TV.FLUX.Component.Component component, Object c)
        {
            // The default reading is the antenna label, the button label, then the current antenna
            // name passed through Utils.GetTextFromSIDOrEnterSID.
            string ttsText = TextResources.Resources.SID_ANTENNA_KR_AN + "," + TextResources.Resources.TV_SID_BUTTON + "," + Utils.GetTextFromSIDOrEnterSID(TVSUtil.GetAntennaName(TVSUtil.GetAntenna()));

            // Right after an antenna change, the selection guide format is read once with the
            // antenna name, and the option then returns to BrowseChannel.
            if (readContentOption == ReadContentOption.AntennaChange)
            {
                ttsText = String.Format(TextResources.Resources.COM_SID_POPUP_WIDGET_SELECT_GUIDE, Utils.GetTextFromSIDOrEnterSID(TVSUtil.GetAntennaName(TVSUtil.GetAntenna())));
                readContentOption = ReadContentOption.BrowseChannel;
            }

            Logger.Debug("message = '" + ttsText + "'");
            return ttsText;
        }

        internal static string SortButtonCallback(Tizen.TV.FLUX.Component.Component component, Object c)
        {
            //It reflects last sort mode
            SortMode sortMode = TVSUtil.GetSortMode();
            Logger.Debug($"sortMode={sortMode}");

            // Any sort mode other than name is read as the number text.
            string sortModeText = (sortMode == SortMode.name) ? TextResources.Resources.TV_NAME_M_CH : TextResources.Resources.TV_NUMBER;
            string ttsText = TextResources.Resources.SID_SORT + "," + TextResources.Resources.TV_SID_BUTTON + "," + sortModeText;

            // Right after a sort order change, the selection guide is read once with the mode
            // text, and the option then returns to BrowseChannel.
            if (readContentOption == ReadContentOption.SortOrderChange)
            {
                ttsText = String.Format(TextResources.Resources.COM_SID_POPUP_WIDGET_SELECT_GUIDE, sortModeText);
                readContentOption = ReadContentOption.BrowseChannel;
            }

            Logger.Debug("message = '" + ttsText + "'");
            return ttsText;
        }

        /// <summary>
        /// Genre and ChannelType return fixed English strings rather than TextResources values.
        /// Antenna and Sort return the button labels without the current value. Any other variant
        /// is logged and yields an empty string.
        /// </summary>
        public static string GetFirstEntryTTS(ListOptionVariant listOption)
        {
            switch (listOption)
            {
                case ListOptionVariant.Genre:
                    return "Genre selection";
                case ListOptionVariant.ChannelType:
                    return "Channel type selection";
                case ListOptionVariant.Antenna:
                    return TextResources.Resources.SID_ANTENNA_KR_AN + "," + TextResources.Resources.TV_SID_BUTTON;
                case ListOptionVariant.Sort:
                    return TextResources.Resources.SID_SORT + "," + TextResources.Resources.TV_SID_BUTTON;
                default:
                    Logger.Error($"Invalid listOptionVariant={listOption}");
                    return "";
            }
        }

        /// <summary>
        /// Init and UnInit do nothing, so the singleton needs no setup or teardown before its
        /// static callbacks are used.
        /// </summary>
        public void Init()
        {
        }

        public void UnInit()
        {
        }

        public string DisabledText
        {
            // Always empty, so no extra text is given for disabled items.
            get { return ""; }
        }
    }
}
