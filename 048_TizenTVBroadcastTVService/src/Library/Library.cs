/*
 * Holds native library file names used by DllImport declarations; dloglib expands to
 * "libdlog.so.0.0.0".
 */
using Tizen.TV.Security;

namespace Tizen.TV.Broadcast.TVService.Library
{
    internal class Library
    {
        const string postfix = ".so";
        public const string TVSlibTVSFile = "libtvs-api" + postfix;
        public const string TVSlibTVSLiteFile = "libtvs-api-lite" + postfix;
        public const string dloglib = "libdlog" + postfix + ".0" + ".0" + ".0";

        public Library()
        {

        }
    }
}
