/*
 * Assembles the screen reader's strings for channel, copy, category and select-all tiles through
 * static callbacks that read each tile's BindingContext. All state is static and shared. Handlers
 * set the current screen and the results of the last edit, and the first channel or copy tile read
 * afterwards prints them and flips readContentSubOption to NextEntry. Init resets only the two
 * options. Apart from RenamedChannel, which is cleared after one read, the counts and texts stay
 * as set and are read with every first entry until a handler changes them.
 */
using System;
using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList.Common;
using TextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;
using ListTextResources = Tizen.TV.App.ChannelList.ChannelListTextResources.TextResources;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Builds the channel manager's screen-reader texts. readContentOption tells which screen is read (the main
    /// view, a popup); readContentSubOption whether the next item read is the first one of that screen (read with
    /// the screen's title and counts) or a later one (read alone). The counts and texts of the last edit are set
    /// by the handlers and read once with the next item.
    /// </summary>
    internal class TTSLogic : ITTSLogic
    {
        public enum ReadContentOption
        {
            MainView,
            SwitchView,
            AddChannels,
            CopyChannels,
            SearchChannels,
            TimeLock
        };

        public enum ReadContentSubOption
        {
            FirstEntry,
            NextEntry
        };

        public static ReadContentOption readContentOption = ReadContentOption.MainView;
        public static ReadContentSubOption readContentSubOption = ReadContentSubOption.FirstEntry;

        public static int NumOfChannelsLocked = 0;
        public static int NumOfChannelsUnlocked = 0;
        public static int NumOfChannelsCopied = 0;
        public static int NumOfChannelsToCopy = 0;
        public static int FilteredChannelCount = -1;
        public static ChannelItemData FirstFilteredChannel = null;
        public static string TimeLockChannelsText = "";
        public static string RenamedChannel = "";
        public static string CopiedChannelsText = "";
        /// <summary>
        /// Holds the service id of the last item passed to ChannelItemText.
        /// </summary>
        public static ulong lastFocusedChannelServiceId = 0;

        public Event lastButtonClickedEvent = Event.NotDefined;

        private static readonly TTSLogic TTSLogicInstance = new TTSLogic();

        public static TTSLogic Instance
        {
            get { return TTSLogicInstance; }
        }

        public string DisabledText
        {
            get { return ""; }
        }

        public void Init()
        {
            readContentOption = ReadContentOption.MainView;
            readContentSubOption = ReadContentSubOption.FirstEntry;
        }

        public void UnInit()
        {
        }

        /// <summary>The channel's number (major, dash, minor) and name.</summary>
        public static string ChannelItemNumberAndName(ChannelItemData item)
        {
            if (item == null)
            {
                return "";
            }
            string text = "";
            // A major of zero or less drops the number entirely, leaving ", name". A minor of zero
            // or 0xFFFE is left off. Example: major 7, minor 2, name News gives 7, the dash text,
            // 2, then ", News"; with minor 0xFFFE the result is "7, News".
            if (item.Major > 0)
            {
                text += item.Major.ToString();
                if (item.Minor > 0 && item.Minor != 0xFFFE)
                {
                    text += ListTextResources.Resources.TV_SID_DASH_TTS;
                    text += item.Minor.ToString();
                }
            }
            text += ", ";
            text += item.ChannelName;
            return text;
        }

        public static string ChannelItemCheckoxCheckedUncheckedText(bool isChecked)
        {
            return isChecked ? TextResources.Resources.COM_SELECTED_COLON : "";
        }

        public static string ChannelItemCheckedUncheckedAofBText(bool isChecked, int checkedCount, int count)
        {
            // An unchecked item gives an empty first part, so (false, 3, 10) reads ", 3 / 10".
            return ChannelItemCheckoxCheckedUncheckedText(isChecked) + ", " + checkedCount + " / " + count;
        }

        /// <summary>
        /// The channel item's text: recording, number and name, programme, locked, checked; the first entry of a
        /// screen also reads the screen's title and what the last edit did.
        /// </summary>
        public static string ChannelItemText(ChannelItemData item, bool withState = false)
        {
            if (item == null)
            {
                return "";
            }
            // Recorded before the first-entry check, so it is updated for every non-null item, not
            // only for first entries.
            lastFocusedChannelServiceId = item.ServiceId;

            string text = "";
            if (item.Recording != RecordingMode.Idle)
            {
                text += ListTextResources.Resources.SID_RECORDING + ", ";
            }
            text += ChannelItemNumberAndName(item);
            string title = item.Title;
            if (!string.IsNullOrEmpty(title))
            {
                text += ", " + title;
            }
            // Only ChannelItemTTSCallback passes true; the lock and checked words then follow the
            // title.
            if (withState)
            {
                if (item.IsLocked)
                {
                    text += ", " + TextResources.Resources.SID_LOCK;
                }
                if (item.IsChecked)
                {
                    text += ", " + ChannelItemCheckoxCheckedUncheckedText(true);
                }
            }

            // Later entries return here, so the screen prefix and the edit results are read only
            // on a first entry.
            if (readContentSubOption == ReadContentSubOption.NextEntry)
            {
                return text;
            }

            string prefix = "";
            // MainView and SwitchView share the edit-channels prefix. The copy and time-lock
            // screens use the handler-built texts as they are, with no separator added, so those
            // texts supply their own.
            switch (readContentOption)
            {
                case ReadContentOption.MainView:
                case ReadContentOption.SwitchView:
                    prefix = TextResources.Resources.TV_SID_EDIT_CHANNELS + ", ";
                    break;
                case ReadContentOption.AddChannels:
                    prefix = TextResources.Resources.TV_SID_CH_ADD_CHANNELS + ", ";
                    break;
                case ReadContentOption.CopyChannels:
                    prefix = CopiedChannelsText;
                    break;
                case ReadContentOption.SearchChannels:
                    prefix = TextResources.Resources.SID_SEARCH + ", ";
                    break;
                case ReadContentOption.TimeLock:
                    prefix = TimeLockChannelsText;
                    break;
            }
            // The renamed text is read once and cleared. The counts below are not cleared here and
            // are read again on the next first entry.
            if (!string.IsNullOrEmpty(RenamedChannel))
            {
                prefix += RenamedChannel + ", ";
                RenamedChannel = "";
            }
            // Each count is added only when it is positive. Example: main view with 2 locked and 0
            // copied gives the edit-channels text, ", ", the lock text, " 2, ", and then the item
            // text.
            if (NumOfChannelsLocked > 0)
            {
                prefix += TextResources.Resources.SID_LOCK + " " + NumOfChannelsLocked + ", ";
            }
            if (NumOfChannelsUnlocked > 0)
            {
                prefix += TextResources.Resources.SID_UNLOCK + " " + NumOfChannelsUnlocked + ", ";
            }
            if (NumOfChannelsCopied > 0)
            {
                prefix += TextResources.Resources.TV_SID_COPY_CHANNEL + " " + NumOfChannelsCopied + ", ";
            }
            // From here on, calls skip the prefix; only Init or a direct assignment brings back
            // FirstEntry.
            readContentSubOption = ReadContentSubOption.NextEntry;
            return prefix + text;
        }

        // c is the binding context (null): the item is the component's.
        public static string ChannelItemTTSCallback(Component component, Object c)
        {
            // The item comes from the tile's own BindingContext; a tile bound to anything else
            // reads as empty and logs an error.
            ChannelItemData item = component.BindingContext as ChannelItemData;
            if (item == null)
            {
                Logger.Error("fail to get BindingContext as ChannelItemData");
                return "";
            }
            return ChannelItemText(item, true);
        }

        public static string CopyItemTTSCallback(Component component, Object c)
        {
            ChannelItemData item = component.BindingContext as ChannelItemData;
            if (item == null)
            {
                Logger.Error("fail to get BindingContext as ChannelItemData");
                return "";
            }
            // Copy tiles read only the number and name. On a first entry, CopiedChannelsText goes
            // in front and the option flips, the same one-shot rule as ChannelItemText but without
            // the counts.
            string text = ChannelItemNumberAndName(item);
            if (readContentSubOption == ReadContentSubOption.FirstEntry)
            {
                text = CopiedChannelsText + text;
                readContentSubOption = ReadContentSubOption.NextEntry;
            }
            return text;
        }

        public static string CategoryItemTTSCallback(Component component, Object c)
        {
            CategoryItem item = component.BindingContext as CategoryItem;
            if (item == null)
            {
                Logger.Error("fail to get BindingContext as CategoryItem");
                return "";
            }
            // Parts are joined with a bare comma, not the ", " used for channels, and the
            // subcategory is added only when the item reports that it has one.
            string text = ListTextResources.Resources.SID_CATEGORY + "," + item.CategoryName;
            if (item.HasSubcategories)
            {
                text += "," + item.SubcategoryName;
            }
            return text;
        }

        public static string SelectAllTTSCallback(Component component, Object c)
        {
            // The tile is not inspected, so every select-all tile reads the same text.
            return TextResources.Resources.SID_SELECT_ALL;
        }
    }
}
