/*
 * Holds the full path of the native hybrid-info library, a fixed name plus the .so.0.1.0 suffix,
 * which every import in ItvsHybridInfoConnection uses.
 */
namespace Tizen.TV.Broadcast.ItvsHybridInfo.Library
{
    internal class Library
    {
        private const string postfix = ".so.0.1.0";
        public const string ItvsHybridInfoLibFile = "/usr/lib/libitvs-hybrid-info" + postfix;
    }
}
