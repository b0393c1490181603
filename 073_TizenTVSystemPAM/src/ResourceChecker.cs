using System.Collections.Generic;

namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// the display planes in the order they are preferred
    /// </summary>
    internal static class ResourceChecker
    {
        public static List<PAMResource> GetResourceList()
        {
            return new List<PAMResource> { PAMResource.MainScaler, PAMResource.SubScaler, PAMResource.Graphics };
        }
    }
}
