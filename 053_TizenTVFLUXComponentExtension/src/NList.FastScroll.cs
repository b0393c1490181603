namespace Tizen.TV.FLUX.Component.Extension
{
    public partial class NList
    {
        /// <summary>Whether the list's items take part in fast scrolling (a held arrow key moving page by page).</summary>
        public bool IsItemForFastScroll { get; set; }
    }
}
