/*
 * Rejects every minor, so ChannelInfo shows only the major number.
 */
namespace Tizen.TV.Service.CoBA.Common
{
    internal class ChannelInfoFactoryDVB : ChannelInfoFactoryBase
    {
        public override bool CheckValidMinor(int minor)
        {
            return false;
        }
    }
}
