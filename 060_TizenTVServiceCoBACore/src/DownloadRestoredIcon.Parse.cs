using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class DownloadRestoredIcon
    {
        /// <summary>
        /// The restore answer: a JSON array of the restored apps (icon, appId). Each is taken, their icons are
        /// requested, and the web app tiles the answer does not name are removed. No file gives the answer's format
        /// beyond the keys each app is read with.
        /// </summary>
        private bool ParseJson(string rawData)
        {
            JsonNode json = JsonNode.Parse(rawData);
            if (json == null)
            {
                FSLogger.DebugC("Json is null");
                return false;
            }

            foreach (var item in json.AsArray())
            {
                ProcessApps(item.ToJsonString());
            }

            DownloadIcon();
            RemoveInvalidComponent();
            return true;
        }
    }
}
