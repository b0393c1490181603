// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Live.LiveChannelAttribute): a broadband live channel.
namespace Tizen.TV.Broadcast.Hybridcast.Live
{
    public class LiveChannelAttribute
    {
        public string ChannelName { get; set; }
        public string ChannelNumber { get; set; }
        public string Alias { get; set; }
        public string DigitalFlag { get; set; }
        public string DtvSystem { get; set; }
        public int Embed { get; set; }
        public string Frequency { get; set; }
        public string GenreId { get; set; }
        public string GenreName { get; set; }
        public string IconUrl { get; set; }
        public int Major { get; set; }
        public int Minor { get; set; }
        public string Onid { get; set; }
        public string ProgramSourceID { get; set; }
        public string Ptc { get; set; }
        public string QamFlag { get; set; }
        public string Sid { get; set; }
        public string Tsid { get; set; }
        public string UrlIndex { get; set; }
    }
}
