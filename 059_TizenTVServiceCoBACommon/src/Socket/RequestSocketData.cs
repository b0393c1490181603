namespace Tizen.TV.Service.CoBA.Common.Socket
{
    /// <summary>
    /// Data class to send to Socket Server
    /// </summary>
    public class RequestSocketData
    {
        /// <summary>Event Type</summary>
        public string eventType { get; set; }
        /// <summary>Unique ID</summary>
        public string uid { get; set; }
        /// <summary>Input ID</summary>
        public string componentId { get; set; }
        /// <summary>Type of Remote Controller(RCU, AirMouse, Castle)</summary>
        public string remoteType { get; set; }

        /// <summary>
        /// Get Request Data String
        /// </summary>
        /// <returns>Data string</returns>
        public string GetDataString()
        {
            // Builds a single log line with each field as name(value). A null field prints as
            // empty parentheses, so uid null gives "uid()".
            return $"eventType({eventType}), uid({uid}), componentId({componentId}), remoteType({remoteType})";
        }
    }
}
