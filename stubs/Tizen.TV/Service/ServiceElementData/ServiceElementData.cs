// Stand-in for the TV's service element data (Tizen.TV.Service.ServiceElementData.ServiceElementData): the audio languages of the service being watched; no service plays here, so the list is empty.
namespace Tizen.TV.Service.ServiceElementData
{
    public static class ServiceElementData
    {
        public static int GetSizeOfAudioLanguageList() => 0;

        public static int GetAudioLanguageCode(int index) => 0;

        public static AudioEncodingType GetAudioEncodingType(int index) => AudioEncodingType.Mpeg;
    }
}
