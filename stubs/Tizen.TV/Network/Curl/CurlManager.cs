// Stand-in for the TV's server-request helper (Tizen.TV.Network.Curl.CurlManager): the request headers that carry the
// TV's user token, device id and access token. No file gives their names or values: each header is named as its
// value's kind and its value is empty (no account, no token here).
using System.Text;

namespace Tizen.TV.Network.Curl
{
    public static class CurlManager
    {
        public static void GetUserTokenValue(out StringBuilder key, out StringBuilder value)
        {
            key = new StringBuilder("usertoken");
            value = new StringBuilder();
        }

        public static void GetInfoLinkFirmcodeout(out StringBuilder infoLink, out StringBuilder firmcodeOut)
        {
            infoLink = new StringBuilder();
            firmcodeOut = new StringBuilder();
        }

        public static void GetDUIDValue(out StringBuilder key, out StringBuilder value)
        {
            key = new StringBuilder("duid");
            value = new StringBuilder();
        }

        public static void GetATokenValue(out StringBuilder key, out StringBuilder value)
        {
            key = new StringBuilder("atoken");
            value = new StringBuilder();
        }
    }
}
