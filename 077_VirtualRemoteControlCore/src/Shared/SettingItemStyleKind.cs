/*
 * Setting item styles, with Unknow last at 2. The default value is SettingPreview.
 */
namespace VirtualRemoteControl.Core.Shared
{
    public enum SettingItemStyleKind
    {
        SettingPreview,
        SystemEditPreview,
        Unknow
    }
}
