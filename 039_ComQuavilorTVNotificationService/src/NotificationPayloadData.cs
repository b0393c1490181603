using System.Text.Json.Serialization;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// A notification message as it arrives (a JSON object): its tag, the service that sends it, its texts and
    /// images, whether it may be reminded later, and its type.
    /// </summary>
    class NotificationPayloadData
    {
        public enum MessageType
        {
            None,
        }

        [JsonPropertyName("tag")]
        public string Tag { get; set; }

        [JsonPropertyName("service_id")]
        public string ServiceId { get; set; }

        [JsonPropertyName("title")]
        public string Title { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; }

        [JsonPropertyName("icon")]
        public string Icon { get; set; }

        [JsonPropertyName("thumbnail")]
        public string Thumbnail { get; set; }

        [JsonPropertyName("remind")]
        public bool Remind { get; set; }

        /// <summary>The type's name; none means <see cref="MessageType.None"/>.</summary>
        [JsonPropertyName("message_type")]
        public string Type { get; set; }
    }
}
