/*
 * Carries the channel list's selection and focus facts into ITVS.GetAction and ITVS.GetButtonState
 * as one object. The properties can be set one by one after the empty constructor, or all at once
 * through the full constructor, whose parameters follow the order of the properties. ToString
 * shows only the first four values.
 */
namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// The channel manager's selection state that TVS decides its buttons and actions by
    /// </summary>
    public class AppStateArguments
    {
        /// <summary>
        /// Unsigned, so zero selected channels is the lowest value it can hold.
        /// </summary>
        public uint SelectedChannelsCount { get; set; }
        public bool AllItemsAreSelected { get; set; }
        public bool AllSelectedChannelsAreRemembered { get; set; }
        public bool OneOrMoreSelectedChannelsAreUnlocked { get; set; }

        // The channel manager's (003) state of the selection and the focused channel:
        public bool CheckIfAllChannelsCanBeCopied { get; set; }
        /// <summary>
        /// One of the flags about the selection as a whole; its value is set only by the caller.
        /// </summary>
        public bool CheckIfAllValidAstraChannels { get; set; }
        public bool IsFocusedChannelLocked { get; set; }
        public bool IsFocusedChannelRemembered { get; set; }
        /// <summary>
        /// When AllSameChannelType is true, this type holds for every selected channel, not only
        /// the first.
        /// </summary>
        public global::Tizen.TV.Broadcast.TVService.Types.ChannelType ChannelTypeOfFirstSelectedChannel { get; set; }
        public bool AllSameChannelType { get; set; }

        /// <summary>
        /// Leaves every flag false, the count at 0 and the channel type at its enum default.
        /// </summary>
        public AppStateArguments()
        {
        }

        /// <summary>
        /// Ten positional parameters of which eight are bools, so the argument order matters;
        /// swapped flags would still compile.
        /// </summary>
        public AppStateArguments(uint selectedChannelsCount, bool allItemsAreSelected, bool allSelectedChannelsAreRemembered,
            bool oneOrMoreSelectedChannelsAreUnlocked, bool checkIfAllChannelsCanBeCopied, bool checkIfAllValidAstraChannels,
            bool isFocusedChannelLocked, bool isFocusedChannelRemembered,
            global::Tizen.TV.Broadcast.TVService.Types.ChannelType channelTypeOfFirstSelectedChannel, bool allSameChannelType)
        {
            SelectedChannelsCount = selectedChannelsCount;
            AllItemsAreSelected = allItemsAreSelected;
            AllSelectedChannelsAreRemembered = allSelectedChannelsAreRemembered;
            OneOrMoreSelectedChannelsAreUnlocked = oneOrMoreSelectedChannelsAreUnlocked;
            CheckIfAllChannelsCanBeCopied = checkIfAllChannelsCanBeCopied;
            CheckIfAllValidAstraChannels = checkIfAllValidAstraChannels;
            IsFocusedChannelLocked = isFocusedChannelLocked;
            IsFocusedChannelRemembered = isFocusedChannelRemembered;
            ChannelTypeOfFirstSelectedChannel = channelTypeOfFirstSelectedChannel;
            AllSameChannelType = allSameChannelType;
        }

        public override string ToString()
        {
            // The six later properties do not appear in this text.
            return $"SelectedChannelsCount={SelectedChannelsCount}, AllItemsAreSelected={AllItemsAreSelected}, "
                + $"AllSelectedChannelsAreRemembered={AllSelectedChannelsAreRemembered}, "
                + $"OneOrMoreSelectedChannelsAreUnlocked={OneOrMoreSelectedChannelsAreUnlocked}";
        }
    }
}
