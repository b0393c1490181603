/*
 * Status values with explicit numbers: Normal 0, SI_New 1, SI_Deleted 2.
 */
namespace Tizen.TV.App.ChannelList.Common
{
    public enum DynamicStatus
    {
        Normal = 0,
        SI_New = 1,
        SI_Deleted = 2,
    }
}
