namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// UIData
    /// </summary>
    public class UIData
    {
        /// <summary>
        /// extension
        /// </summary>
        public object extension { get; set; } = null;
    }

    /// <summary>
    /// CategoryRootExtension
    /// </summary>
    public class CategoryRootExtension
    {
        /// <summary>
        /// app_id
        /// </summary>
        public string app_id { get; set; } = "";

        /// <summary>
        /// bp_id
        /// </summary>
        public string bp_id { get; set; } = "";

        /// <summary>
        /// root_id
        /// </summary>
        public string root_id { get; set; } = "";

        /// <summary>
        /// sync_range
        /// </summary>
        public int sync_range { get; set; } = GUIDef.DEFAULT_SYNC_RANGE;

        /// <summary>
        /// portrait_sync_range
        /// </summary>
        public int portrait_sync_range { get; set; } = GUIDef.DEFAULT_SYNC_RANGE;

        /// <summary>
        /// preloading
        /// </summary>
        public bool preloading { get; set; } = false;

        /// <summary>
        /// composition_item
        /// </summary>
        public  bool composition_item { get; set; } = false;
    }
}
