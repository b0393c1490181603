/*
 * Holds banner element names as constants, each equal to its own identifier, so the same string
 * can be used wherever one of these elements is named.
 */
using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The element names of a banner preset.</summary>
    internal static class Tag
    {
        internal const string RootLayout = "RootLayout";
        internal const string BannerView = "BannerView";
        internal const string ADLayout = "ADLayout";
        internal const string SponsoredMarkArea = "SponsoredMarkArea";
        internal const string ADText = "ADText";
        internal const string SponsoredText = "SponsoredText";
        internal const string Pagination = "Pagination";
        internal const string PaginationArea = "PaginationArea";
    }
}
