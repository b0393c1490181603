/*
 * Formats channel numbers with a dot separator and a two-digit zero-padded major, e.g. "07.1".
 */
namespace Tizen.TV.Service.CoBA.Common
{
    internal class ChannelInfoFactoryBR : ChannelInfoFactoryBase
    {
        public override string Separator()
        {
            return ".";
        }

        public override int MajorDigit()
        {
            return 2;
        }
    }
}
