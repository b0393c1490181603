using System;
using System.Resources;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// The core's texts by string id, from its text resources (src/TextResources/Resources.resx); an id it lacks
    /// gives null.
    /// </summary>
    internal static class ResourceHelper
    {
        private static readonly global::System.Resources.ResourceManager resources = new global::System.Resources.ResourceManager("Tizen.TV.Service.CoBA.Core.TextResources.Resources", typeof(ResourceHelper).Assembly);

        public static string Text(string propertyName)
        {
            if (propertyName == null)
            {
                return null;
            }
            try
            {
                return resources.GetString(propertyName);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return null;
            }
        }
    }
}
