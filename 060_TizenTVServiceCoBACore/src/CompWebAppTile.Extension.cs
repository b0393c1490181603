/*
 * Any parse or number error is logged and swallowed, so the method never throws. A field already
 * assigned before the error keeps its new value.
 */
using System;
using System.Globalization;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class CompWebAppTile
    {
        /// <summary>
        /// A tile's display window and progress flag from its preview data: extension.display_from, display_until
        /// (UTC numbers, as the home's tiles write them) and is_progress. What the data lacks keeps its value.
        /// </summary>
        internal static void GetExtension(string tileData, ref long from, ref long until, ref bool isProgress)
        {
            if (string.IsNullOrEmpty(tileData))
            {
                return;
            }
            try
            {
                using (var map = new JsonMap())
                {
                    map.Parse(tileData);
                    var extension = map.GetNode("extension");
                    string displayFrom = map.GetValueStr(map.GetNode(extension, "display_from"));
                    string displayUntil = map.GetValueStr(map.GetNode(extension, "display_until"));
                    string progress = map.GetValueStr(map.GetNode(extension, "is_progress"));
                    if (!string.IsNullOrEmpty(displayFrom))
                    {
                        // Non-numeric text throws here and is caught below, so until and
                        // isProgress are then left as they were.
                        from = long.Parse(displayFrom, NumberStyles.Any, CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(displayUntil))
                    {
                        until = long.Parse(displayUntil, NumberStyles.Any, CultureInfo.InvariantCulture);
                    }
                    if (!string.IsNullOrEmpty(progress))
                    {
                        // Only "true" or "1" give true; any other non-empty text, such as "false"
                        // or "yes", gives false.
                        isProgress = progress == "true" || progress == "1";
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }
}
