using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Service.CoBA.Common
{
    internal class ChannelInfoFactoryATSC : ChannelInfoFactoryBase
    {
        /// <summary>
        /// Analog and cable types accept minor 0 and even negatives below 1000; other types need 1
        /// to 999.
        /// </summary>
        public override bool CheckValidMinor(int minor)
        {
            FSLogger.DebugC($"currentChannelType: {FSLogger.GetEnumName(currentChannelType)}, minor: {minor}");

            // virtual minor is up to 999.
            // valid analog minor is from 1000 but valid analog physical minor is zero.
            if (currentChannelType == ChannelType.Analog || currentChannelType == ChannelType.CATV)
            {
                if (minor < 1000)
                {
                    return true;
                }
            }
            else
            {
                if (minor > 0 && minor < 1000)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
