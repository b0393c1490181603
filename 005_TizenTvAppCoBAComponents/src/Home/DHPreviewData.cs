/*
 * Model for preview tile JSON with string-valued fields, plus a generic helper that deserializes
 * with BoolToStringConverter registered.
 */
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.Service.CoBA.Common.FSJson;
using System;
using System.Text.Json;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    class DHPreviewData
    {
        /// <summary>
        /// Starts from a new T, but the deserialized result replaces it, so that default is never
        /// returned. A deserialization failure is logged with its message and then rethrown rather
        /// than returned as an empty object.
        /// </summary>
        internal static T Deserializer<T>(string str) where T : class, new()
        {
            T content = new T();
            using (new CheckTime("Deserializer"))
            {
                try
                {
                    JsonSerializerOptions jsonSerializerOptions = new JsonSerializerOptions();
                    jsonSerializerOptions.Converters.Add(new BoolToStringConverter());
                    content = JsonMap.Deserialize<T>(str, jsonSerializerOptions);
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Exception: %s1", s1: e.Message);
                    throw e;
                }
            }
            return content;
        }

        public string age { get; set; } = null;

        public string title { get; set; } = null;

        public string focused_icon { get; set; } = null;

        public Extension extension { get; set; } = new Extension();

        public class Extension
        {
            public string is_lock { get; set; } = null;

            public string display_from { get; set; } = null;

            public string display_until { get; set; } = null;

            public string is_progress { get; set; } = null;
        }
    }

}
