// Stand-in for the TV picture and sound library's event data (Tizen.TV.System.Avoc.AvocAiTechIlluminationStatusEventArgs): the AI illumination changed: its option value.
namespace Tizen.TV.System.Avoc
{
    public class AvocAiTechIlluminationStatusEventArgs : global::System.EventArgs
    {
        public int Option { get; set; }
    }
}
