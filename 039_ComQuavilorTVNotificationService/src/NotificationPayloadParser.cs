using System;
using System.Text.Json;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// Turns a notification message (the JSON object of <see cref="NotificationPayloadData"/>) into a
    /// <see cref="NotificationInfo"/>.
    /// </summary>
    static class NotificationPayloadParser
    {
        /// <summary>The message's notification; null for a message that is not such an object or of an unknown type.</summary>
        public static NotificationInfo ParseMessage(string message)
        {
            NotificationPayloadData data;
            try
            {
                data = JsonSerializer.Deserialize<NotificationPayloadData>(message ?? "");
            }
            catch (JsonException e)
            {
                ComUtil.LOGE("failed to parse message: " + e.Message);
                return null;
            }

            if (data == null)
            {
                ComUtil.LOGE("empty message");
                return null;
            }

            NotificationPayloadData.MessageType messageType = NotificationPayloadData.MessageType.None;
            if (!string.IsNullOrEmpty(data.Type) && !Enum.TryParse(data.Type, true, out messageType))
            {
                ComUtil.LOGE("unknown message type: " + data.Type);
                return null;
            }

            return new NotificationInfo(data, messageType);
        }
    }
}
