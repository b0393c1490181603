// Stand-in for the OS font sizes (Tizen.System.SystemSettingsFontSize).
namespace Tizen.System
{
    public enum SystemSettingsFontSize
    {
        Normal,
    }
}
