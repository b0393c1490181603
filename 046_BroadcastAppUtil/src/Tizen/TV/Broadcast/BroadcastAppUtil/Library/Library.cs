/*
 * Holds the full versioned path of the native broadcast utility library.
 */
namespace Tizen.TV.Broadcast.BroadcastAppUtil.Library
{
    class Library
    {
        const string postfix = ".so.0.1.0";
        public const string BroadcastappUtilLibFile = "/usr/lib/libbroadcastapp-util-core" + postfix;
    }
}
