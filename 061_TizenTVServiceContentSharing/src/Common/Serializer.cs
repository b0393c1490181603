using Newtonsoft.Json;

namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// The JSON text of the objects that cross between a resolver and CoSS (requests, replies, events, exceptions).
    /// </summary>
    public static class Serializer
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
    }
}
