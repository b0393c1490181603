using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "P_GalleryBanner_01" of a gallery banner.</summary>
    public class PGalleryBanner01 : PBannerBase
    {
        public PGalleryBanner01() : base()
        {
        }
    }
}
