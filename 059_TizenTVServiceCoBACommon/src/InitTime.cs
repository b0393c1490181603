/*
 * Sets FSLogger.dloginittime from system uptime only when the boottime marker file exists; without
 * it, the field is left untouched.
 */
using System;
using System.Globalization;
using System.IO;

namespace Tizen.TV.Service.CoBA.Common
{
    class InitTime
    {
        public InitTime()
        {
            if (!File.Exists("/home/owner/share/boottime"))
            {
                // not boot strapped
                // Do nothing.
            }
            else
            {
                using (var reader = new StreamReader("/proc/uptime"))
                {
                    try
                    {
                        string buf = reader.ReadToEnd();

                        string[] items = buf.Split(' ');
                        // The first field of /proc/uptime is in seconds. For "12.5 30.1", uptime
                        // is 12.5 and dloginittime becomes 12500000, that is seconds times one
                        // million.
                        float uptime = float.Parse(items[0], NumberStyles.Any, CultureInfo.InvariantCulture); 

                        FSLogger.dloginittime = (long)(uptime * 1000 * 1000);
                    }
                    catch (Exception)
                    {
                        // Any read or parse failure falls back to 0.
                        FSLogger.dloginittime = 0;
                    }
                }

            }
        }
    }
}
