/*
 * Builds the setup layer's UI description, a map holding only its type Layer, and returns it
 * serialized by JsonMap with null as the second argument.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// UI description of the setup layer.
    /// </summary>
    internal static class ResourceSetup
    {
        public static string GenerateUIJsonLayer()
        {
            var layer = new Dictionary<string, object>()
            {
                { "type", "Layer" }
            };
            return JsonMap.Serialize(layer, null);
        }
    }
}
