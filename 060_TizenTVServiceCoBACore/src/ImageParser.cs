/*
 * Pulls one image URL out of a JSON string. It checks "image" first and falls back to
 * "focused_icon", returning true with a one-element array holding the first non-blank value. Null
 * input, no usable key or a parse error give false and a null array. On an exception, the raw
 * string is also appended to a log file under DB.PATH_DATA.
 */
using System;
using System.IO;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ImageParser
    {
        public static bool GetImage(string str, out string[] lists)
        {
            if (str == null)
            {
                FSLogger.DebugC("str is null");
                lists = null;
                return false;
            }

            try
            {
                FSLogger.DebugC("GetImage str:%s1", str);
                using (JsonMap jsonMap = new JsonMap())
                {
                    jsonMap.Parse(str);
                    string[] keys = new string[2] {"image", "focused_icon"};
                    foreach (var key in keys)
                    {
                        string img = jsonMap.GetValueStr(jsonMap.GetNode(key));
                        if (!string.IsNullOrWhiteSpace(img))
                        {
                            lists = new string[1] {img};
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Stream file = File.Open(DB.PATH_DATA + "log", FileMode.Append);
                using (BinaryWriter bw = new BinaryWriter(file))
                {
                    // BinaryWriter writes the string with a length prefix, so the file holds
                    // length-prefixed entries rather than plain text lines.
                    bw.Write(str + '\n');
                }

                FSLogger.Exception(e);
            }

            lists = null;
            return false;
        }
    }
}
