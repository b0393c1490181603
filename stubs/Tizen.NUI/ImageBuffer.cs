// Stand-in for the OS UI toolkit (Tizen.NUI): an image's pixels in memory (none here).
using System;

namespace Tizen.NUI
{
    public class ImageBuffer : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
