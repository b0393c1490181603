// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Types.LiveChannelAttribute): an internet live channel's attributes.
namespace Tizen.TV.Broadcast.Hybridcast.Types
{
    public class LiveChannelAttribute
    {
        public string ChannelName { get; set; }
        public string ChannelNumber { get; set; }
        public int Major { get; set; }
        public int Minor { get; set; }
        public string Alias { get; set; }
        public string DigitalFlag { get; set; }
        public string DtvSystem { get; set; }
        public int Embed { get; set; }
        public string Frequency { get; set; }
        public string GenreId { get; set; }
        public string GenreName { get; set; }
        /// <summary>The logo's address; "%02d" in it stands for the logo's size index (<see cref="UrlIndex"/>).</summary>
        public string IconUrl { get; set; }
        public string UrlIndex { get; set; }
        public string Onid { get; set; }
        public string ProgramSourceID { get; set; }
        public string Ptc { get; set; }
        public string QamFlag { get; set; }
        public string Sid { get; set; }
        public string Tsid { get; set; }
    }
}
