/*
 * Declares enums shared by the channel manager view models: renumbering or reordering mode, exit
 * reasons, action button kinds and a favorites popup kind. ButtonType sets 0 to 2 explicitly and
 * the rest count up from 3, so inserting a member shifts every later value.
 */
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Enumerator for ChangeMode.
    /// </summary>
    internal enum ChangeMode
    {
        ChangeOrder = 0,
        ChangeNumber
    }

    /// <summary>
    /// Enumerator for ExitEventVariant.
    /// </summary>
    public enum ExitEventVariant
    {
        Default = 0,
        LaunchChannelSearch = 1,
        BixbyFinished = 2,
        JustExit = 3,
        AppExitWithTune = 4
    }

    /// <summary>
    /// Enumerator for ButtonType.
    /// </summary>
    public enum ButtonType
    {
        AddFavorite = 0,
        RemoveFavorite = 1,
        RenameFavoriteList = 2,
        ChangeOrder,
        LockUnlock,
        RestoreDelete,
        Rename,
        Copy,
        ChangeNumber,
        ChannelSearch,
        RestoreTVPlus,
        Exit,
        Delete,
        Unlock,
        LockUnlockTime,
        Unknown
    }

    public enum FavoritesPopupKind
    {
        MessageDoYouWantToRemove,
    }
}
