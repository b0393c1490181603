using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.BroadcastAppUtil
{
    /// <summary>
    /// Each instance makes its own privilege check in its constructor.
    /// </summary>
    public class CCChInfoUtil
    {
        BroadcastAppUtilConnection connection;

        Privilege privilege = new Privilege();

        public CCChInfoUtil()
        {
            connection = new BroadcastAppUtilConnection();
            privilege.Check();
        }

        /**
         * @brief This Method is used to get channel type string.
         * @param[in] mode TvMode.
         * @return string of channel type.
         * @exception None
         * @pre None
         * @post None
         */
        public string GetChannelTypeString(TvMode mode, int chType)
        {
            // Returns null if the native core gives a zero pointer.
            return connection.GetChannelTypeString(mode, chType);
        }
    }
}
