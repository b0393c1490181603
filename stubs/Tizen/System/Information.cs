// Stand-in for the OS system information (Tizen.System.Information): feature flags and device values from a key=value file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Tizen.System
{
    /// <summary>
    /// Answers from the system-info.ini of stubs/native (copied beside the program; SYSTEM_INFO_INI names another
    /// file), the same file the native system-info stand-in reads. A key it lacks is a feature that is off: false.
    /// </summary>
    public static class Information
    {
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values != null)
                {
                    return values;
                }
                var read = new Dictionary<string, string>();
                string file = Environment.GetEnvironmentVariable("SYSTEM_INFO_INI");
                if (string.IsNullOrEmpty(file))
                {
                    file = Path.Combine(AppContext.BaseDirectory, "system-info.ini");
                }
                if (File.Exists(file))
                {
                    foreach (string raw in File.ReadAllLines(file))
                    {
                        string line = raw.Trim();
                        int eq = line.IndexOf('=');
                        if (line.StartsWith("#") || eq <= 0)
                        {
                            continue;
                        }
                        read[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
                return values = read;
            }
        }

        /// <summary>The key's value as a bool, int, double or string; false (and default) when the file lacks it.</summary>
        public static bool TryGetValue<T>(string key, out T value)
        {
            value = default(T);
            if (key == null || !Values.TryGetValue(key, out string text))
            {
                return false;
            }
            try
            {
                value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException)
            {
                return false;
            }
        }
    }
}
