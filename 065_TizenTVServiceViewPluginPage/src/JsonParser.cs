/*
 * Turns an element's UI JSON into tile properties and resolves the tile's image references to
 * local files. Parse deserializes the JSON into the private UIData shape and copies its fields
 * onto the TileElement. It then passes each icon through GetFullLocalPath, which maps http/https
 * URLs to local paths through a registered path handler. The two SetPathHandler overloads set
 * static state shared by all callers, and the PathHandler form is used ahead of the BPI one when
 * both are set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Serialization;
using System.Text.Json;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA2.BPI;
using Tizen.TV.Service.ViewPlugin.Common;
using BPI = Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal static class JsonParser
    {
        /// <summary>
        /// Receives the remote URL, a request-notify flag and a large-image flag. GetFullLocalPath
        /// treats a null or whitespace return as an image that has not loaded yet.
        /// </summary>
        internal delegate string PathHandler(string url, bool requestNotify, bool isLarge);
        private static PathHandler pathHandler;
        private static BPI.GetPathHandler bpiPathHandler;

        internal static void SetPathHandler(PathHandler handler)
        {
            pathHandler = handler;
        }

        internal static void SetPathHandler(BPI.GetPathHandler handler)
        {
            bpiPathHandler = handler;
        }

        /// <summary>
        /// The BPI handler takes no large-image flag, so isLarge is dropped on that route. With no
        /// handler registered, the empty result makes every remote image count as not yet loaded.
        /// </summary>
        private static string InvokePathHandler(string url, bool requestNotify, bool isLarge = false)
        {
            if (pathHandler != null)
            {
                return pathHandler(url, requestNotify, isLarge);
            }
            else if(bpiPathHandler != null)
            {
                return bpiPathHandler(url, requestNotify);
            }
            return "";
        }

        /// <summary>
        /// Returns false and leaves the tile untouched when the JSON is missing, blank, malformed,
        /// or the literal null. Only after those checks does it write to the tile.
        /// </summary>
        public static bool Parse(BPI.Element element, TileElement tile)
        {
            using var myChecker = new CheckTime("JsonParser.Parse", "Parse");
            // Check validity
            if (element == null || string.IsNullOrWhiteSpace(element?.UIJson))
            {
                FSLogger.ErrorC($"Null uijson for {element?.ElementID}");
                return false;
            }
            FSLogger.DebugC($"element.ID = {element.ElementID}");
            UIData data = null;
            try
            {
                // With default System.Text.Json options, keys must match UIData property names
                // exactly in case. Unknown keys are ignored, and missing keys keep UIData's
                // initializer values.
                data = JsonSerializer.Deserialize<UIData>(element.UIJson);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC($"[{element?.ElementID}] Deserialize is Fail. {e?.Message}");
                return false;
            }

            if (data == null)
            {
                FSLogger.ErrorC($"[{element?.ElementID}] NULL Json Object");
                return false;
            }

            tile.Title = data.title ?? string.Empty;
            tile.Subtitle = data.subtitle ?? string.Empty;
            tile.Subtitle2 = data.subtitle2 ?? string.Empty;
            tile.Description = data.description ?? string.Empty;

            tile.Type = data.type; // This is 'View Type'
            tile.SupportVP = ViewPluginManager.GetInstance().Verification(tile.Type);

            tile.ItemSeparator = data.item_separator;
            tile.GroupGap = data.group_gap;
            tile.KeepView = data.keep_view;
            tile.FixedPosition = data.fixed_position;
            tile.TileFocusable = data.focusable;
            tile.DefaultFocus = data.default_focus;
            tile.BgColor = data.bg_color;
            tile.ExpireTime = data.expire_time;
            tile.HidesExpiredItem = data.hides_expired_item;
            // The JSON flag can only add playability. A type listed in GetPlayable stays playable
            // even when the JSON says playable is false.
            tile.Playable = data.playable || GetPlayable(tile.Type);

            FSLogger.DebugC($"UIJson type for {tile.Title}: {tile.Type}");
            myChecker.Check(104);

            // Collects the raw URLs or paths that failed to resolve, passed in through the error
            // callback. The resolved paths that GetFullLocalPath returns are not kept here.
            List<string> localPaths = new List<string>();
            GetFullLocalPath(data.unfocused_icon, localPaths.Add);
            GetFullLocalPath(data.focused_icon, localPaths.Add);
            GetFullLocalPath(data.unfocused_bg_icon, localPaths.Add);

            // For example, a type of "VPLayerView" contains "Layer", so the focused background
            // icon is requested as a large image. A null type yields false.
            bool isLargeImageRequest = tile.Type?.Contains("Layer") == true;

            GetFullLocalPath(data.focused_bg_icon, localPaths.Add, isLargeImageRequest);
            GetFullLocalPath(data.title_icon, localPaths.Add);
            myChecker.Check(113);
            tile.UnloadedUrls = localPaths;
            tile.Priority = data.priority;
            tile.OnSelectLoadingTime = data.select_loading_time;
            // Only the exact string "invisible" hides the loading indicator. A missing value or
            // any other value, including "Invisible", leaves it visible.
            tile.OnSelectLoadingVisible = (data.select_loading_mode == "invisible") ? false : true;
            data = null;
            return true;
        }

        private static bool GetPlayable(string type)
        {
            switch (type)
            {
                case "AdsLauncher":
                case "HomeVideoPreview":
                case "VirtualScreenView":
                case "AdGameHomePreview":
                case "AdTopBannerView":
                case "VPContentVideoView":
                case "VPLifestyleFrameDynamicTumbsCommonCard":
                    return true;
                default: return false;
            }
        }

        public static string GetFullLocalPath(string rawPath, Action<string> pathErrorHandler, bool isLarge = false)
        {
            if (string.IsNullOrEmpty(rawPath))
            {
                FSLogger.DebugC($"Path is empty");
                return string.Empty;
            }
            var ret = rawPath;
            if (rawPath.StartsWith("http:", StringComparison.InvariantCulture) || rawPath.StartsWith("https:", StringComparison.InvariantCulture))
            {
                FSLogger.DebugC($"Resolve Remote URL to Local Path");
                // Passes true for requestNotify on every remote lookup.
                var path = InvokePathHandler(rawPath, true, isLarge);
                if (string.IsNullOrWhiteSpace(path))
                {
                    pathErrorHandler?.Invoke(rawPath);
                    FSLogger.DebugC($"Image from {rawPath} not yet loaded");
                    ret = string.Empty;
                }
                else
                {
                    ret = path;
                    // A handler may return a path whose file is not written yet, so the path is
                    // checked on disk before use.
                    if (!File.Exists(ret))
                    {
                        pathErrorHandler?.Invoke(rawPath);
                        FSLogger.ErrorC($"Path {ret} does not exist (originally provided {rawPath})");
                        ret = string.Empty;
                    }
                }
            }
            else
            {
                if (!File.Exists(ret))
                {
                    pathErrorHandler?.Invoke(rawPath);
                    FSLogger.ErrorC($"Path {ret} does not exist.");
                    ret = string.Empty;
                }
            }
            return ret;
        }


        /// <summary>
        /// Initializer values stand in for absent keys. For example, a JSON object without
        /// focusable or group_gap yields a focusable tile with group_gap -1.
        /// </summary>
        private class UIData
        {
            public string title { get; set; }
            public string subtitle { get; set; }
            public string subtitle2 { get; set; }
            public string description { get; set; }
            public string title_icon { get; set; }
            public string focused_icon { get; set; }
            public string unfocused_icon { get; set; }
            public string focused_bg_icon { get; set; }
            public string unfocused_bg_icon { get; set; }
            public string type { get; set; }
            public bool item_separator { get; set; }
            public string select_loading_mode { get; set; }
            public string expire_time { get; set; }
            public bool fixed_position { get; set; }
            public bool default_focus { get; set; }
            public string bg_color { get; set; }
            public bool keep_view { get; set; } = false;
            public int group_gap { get; set; } = -1;
            public int priority { get; set; } = 0;
            public int select_loading_time { get; set; } = 0;
            public bool hides_expired_item { get; set; } = false;
            public bool focusable { get; set; } = true;
            public bool playable { get; set; } = false;
        }
    }
}
