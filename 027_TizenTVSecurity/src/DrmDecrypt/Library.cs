/*
 * Holds the file path of the native DRM decryption library.
 */
namespace Tizen.TV.Security.DrmDecrypt
{
    internal class Library
    {
        internal const string Name = "/usr/lib/libdrmdecrypt.so.0";
    }
}
