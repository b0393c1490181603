// Stand-in for the TV's sound manager (Tizen.TV.Multimedia.SoundManagerError): its result codes; no file gives their numbers: declared order.
namespace Tizen.TV.Multimedia
{
    public enum SoundManagerError
    {
        None,
    }
}
