namespace Tizen.TV.FLUX.Component
{
    public partial class ListBase
    {
        /// <summary>
        /// Whether a page move reuses the item views that leave the page for the items that come in (the list's recycler
        /// always does so here)
        /// </summary>
        public bool PageScrollRecycleEnabled { get; set; }
    }
}
