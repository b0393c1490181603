// Stand-in for the OS UI toolkit (Tizen.NUI): image file facts without decoding: a PNG file's size from its header.
using System;
using System.Buffers.Binary;
using System.IO;

namespace Tizen.NUI
{
    public static class ImageLoader
    {
        /// <summary>The image's own size, read from a PNG file's header; 0 x 0 for any other file.</summary>
        public static Size2D GetOriginalImageSize(string filename, bool orientationCorrection = true)
        {
            try
            {
                byte[] head = new byte[24];
                using (var file = File.OpenRead(filename))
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
}
