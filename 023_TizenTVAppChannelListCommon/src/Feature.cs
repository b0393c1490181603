/*
 * Editing features numbered from 0, such as number change, lock, delete and rename.
 */
namespace Tizen.TV.App.ChannelList.Common
{
    public enum Feature
    {
        ChangeNumber,
        Lock,
        Delete,
        Search,
        RenameChannel,
        CopyChannel,
        RestoreTVPlusChannel,
        RenameFavoriteList,
        InsecureChannel,
    }
}
