// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view showing an image file (its path kept; not loaded).
using System;
using Tizen.NUI.Binding;

namespace Tizen.NUI.BaseComponents
{
    public class ImageView : View
    {
        public ImageView() { }

        public ImageView(string url)
        {
            ResourceUrl = url;
        }

        public static readonly BindableProperty ResourceUrlProperty = BindableProperty.Create(nameof(ResourceUrl), typeof(string), typeof(ImageView), "");

        public string ResourceUrl
        {
            get => (string)GetValue(ResourceUrlProperty);
            set => SetValue(ResourceUrlProperty, value);
        }

        public void SetImage(string url) => ResourceUrl = url;

        /// <summary>Whether the image loads before ResourceUrl returns (kept; nothing is loaded).</summary>
        public bool SynchronousLoading { get; set; }

        /// <summary>The part of the image shown, in fractions of its size.</summary>
        public RelativeVector4 PixelArea { get; set; } = new RelativeVector4(0, 0, 1, 1);

        /// <summary>The image's own size, read from a PNG file's header; 0 x 0 for any other file.</summary>
        public Size2D NaturalSize2D => ImageLoader.GetOriginalImageSize(ResourceUrl);

        public class ResourceReadyEventArgs : global::System.EventArgs
        {
        }

        /// <summary>Raised when the image is ready (never here: no image is loaded).</summary>
        public event EventHandler<ResourceReadyEventArgs> ResourceReady;

        public enum LoadingStatusType
        {
            Preparing,
            Ready,
            Failed,
        }

        /// <summary>Ready once the view has an image (nothing is loaded or decoded), else preparing.</summary>
        public LoadingStatusType LoadingStatus => string.IsNullOrEmpty(ResourceUrl) ? LoadingStatusType.Preparing : LoadingStatusType.Ready;

        /// <summary>How the image fits the view (kept).</summary>
        public FittingModeType FittingMode { get; set; }

        /// <summary>The native image view's property indices (see Interop.ImageView).</summary>
        internal new class Property
        {
            internal static readonly int IMAGE = Interop.ImageView.ImageGet();
        }

        // 056's image members, kept as set.
        public Rectangle Border { get; set; }
        public PropertyMap Image { get; set; }
    }
}
