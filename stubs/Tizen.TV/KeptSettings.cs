// Stand-in for the TV daemons' store of what their libraries are set (the picture and sound library, the sound manager):
// whole numbers by name in a file of the OS's run folder (RunFolder, TV_RUN_DIR), read by every process started with that
// folder and kept across restarts, as the daemons keep them for every app.
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tizen.Applications;

namespace Tizen.TV
{
    /// <summary>One library's values: the file of that name in the run folder, a line "KEY VALUE" a value; each read and
    /// each set opens it under a file lock (a set rewrites it).</summary>
    internal sealed class KeptSettings
    {
        private readonly string name;

        internal KeptSettings(string name)
        {
            this.name = name;
        }

        /// <summary>The value set under <paramref name="key"/>, else <paramref name="unset"/>.</summary>
        internal int Get(string key, int unset)
        {
            using (FileStream file = OpenLocked())
            {
                return Read(file).TryGetValue(key, out int value) ? value : unset;
            }
        }

        internal void Set(string key, int value)
        {
            using (FileStream file = OpenLocked())
            {
                Dictionary<string, int> values = Read(file);
                values[key] = value;
                file.SetLength(0);
                file.Position = 0;
                using (var writer = new StreamWriter(file))
                {
                    foreach (KeyValuePair<string, int> pair in values)
                    {
                        writer.WriteLine(pair.Key + " " + pair.Value);
                    }
                }
            }
        }

        private static Dictionary<string, int> Read(FileStream file)
        {
            var values = new Dictionary<string, int>();
            using (var reader = new StreamReader(file, leaveOpen: true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] parts = line.Split(' ');
                    if (parts.Length == 2 && int.TryParse(parts[1], out int value))
                    {
                        values[parts[0]] = value;
                    }
                }
            }
            return values;
        }

        private FileStream OpenLocked()
        {
            string path = RunFolder.PathOf(name);
            for (int tries = 0; ; tries++)
            {
                try
                {
                    return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (tries < 200)
                {
                    Thread.Sleep(10);
                }
            }
        }
    }
}
