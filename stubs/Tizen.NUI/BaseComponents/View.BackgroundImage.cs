// Stand-in for the OS UI toolkit (Tizen.NUI): a view's background image.
namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        /// <summary>The path of the image drawn behind the view (kept; nothing is drawn here).</summary>
        public string BackgroundImage { get; set; }
    }
}
