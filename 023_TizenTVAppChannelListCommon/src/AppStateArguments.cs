namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// The channel manager's selection state that TVS decides its buttons and actions by
    /// </summary>
    public class AppStateArguments
    {
        public uint SelectedChannelsCount { get; set; }
        public bool AllItemsAreSelected { get; set; }
        public bool AllSelectedChannelsAreRemembered { get; set; }
        public bool OneOrMoreSelectedChannelsAreUnlocked { get; set; }

        public override string ToString()
        {
            return $"SelectedChannelsCount={SelectedChannelsCount}, AllItemsAreSelected={AllItemsAreSelected}, "
                + $"AllSelectedChannelsAreRemembered={AllSelectedChannelsAreRemembered}, "
                + $"OneOrMoreSelectedChannelsAreUnlocked={OneOrMoreSelectedChannelsAreUnlocked}";
        }
    }
}
