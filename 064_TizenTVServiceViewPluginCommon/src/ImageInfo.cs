/*
 * Reads an image file's pixel size from its header without decoding the image. GetImageSize reads
 * the first 24 bytes once and tries PNG, JPEG and WebP in that order. When a signature matches, it
 * hands the open stream to that format's size reader, which seeks for itself. If none succeeds, a
 * path ending in svg is loaded as XML and sized from the root element's viewBox. Failure gives
 * false with both sizes at -1, except in the short-file case.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Common
{

    internal class ImageInfo
    {
        /// <summary>
        /// Matches the JPEG start-of-image marker FF D8, followed by the FF that opens the first
        /// segment.
        /// </summary>
        private static bool IsJpegHeader(byte[] buf)
        {
            return buf[0] == 0xff && buf[1] == 0xd8 && buf[2] == 0xff;
        }

        /// <summary>
        /// Walks the segments after the 2-byte start marker. Each 10-byte read holds the FF marker,
        /// the segment type and a big-endian length; for frame headers it also holds precision,
        /// then height and width. The walk stops at end of file or at a read that does not start
        /// with FF, and a later frame header overwrites an earlier one.
        /// </summary>
        private static bool GetJpegSize(FileStream stream, out int x, out int y)
        {
            stream.Seek(2, SeekOrigin.Begin);
            bool success = false;
            bool rotated = false;
            x = y = -1;
            int ch = 0;
            byte[] buf = new byte[10];

            while ((ch = stream.Read(buf, 0, buf.Length)) > 0 && buf[0] == 0xff)
            {
                int size = (buf[2] << 8) | buf[3];
                switch (buf[1])
                {
                    case 0xc0:                 //SOF0
                    case 0xc1:                 //SOF1
                    case 0xc2:                 //SOF2
                    case 0xc3:                 //SOF3
                    case 0xc5:                 //SOF5
                    case 0xc6:                 //SOF6
                    case 0xc7:                 //SOF7
                    case 0xc9:                 //SOF9
                    case 0xca:                 //SOF10
                    case 0xcb:                 //SOF11
                    case 0xcd:                 //SOF13
                    case 0xce:                 //SOF14
                    case 0xcf:                 //SOF15
                        y = (buf[5] << 8) | buf[6];
                        x = (buf[7] << 8) | buf[8];
                        success = true;
                        break;
                    case 0xe1:                          /* APP1 */
                        break;
                    case 0xc4:                  //DHT
                        break;
                    case 0xc8:                  //JPEG
                        break;
                    case 0xcc:                  //DAC
                        break;
                }
                // The length counts its own two bytes but not the marker, so the next segment
                // starts size + 2 bytes after this one. With 10 bytes already read, a length of 17
                // skips 9 more.
                stream.Seek(size - ch + 2, SeekOrigin.Current);
            }

            if (success && rotated)
            {
                var temp = x;
                x = y;
                y = temp;
            }

            return success;
        }

        /// <summary>
        /// Checks the 8-byte PNG signature and that the first chunk type, at bytes 12 to 15, is
        /// IHDR.
        /// </summary>
        private static bool IsPngHeader(byte[] buf)
        {
            return (buf[0] == 0x89 && buf[1] == 0x50 && buf[2] == 0x4e && buf[3] == 0x47 && // 0x89 P N G
                    buf[4] == 0x0d && buf[5] == 0x0a && buf[6] == 0x1a && buf[7] == 0x0a && // DOS EOF, DOS line end, DOS line end
                    buf[12] == 0x49 && buf[13] == 0x48 && buf[14] == 0x44 && buf[15] == 0x52);        // I H D R
        }

        private static bool GetPngSize(FileStream stream, out int x, out int y)
        {
            stream.Seek(0, SeekOrigin.Begin);
            byte[] buf = new byte[24];
            int cb = stream.Read(buf, 0, buf.Length);
            if (cb >= 24)
            {
                // IHDR stores width then height as 4-byte big-endian integers at offsets 16 and
                // 20; for example, bytes 00 00 01 E0 give 480.
                x = (buf[16] << 24) + (buf[17] << 16) + (buf[18] << 8) + buf[19];
                y = (buf[20] << 24) + (buf[21] << 16) + (buf[22] << 8) + buf[23];
                return true;
            }
            else
            {
                x = y = -1;
                return false;
            }
        }

        /// <summary>
        /// Requires RIFF at the start and VP8L as the first chunk type, so only lossless WebP files
        /// match here.
        /// </summary>
        private static bool IsWebPHeader(byte[] buf)
        {
            return (buf[0] == 0x52 && buf[1] == 0x49 && buf[2] == 0x46 && buf[3] == 0x46 && // 0x52 0x49 0x46 0x46 R I F F
                    buf[12] == 0x56 && buf[13] == 0x50 && buf[14] == 0x38 && buf[15] == 0x4c);        // V P 8 L
        }

        //https://developers.google.com/speed/webp/docs/riff_container
        private static bool GetWebpSize(FileStream stream, out int x, out int y)
        {
            // Offset 21 skips the RIFF and chunk headers and the VP8L signature byte. The next 4
            // bytes pack width-1 and height-1 as 14-bit little-endian fields.
            stream.Seek(21, SeekOrigin.Begin);
            byte[] buf = new byte[4];
            int cb = stream.Read(buf, 0, buf.Length);
            if (cb >= 4)
            {
                int s = 0;
                x = ((buf[s] | (buf[s + 1] & 0x3F) << 8) + 1);
                // Example: bytes 7F C2 77 00 give width 0x27F+1 = 640 and height (3 | 0x77<<2 |
                // 0<<10)+1 = 480.
                y = (((buf[s + 1] & 0xC0) >> 6 | buf[s + 2] << 2 | (buf[s + 3] & 0x3) << 10) + 1);
                return true;
            }
            else
            {
                x = y = -1;
                return false;
            }
        }

        internal static bool GetImageSize(string path, out int x, out int y)
        {
            byte[] buf = new byte[24];
            x = y = 0;

            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    long size = stream.Length;
                    // A file under 24 bytes cannot hold any of the checked headers; this early
                    // return leaves both sizes at 0, not -1.
                    if (size < 24)
                    {
                        FSLogger.ErrorC("GetImageSize strange file size, len = %d1", size);
                        return false;
                    }
                    stream.Read(buf, 0, 24);

                    if (IsPngHeader(buf) && GetPngSize(stream, out x, out y))
                    {
                        FSLogger.DebugC("GetImageSize is %d1x%d2 for PNG %s1", x, y, path);
                        return true;
                    }
                    else if (IsJpegHeader(buf) && GetJpegSize(stream, out x, out y))
                    {
                        FSLogger.DebugC("GetImageSize is %d1x%d2 for JPEG %s1", x, y, path);
                        return true;
                    }
                    else if (IsWebPHeader(buf) && GetWebpSize(stream, out x, out y))
                    {
                        FSLogger.DebugC("GetImageSize is %d1x%d2 for webp %s1", x, y, path);
                        return true;
                    }
                }
            }
            catch (DirectoryNotFoundException e)
            {
                // A missing file or directory is logged and rethrown to the caller. Any other
                // error is logged and falls through to the SVG attempt.
                FSLogger.Error(e);
                throw;
            }
            catch (FileNotFoundException e)
            {
                FSLogger.Error(e);
                throw;
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e);
            }

            try {
                // The check is a case-sensitive suffix match with no dot required.
                // XDocument.Elements yields only the root element, so the loop reads the root's
                // viewBox.
                if (path.EndsWith("svg"))
                {
                    var xdoc = XDocument.Load(path);
                    var elementList = xdoc.Elements();
                    string viewBoxValue = null;
                    foreach (XElement element in elementList)
                    {
                        // If the root has no viewBox, Attribute returns null, reading Value
                        // throws, and the method ends in the catch below.
                        viewBoxValue = element.Attribute("viewBox").Value;
                    }

                    if (viewBoxValue != null)
                    {
                        FSLogger.DebugC(viewBoxValue);
                        // The split is on single spaces, so "0 0 48 32" gives width 48 and height
                        // 32. A viewBox with commas or repeated spaces fails to parse and ends in
                        // the catch.
                        string[] viewBoxSizeValue = viewBoxValue.Split(' ');
                        // x = viewBox min-x, viewBox min-y, width, height
                        x = int.Parse(viewBoxSizeValue[2], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture );
                        // y = viewBox min-x, viewBox min-y, width, height
                        y = int.Parse(viewBoxSizeValue[3], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture );
                        FSLogger.InfoC("GetImageSize is %d1x%d2 for SVG %s1", x, y, path);
                        return true;
                    }
                    else
                    {
                        FSLogger.DebugC("viewBox is null path: %s1", path);
                    }
                }
            }
            catch (Exception e) {
                FSLogger.Error(e);
            }

            FSLogger.ErrorC("Unsupported file format for %s1", path);
            y = x = -1;
            return false;
        }
    }

}
