// Stand-in for the OS UI toolkit (Tizen.NUI): an image's pixels in memory (none here).
using System;

namespace Tizen.NUI
{
    public class ImageBuffer : IDisposable
    {
        /// <summary>The pixels' size: none here.</summary>
        public Size2D GetSize() => new Size2D(0, 0);

        /// <summary>The url under which a view shows the pixels: none here (empty).</summary>
        public string GetTextureUrl() => "";

        public void Dispose()
        {
        }
    }
}
