/*
 * Comparers that sort DotNetApp objects by AppID, Title, RunTitle, AppVersion, InfoLinkVersion or
 * ApiVersion, for use with a sort such as List.Sort. Each one uses string.CompareOrdinal, which
 * compares character codes rather than culture rules, and places null before any string. The
 * descending classes swap the two arguments instead of negating the result. The AppVersion and
 * ApiVersion comparers fall back to AppID when the versions are equal, so equal versions still get
 * a fixed order.
 */
using System.Collections.Generic;
using Tizen.Network.Connection;

namespace AppInfoViewer
{
    public class AppComparerAppIDAscending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            return string.CompareOrdinal(x.AppID, y.AppID);
        }
    }

    public class AppComparerAppIDDescending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            return string.CompareOrdinal(y.AppID, x.AppID);
        }
    }

    public class AppComparerTitleAscending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            return string.CompareOrdinal(x.Title, y.Title);
        }
    }

    public class AppComparerTitleDescending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            return string.CompareOrdinal(y.Title, x.Title);
        }
    }

    public class AppComparerRunTitleAscending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            return string.CompareOrdinal(x.RunTitle, y.RunTitle);
        }
    }

    public class AppComparerRunTitleDescending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            return string.CompareOrdinal(y.RunTitle, x.RunTitle);
        }
    }

    public class AppComparerAppVersionAscending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            // Ordinal comparison does not read version numbers as numbers: "1.10.0" against
            // "1.9.0" compares '1' with '9' at index 2, so "1.10.0" sorts first.
            int result = string.CompareOrdinal(x.AppVersion, y.AppVersion);
            if (result == 0)
            {
                result = string.CompareOrdinal(x.AppID, y.AppID);
            }
            return result;
        }
    }

    public class AppComparerAppVersionDescending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            int result = string.CompareOrdinal(y.AppVersion, x.AppVersion);
            if (result == 0)
            {
                // The tie-breaker is also reversed here, so the whole order is the exact reverse
                // of the ascending comparer.
                result = string.CompareOrdinal(y.AppID, x.AppID);
            }
            return result;
        }
    }

    public class AppComparerInfoLinkVersionAscending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            // The version and AppID are joined before comparing, so AppID only decides when one
            // joined string reaches a character the other lacks. When one version is a prefix of
            // the other, the shorter version's AppID is compared against the longer version's
            // extra characters: "A"+"z" against "AB"+"a" puts "AB" first, because 'z' is greater
            // than 'B'.
            return string.CompareOrdinal(x.InfoLinkVersion + x.AppID, y.InfoLinkVersion + y.AppID);
        }
    }

    public class AppComparerInfoLinkVersionDescending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            return string.CompareOrdinal(y.InfoLinkVersion + y.AppID, x.InfoLinkVersion + x.AppID);
        }
    }

    public class AppComparerApiVersionAscending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            int result = string.CompareOrdinal(x.ApiVersion, y.ApiVersion);
            if (result == 0)
            {
                result = string.CompareOrdinal(x.AppID, y.AppID);
            }
            return result;
        }
    }
}
