namespace Tizen.TV.Service.CoBA.Common.Socket
{
    /// <summary>
    /// Data class to receive from Socket Server
    /// </summary>
    public class ReturnSocketData
    {
        /// <summary>Event Type.</summary>
        public string eventType { get; set; }
        /// <summary>Candidate ID.</summary>
        public string candidateId { get; set; }

        /// <summary>
        /// Get Return Data String
        /// </summary>
        /// <returns>Data string</returns>
        public string GetDataString()
        {
            // Uses the same name(value) layout as the request string. For example, eventType "a"
            // and candidateId "7" give "eventType(a), candidateId(7)".
            return $"eventType({eventType}), candidateId({candidateId})";
        }
    }
}
