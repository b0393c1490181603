/*
 * Holds the launcher type name "Media" as an internal string shared within the home components
 * namespace.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

using Tizen.TV.DownloadableApplications;
using Tizen.TV.System;
using Tizen.TV.Application;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class LauncherType
    {
        internal static readonly string Media = "Media";
    }
}
