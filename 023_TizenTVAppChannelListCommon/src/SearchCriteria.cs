namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// One choice of a channel search criterion: its id and its text
    /// </summary>
    public class SearchCriteria
    {
        public long Id;
        public string Name;

        public SearchCriteria(long id, string name)
        {
            Id = id;
            Name = name;
        }
    }

    /// <summary>
    /// The satellite channel search the user chose
    /// </summary>
    public class SatelliteSearchInfo
    {
        public bool Exist;
        public int ChannelType;
        public int SatelliteId;
        public ulong ProviderId;
        public ushort TransponderId;
        public int ScrambledMode;
    }

    /// <summary>
    /// A channel's present programme read from its JSON
    /// </summary>
    public class ProgramInfo
    {
        public string Name;
        public global::System.Collections.Generic.List<IconInfoType> icons;
    }

    /// <summary>
    /// The state of a channel manager button
    /// </summary>
    public class ButtonState
    {
        public bool Disabled;
        public ButtonMode ButtonMode;
    }
}
