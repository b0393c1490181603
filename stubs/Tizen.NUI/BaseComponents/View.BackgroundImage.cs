// Stand-in for the OS UI toolkit (Tizen.NUI): a view's background picture (the file's path), kept; nothing is drawn.
namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        /// <summary>The path of the picture drawn behind the view (null until set).</summary>
        public string BackgroundImage { get; set; }
    }
}
