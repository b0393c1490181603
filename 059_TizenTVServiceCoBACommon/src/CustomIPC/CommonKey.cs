namespace Tizen.TV.Service.CoBA.Common.CustomIPC
{
    /// <summary>
    /// Common Key For Parcel
    /// </summary>
    public class CommonKey
    {
        /// <summary>
        /// Function ID
        /// </summary>
        public static readonly string KEY_FUNCTION_ID = "function_id";

        /// <summary>
        /// first parameter
        /// </summary>
        public static readonly string KEY_FIRST_PARAM = "1st_param";

        /// <summary>
        /// Second paramter
        /// </summary>
        public static readonly string KEY_SECOND_PARAM = "2nd_param";

        /// <summary>
        /// no parameter
        /// </summary>
        public static readonly string KEY_NO_PARAM = "no_param";

        /// <summary>
        /// return value
        /// </summary>
        public static readonly string KEY_RETURN_VALUE = "return_value";

        /// <summary>
        /// First out paramter
        /// </summary>
        public static readonly string KEY_FIRST_OUT_PARAM = "1st_out_param";

        /// <summary>
        /// Second out parameter
        /// </summary>
        public static readonly string KEY_SECOND_OUT_PARAM = "2nd_out_param";

        /// <summary>
        /// Name
        /// </summary>
        public static readonly string KEY_Listener_NAME = "name";

        /// <summary>
        /// Event Data
        /// </summary>
        public static readonly string KEY_EVENT_DATA = "event_data";

        /// <summary>
        /// Listener ID
        /// </summary>
        public static readonly string KEY_LISTENER_ID = "listener_id";
    }
}
