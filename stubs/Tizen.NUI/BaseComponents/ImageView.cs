// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view showing an image file (its path kept; not loaded).
using System;
using System.Buffers.Binary;
using System.IO;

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

        /// <summary>Whether the image loads before ResourceUrl returns (kept; nothing is loaded).</summary>
        public bool SynchronosLoading { get; set; }

        /// <summary>The part of the image shown, in fractions of its size.</summary>
        public RelativeVector4 PixelArea { get; set; } = new RelativeVector4(0, 0, 1, 1);

        /// <summary>The image's own size, read from a PNG file's header; 0 x 0 for any other file.</summary>
        public Size2D NaturalSize2D
        {
            get
            {
                try
                {
                    byte[] head = new byte[24];
                    using (var file = File.OpenRead(ResourceUrl))
                    {
                        if (file.Read(head, 0, 24) == 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
                        {
                            return new Size2D(BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(16)),
                                BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(20)));
                        }
                    }
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
                catch (ArgumentException) { }
                return new Size2D(0, 0);
            }
        }

        public class ResourceReadyEventArgs : global::System.EventArgs
        {
        }

        // 056's image members, kept as set.
        public Rectangle Border { get; set; }
        public PropertyMap Image { get; set; }
        public Extents Padding { get; set; }
    }
}
