/*
 * Resolves image locations given to views into local file paths and reports the ones that could
 * not be resolved yet. Both GetLocalPath overloads send each input through GetFullLocalPath, which
 * passes only http: and https: URLs to the registered GetPathHandler and checks that the returned
 * file exists. Failed URLs are collected in a list and handed to the ImageUpdateManager together
 * with the entity, if a manager has been set. The handler and manager are stored on the shared
 * instance from GetInstance, so they must be set before paths are requested, or remote URLs
 * resolve to empty strings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    public class ResourceManager
    {
        private static ResourceManager Instance;
        private ImageUpdateManager imageUpdateManager = null;
        private GetPathHandler pathHandler;
        private UseDoneImageHandler useDoneHandler = null;

        private ResourceManager()
        {
        }

        public void SetResourcePath(string resourcePath)
        {
        }

        public void SetPathHandler(GetPathHandler handler)
        {
            pathHandler = handler;
        }

        public string GetResourcePath()
        {
            return null;
        }

        public void SetImageUpdateManager(ImageUpdateManager imageUpdateManager)
        {
            this.imageUpdateManager = imageUpdateManager;
        }

        /// <summary>
        /// Once a handler is stored, later assignments are ignored; assigning null first leaves the
        /// slot open for a later handler.
        /// </summary>
        public UseDoneImageHandler UseDoneHandler
        {
            get
            {
                return useDoneHandler;
            }

            set
            {
                if (useDoneHandler == null)
                {
                    useDoneHandler = value;
                }
            }
        }

        /// <summary>
        /// Creates the shared instance lazily on first call; the handlers set on it are shared by
        /// every caller.
        /// </summary>
        public static ResourceManager GetInstance()
        {
            if (Instance == null)
            {
                Instance = new ResourceManager();
            }

            return Instance;
        }

        public void GetImageSize(string path, out int width, out int height)
        {
            ImageInfo.GetImageSize(path, out width, out height);
        }

        /// <summary>
        /// Each icon falls back to the other when its own path comes back empty. For example, if
        /// the focused URL is not loaded yet and the unfocused one resolves to a file, both outputs
        /// get that file; if neither resolves, both are empty.
        /// </summary>
        public void GetLocalPath(Entity entity, string focusedIcon, string unfocusedIcon, out string focusedLocalUrl, out string unfocusedLocalUrl)
        {
            FSLogger.DebugC("GetLocalPath");

            var pathErrors = new List<string>();

            // The list's Add method serves as the error callback, so each failed URL from either
            // icon lands in one list.
            var unfocusedFullPath = GetFullLocalPath(unfocusedIcon, this.pathHandler, pathErrors.Add);
            var focusedFullPath = GetFullLocalPath(focusedIcon, this.pathHandler, pathErrors.Add);

            unfocusedLocalUrl = GetReplacementIfBetter(unfocusedFullPath, focusedFullPath);
            focusedLocalUrl = GetReplacementIfBetter(focusedFullPath, unfocusedFullPath);

            // Unresolved URLs are registered against the entity only when a manager was set;
            // otherwise they are dropped.
            if (pathErrors.Count > 0 && imageUpdateManager != null)
            {
                imageUpdateManager.RegisterUrls(entity, pathErrors);
            }
        }

        public void GetLocalPath(Entity entity, string url, out string LocalUrl)
        {
            FSLogger.DebugC("GetLocalPath");

            var pathErrors = new List<string>();

            LocalUrl = GetFullLocalPath(url, pathHandler, pathErrors.Add);

            if (pathErrors.Count > 0 && imageUpdateManager != null)
            {
                imageUpdateManager.RegisterUrls(entity, pathErrors);
            }
        }

        /// <summary>
        /// Paths that do not start with http: or https: are returned as given, without any
        /// existence check. A null or empty input returns an empty string and is not reported as an
        /// error.
        /// </summary>
        private string GetFullLocalPath(string rawPath, GetPathHandler pathHandler, Action<string> pathErrorHandler)
        {
            if (string.IsNullOrEmpty(rawPath))
            {
                FSLogger.DebugC("Path is empty");
                return string.Empty;
            }

            string result = rawPath;

            if (rawPath.StartsWith("http:", StringComparison.InvariantCulture) ||
                rawPath.StartsWith("https:", StringComparison.InvariantCulture))
            {
                FSLogger.DebugC("Resolve Remote URL to Local Path");

                // The second argument is passed as true on every call here; with no handler set,
                // the result is null and counts as unresolved.
                var remotePathResolved = pathHandler?.Invoke(rawPath, true);

                if(string.IsNullOrWhiteSpace(remotePathResolved))
                {
                    pathErrorHandler?.Invoke(rawPath);
                    FSLogger.DebugC("Image from %s1 not yet loaded", rawPath);
                    result = string.Empty;
                }
                else
                {
                    result = remotePathResolved;
                }

                // Also rejects a resolved path whose file is absent, so callers only receive a
                // remote URL's local path when the file exists.
                if (!File.Exists(result))
                {
                    pathErrorHandler?.Invoke(rawPath);
                    FSLogger.ErrorC("Path %s1 does not exist (originally provided %s2)", result, rawPath);
                    result = string.Empty;
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps the path unless it is null, empty or whitespace, in which case the other candidate
        /// is returned as is, even if it is empty too.
        /// </summary>
        private string GetReplacementIfBetter(string path, string replacement)
        {
            if(string.IsNullOrWhiteSpace(path))
            {
                return replacement;
            }
            else
            {
                return path;
            }
        }
    }
}
