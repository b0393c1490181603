/*
 * Reads only enough of an image file to report its pixel size. It recognises PNG and JPEG by their
 * leading bytes and SVG by a viewBox attribute on the XML root. GetImageInfo checks privileges and
 * existence, requires at least 24 bytes, and then hands the open stream or the path to the
 * matching size reader. A missing, short, unrecognised or unreadable file yields an FSImageInfo
 * with Validation false and both sizes at -1. Exceptions raised while reading are logged at debug
 * level rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Tizen.TV.Service.CoBA.Common
{
    internal class FSImageInfo
    {
        public bool Validation = false;

        /// <summary>
        /// -1 marks a size that was not read. Each reader sets Validation to true only together
        /// with, or after, filling both sizes.
        /// </summary>
        public int Width = -1;
        public int Height = -1;
    }

    internal class ImageChecker
    {
        public static FSImageInfo GetImageInfo(string path)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            if (!File.Exists(path))
            {
                FSLogger.Error("File not exist: %s, %d", path);
                return new FSImageInfo();
            }

            byte[] buf = new byte[24];
            try
            {
                using (FileStream f = File.OpenRead(path))
                {
                    long fileLen = f.Length;
                    if (fileLen < 24)
                    {
                        string format = "GetImageSize strange file size, len = %s, %d";
                        FSLogger.Debug(format, fileLen, path);
                        return new FSImageInfo();
                    }

                    // The PNG and JPEG tests examine this 24-byte prefix. The SVG test instead
                    // reloads the whole file as XML by path, so a binary file makes XDocument.Load
                    // throw and ends in the invalid result below.
                    f.Read(buf, 0, 24);
                    if (IsPngHeader(buf))
                    {
                        return CheckPngSize(f);
                    }
                    else if (IsJpegHeader(buf))
                    {
                        return CheckJpegSize(f);
                    }
                    else if (IsSvgHeader(path))
                    {
                        return CheckSvgSize(path);
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Debug(ex.Message);
            }

            FSLogger.Error("%s is invalid", path);
            return new FSImageInfo();
        }

        private static bool IsPngHeader(byte[] buf)
        {
            // Checks the eight-byte PNG signature and that bytes 12-15 name the IHDR chunk, which
            // holds the size fields that CheckPngSize reads.
            return (buf[0] == 0x89 && buf[1] == 0x50 && buf[2] == 0x4E && buf[3] == 0x47 && buf[4] == 0x0D && buf[5] == 0x0A && buf[6] == 0x1A && buf[7] == 0x0A && buf[12] == 0x49 && buf[13] == 0x48 && buf[14] == 0x44 && buf[15] == 0x52);
        }

        private static FSImageInfo CheckPngSize(FileStream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            byte[] buf = new byte[24];
            int len = stream.Read(buf, 0, buf.Length);
            FSImageInfo info = new FSImageInfo();
            if (len < 24)
            {
                FSLogger.Error("GetImageSize, len = %d", len);
                return info;
            }

            // IHDR stores width and height as big-endian 32-bit values at offsets 16 and 20; for
            // example, bytes 00 00 02 80 give 640.
            info.Width = (buf[16] << 24) + (buf[17] << 16) + (buf[18] << 8) + (buf[19]);
            info.Height = ((buf[20] << 24) + (buf[21] << 16) + (buf[22] << 8) + (buf[23]));
            info.Validation = true;

            return info;
        }

        private static bool IsJpegHeader(byte[] buf)
        {
            return (buf[0] == 0xFF && buf[1] == 0xD8 && buf[2] == 0xFF);
        }

        private static FSImageInfo CheckJpegSize(FileStream stream)
        {
            // Skips the two-byte start marker FF D8. Each 10-byte read then holds a marker (FF xx)
            // and the big-endian segment length; for SOF markers it also holds the precision byte,
            // the height at bytes 5-6 and the width at bytes 7-8.
            stream.Seek(2, SeekOrigin.Begin);
            FSImageInfo info = new FSImageInfo();
            int len = 0;
            byte[] buf = new byte[10];
            len = stream.Read(buf, 0, buf.Length);
            // Scanning stops at end of file, or when the byte at the expected marker position is
            // not FF. It does not stop at the first SOF, so a later SOF overwrites the size.
            while (len > 0 && buf[0] == 0xFF)
            {
                int section_len = (buf[2] << 8 | buf[3]);
                switch (buf[1])
                {
                    case 0xC0:
                    case 0xC1:
                    case 0xC2:
                    case 0xC3:
                    case 0xC5:
                    case 0xC6:
                    case 0xC7:
                    case 0xC9:
                    case 0xCA:
                    case 0xCB:
                    case 0xCD:
                    case 0xCE:
                    case 0xCF: // SOF
                        info.Height = (buf[5] << 8 | buf[6]);
                        info.Width = (buf[7] << 8 | buf[8]);
                        info.Validation = true;
                        break;
                    case 0xE1: // Just exif
                        break;
                    case 0xC4: // DHT
                        break;
                    case 0xC8:
                        break;
                    case 0xCC: // DAC
                        break;
                }
                // The segment length counts its own two bytes but not the marker, so the next
                // marker lies section_len + 2 bytes past this one. Because len bytes have already
                // been read, the seek is relative: a length of 16 after a full 10-byte read moves
                // 8 bytes forward.
                stream.Seek((section_len) - len + 2, SeekOrigin.Current);
                len = stream.Read(buf, 0, 10);
            }

            return info;
        }

        /* Reference: https://fileinfo.com/extension/svg */
        private static bool IsSvgHeader(string path)
        {
            /* For the Image sized in pixel, used following code */
            XDocument doc = XDocument.Load(path);
            // Elements() on the document yields only the root element, so viewBox is taken from
            // the root, and any non-empty value counts as SVG.
            IEnumerable<XElement> sizeatts = doc.Elements();

            string viewbox = null;
            foreach (XElement el in sizeatts)
            {
                viewbox = (el.Attribute("viewBox").Value);
            }

            return (string.IsNullOrEmpty(viewbox) ? false : true);
        }

        private static FSImageInfo CheckSvgSize(string path)
        {
            FSImageInfo info = new FSImageInfo();
            // The suffix test is case-sensitive and does not require a dot, so "icon.SVG" is
            // rejected while any path ending in "svg" passes.
            if (!path.EndsWith("svg"))
                return info;

            XDocument doc = XDocument.Load(path);
            IEnumerable<XElement> parsedObj = doc.Elements();

            string viewbox = null;
            foreach (XElement el in parsedObj)
            {
                FSLogger.Debug($"{el}");
                viewbox = (el.Attribute("viewBox").Value);
            }

            if (viewbox == null)
            {
                return info;
            }

            FSLogger.Debug(viewbox ?? "");

            // viewBox holds min-x, min-y, width and height separated by single spaces, so "0 0 120
            // 80" gives 120 x 80. A decimal or comma-separated value makes parsing throw, and
            // GetImageInfo catches that exception.
            string[] strArray = viewbox.Split(' ');
            info.Width = int.Parse(strArray[2]);
            info.Height = int.Parse(strArray[3]);
            info.Validation = true;

            return info;
        }
    }
}
