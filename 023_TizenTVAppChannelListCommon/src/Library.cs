/*
 * Holds the file names of the channel provider shared libraries, each formed by adding the
 * shared-object suffix to a base name.
 */
namespace Tizen.TV.App.ChannelList.Common
{
    class Library
    {
        const string prefix = "/usr/lib/";
        const string postfix = ".so";

        public const string TVSlibChannelProvider = "libchannel-provider" + postfix;
        public const string TVSlibChannelProviderCore = "libchannel-provider-core" + postfix;
    }
}
