/*
 * Builds, once when the class is first used, the fixed item sent with each message to the ambient
 * app: every EMessageToAmbientApp value except E_MESSAGE_UNKNOWN maps to the pair with key
 * "Message" and the value's own name.
 */
using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.Ambient.Util
{
    public static class Definitions
    {
        /// <summary>The item each message to the ambient browser app carries: key "Message", value the message's name.</summary>
        public static readonly Dictionary<EMessageToAmbientApp, KeyValuePair<string, string>> MessageMap = CreateMessageMap();

        private static Dictionary<EMessageToAmbientApp, KeyValuePair<string, string>> CreateMessageMap()
        {
            var map = new Dictionary<EMessageToAmbientApp, KeyValuePair<string, string>>();
            foreach (EMessageToAmbientApp type in Enum.GetValues(typeof(EMessageToAmbientApp)))
            {
                // E_MESSAGE_UNKNOWN gets no entry, so MessageMap[E_MESSAGE_UNKNOWN] throws
                // KeyNotFoundException.
                if (type != EMessageToAmbientApp.E_MESSAGE_UNKNOWN)
                {
                    map.Add(type, new KeyValuePair<string, string>("Message", type.ToString()));
                }
            }
            return map;
        }
    }
}
