// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view showing an image file (its path kept; not loaded).
namespace Tizen.NUI.BaseComponents
{
    public class ImageView : View
    {
        public ImageView() { }

        public ImageView(string url)
        {
            ResourceUrl = url;
        }

        public string ResourceUrl { get; set; } = "";

        public void SetImage(string url) => ResourceUrl = url;

        public class ResourceReadyEventArgs : global::System.EventArgs
        {
        }

        // 056's image members, kept as set.
        public Rectangle Border { get; set; }
        public PropertyMap Image { get; set; }
        public Extents Padding { get; set; }
    }
}
