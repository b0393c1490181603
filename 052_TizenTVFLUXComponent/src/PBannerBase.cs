namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    ///  Base class of banner. It has elements to create banner.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public class PBannerBase : PresetBase
    {
        /// <summary>
        /// Create pagination and set data to dictionary
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        /// <since_tizen> 6 </since_tizen>
        internal Pagination CreateBannerPagination(string name)
        {
            // Pagination_01 chip, two units high, with 2x2 unit dots.
            var cpc = new Pagination(ComponentChip.Pagination_01.Name)
            {
                Name = name,
                UnitSizeHeight = 2,
                DotSize = new UnitSize(2, 2)
            };
            // Storing the element under its name overwrites any earlier one with the same name.
            elements[name] = cpc;
            return cpc;
        }
    }
}
