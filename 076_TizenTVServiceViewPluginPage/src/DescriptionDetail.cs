/*
 * Holds layout sizes, point sizes and flags for a description or detail area, with type names in
 * DescriptionType and DetailType. Every number defaults to 0, every flag to false and both type
 * strings to null, so any value left unset reads as zero, off or absent.
 */
using System.Text.Json;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class DescriptionDetail
    {
        public int TitleLayoutHeight { get; set; } = 0;

        public int TitleHeight { get; set; } = 0;

        public int TitlePointSize { get; set; } = 0;

        public int ItemGap { get; set; } = 0;

        public int InfoLayoutHeight { get; set; } = 0;

        public int LogoRounded { get; set; } = 0;

        public int InfoLogoLayoutHeight { get; set; } = 0;

        public int LogoImageSize { get; set; } = 0;

        public int ExtraLogoInfoHeight { get; set; } = 0;

        public int ExtraLogoInfoPointSize { get; set; } = 0;

        public int ContentFirstLayerHeight { get; set; } = 0;

        public int HdrLogoHeight { get; set; } = 0;

        public int HdrLogoWidth { get; set; } = 0;

        public int IMDbLayoutHeight { get; set; } = 0;

        public int IMDbLayoutWidth { get; set; } = 0;

        public int DividerImageSize { get; set; } = 0;

        public int ContentPointSize { get; set; } = 0;

        public int ContentHeight { get; set; } = 0;

        public int PriceTextWidth { get; set; } = 0;

        public int DiscountInfoWidth { get; set; } = 0;

        public int IMDbScroeWidth { get; set; } = 0;

        public bool UseTitleLogo { get; set; } = false;

        public bool UseTitlePrice { get; set; } = false;

        /// <summary>
        /// Both type strings start as null, not empty, so readers must check for null before
        /// comparing them.
        /// </summary>
        public string DescriptionType { get; set; } = null;

        public string DetailType { get; set; } = null;
    }
}
