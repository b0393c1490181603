// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.Live.LiveMSOConfigAttribute): the cable operator (MSO) set on the TV;
// no file gives the members or numbers of its source, antenna and service kinds (none is named by a caller).
namespace Tizen.TV.Broadcast.Hybridcast.Live
{
    public class LiveMSOConfigAttribute
    {
        public enum MSOSourceType { Unknown }
        public enum MSOAntennaMode { Unknown }
        public enum MSOServiceMode { Unknown }

        public MSOAntennaMode AntennaMode { get; set; }
        public string DeviceType { get; set; }
        public MSOSourceType SourceType { get; set; }
        public MSOServiceMode ServiceMode { get; set; }
        public string Headend { get; set; }
        public string ZipCode { get; set; }
        public string AdditionalInfoWithJsonFormat { get; set; }
    }
}
