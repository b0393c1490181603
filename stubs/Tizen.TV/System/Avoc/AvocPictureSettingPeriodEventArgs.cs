// Stand-in for the TV picture and sound library's event data (Tizen.TV.System.Avoc.AvocPictureSettingPeriodEventArgs): a picture setting period (0: the setting ended).
namespace Tizen.TV.System.Avoc
{
    public class AvocPictureSettingPeriodEventArgs : global::System.EventArgs
    {
        public int period { get; set; }
    }
}
