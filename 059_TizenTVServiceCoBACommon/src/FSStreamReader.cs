/*
 * Keeps a file as two alternating copies, filename.1 and filename.2, so a new write does not
 * overwrite the last complete copy. FSStreamWriter writes a version number on the first line, then
 * the caller's lines, and on Dispose a final line containing MAGIC_KEY. A copy counts as complete
 * only when its last line contains that marker. The writer overwrites the copy with the lower or
 * unusable version and numbers it one higher. FSStreamReader opens the copy with the higher usable
 * version, consumes the version line, and hides the marker from the caller.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Writes one new copy per instance. The data counts as saved only once Dispose has written the
    /// marker, so an interrupted write leaves the older copy as the newest complete one.
    /// </summary>
    public class FSStreamWriter : IDisposable
    {
        /// <summary>
        /// FSStreamReader treats any line containing this text as the end of the data, so content
        /// lines must not contain it.
        /// </summary>
        public const string MAGIC_KEY = "EOFCOBA";

        private Stream stream1 = null;
        private Stream stream2 = null;
        private Stream stream = null;
        private StreamWriter writer = null;
        /// <summary>
        /// The version written to the new copy: one more than the newest version found, or 0 when
        /// none could be read.
        /// </summary>
        private int version = 0;
        private string name = "";

        public FSStreamWriter(string filename)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FileInfo fileInfo1 = new FileInfo(filename + ".1");
            FileInfo fileInfo2 = new FileInfo(filename + ".2");
            name = filename;
            StreamReader reader;
            StreamReader reader2;
            // When both copies exist, each one's version is read from its first line and set to -1
            // if its last line lacks the marker. A parse error is only logged, which leaves that
            // version at 0.
            if (fileInfo1.Exists && fileInfo2.Exists)
            {
                int version1 = 0;
                int version2 = 0;

                FSLogger.DebugC(".");
                using (stream1 = File.Open(filename + ".1", FileMode.Open))
                {
                    try
                    {
                        using (reader = new StreamReader(stream1))
                        {
                            version1 = int.Parse(reader.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                        }
                        string lastvalue = File.ReadLines(filename + ".1").Last();
                        if (!lastvalue.Contains(MAGIC_KEY))
                        {
                            version1 = -1;
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Message:%s1", s1: e.Message);
                    }
                    stream1.Dispose();
                    stream1.Close();
                }
                using (stream2 = File.Open(filename + ".2", FileMode.Open))
                {
                    try
                    {
                        using (reader2 = new StreamReader(stream2))
                        {
                            version2 = int.Parse(reader2.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                        }
                        string lastvalue = File.ReadLines(filename + ".2").Last();
                        if (!lastvalue.Contains(MAGIC_KEY))
                        {
                            version2 = -1;
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Message:%s1", s1: e.Message);
                    }
                    stream2.Dispose();
                    stream2.Close();
                }
                // The copy with the lower version is overwritten. Example: if .1 is at 7 and .2 is
                // at 8, both complete, then 7 > 8 is false and .1 is recreated with version 9. If
                // .2 lacked the marker it would count as -1, so .2 would be recreated with version
                // 8 and .1 kept intact. Equal versions overwrite .1.
                if (version1 > version2)
                {
                    version = version1 + 1;
                    stream = File.Open(filename + ".2", FileMode.Create);
                    FSLogger.DebugC(".");
                }
                else
                {
                    version = version2 + 1;
                    stream = File.Open(filename + ".1", FileMode.Create);
                    FSLogger.DebugC(".");
                }
                // FileMode.Create truncates the chosen slot, so the version line written here
                // becomes its first line.
                writer = new StreamWriter(stream);
                writer.WriteLine(version);
            }
            else
            {

                // find the older one
                StreamReader reader1 = null;
                string writeTarget = "";
                // When only one copy exists, its version plus one is written to the other slot, so
                // the existing copy is kept.
                if (fileInfo1.Exists)
                {
                    stream = File.Open(filename + ".1", FileMode.Open);
                    writeTarget = filename + ".2";
                    FSLogger.DebugC(".");
                }
                else if (fileInfo2.Exists)
                {
                    stream = File.Open(filename + ".2", FileMode.Open);
                    writeTarget = filename + ".1";
                    FSLogger.DebugC(".");
                }
                else // filesystem fail.!
                {
                    // When neither copy exists, .1 is created and, since no version was read, it
                    // starts at 0.
                    writeTarget = filename + ".1";
                }
                // The single existing copy is read only for its first line and is closed before
                // the other slot is opened for writing.
                if (stream != null)
                {
                    using (reader1 = new StreamReader(stream))
                    {
                        try
                        {
                            version = int.Parse(reader1.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture) + 1;
                        }
                        catch (Exception e)
                        {
                            FSLogger.ErrorC("Message:%s1", s1: e.Message);
                        }
                    }
                    stream.Dispose();
                }
                // Overwrite the old one.
                stream = File.Open(writeTarget, FileMode.Create);
                FSLogger.DebugC(" Create:%s1", s1: writeTarget);
                writer = new StreamWriter(stream);
                writer.WriteLine(version);
            }
        }
        /// <summary>
        /// Appends one content line after the version line. The reader does not treat the copy as
        /// complete until Dispose adds the marker.
        /// </summary>
        public void WriteLine(string value)
        {
            writer.WriteLine(value);
        }
        private bool disposedValue = false;
        /// <summary>
        /// Only records that disposal happened. The file handles are released in Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }
        /// <summary>
        /// The marker is written first. Then the writer's buffer and the FileStream are flushed,
        /// with Flush(true), so the data and the marker reach the disk before the handles are
        /// closed. Any exception is logged and not rethrown, so a failed save can leave a copy
        /// without the marker, which the version comparison then ranks below the other copy.
        /// </summary>
        public void Dispose()
        {
            try
            {
                writer?.WriteLine(MAGIC_KEY);
                FSLogger.DebugC("Dispose : %s1", s1: name);
                if (writer != null)
                {
                    FSLogger.DebugC(".");
                    writer.Flush();
                    if (writer.BaseStream is FileStream)
                    {
                        FSLogger.DebugC("Flush");
                        (writer.BaseStream as FileStream).Flush(true);
                    }
                }
                if (stream != null)
                {
                    if (stream is FileStream)
                    {
                        (stream as FileStream).Flush(true);
                    }
                }
                stream?.Flush();
                writer?.Dispose();          //<--- close and dispose file
                stream?.Dispose();

                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }
    }
    /// <summary>
    /// Opens the newest complete copy written by FSStreamWriter. After construction the reader is
    /// positioned just past the version line.
    /// </summary>
    public class FSStreamReader : IDisposable
    {
        private Stream stream = null;
        private StreamReader reader = null;
        private int version = 0;

        private string cache = "";

        public FSStreamReader(string filename)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FileInfo fileInfo1 = new FileInfo(filename + ".1");
            FileInfo fileInfo2 = new FileInfo(filename + ".2");
            // When both copies exist, a copy whose first line fails to parse is set to -1. The
            // last-line marker check runs only for copies that parsed, so an unreadable copy loses
            // the comparison.
            if (fileInfo1.Exists && fileInfo2.Exists)
            {
                Stream stream1 = null;
                Stream stream2 = null;
                StreamReader reader1 = null;
                StreamReader reader2 = null;
                int version1 = 0;
                int version2 = 0;
                try
                {
                    using (stream1 = File.Open(filename + ".1", FileMode.Open))
                    {
                        using (reader1 = new StreamReader(stream1))
                        {
                            version1 = int.Parse(reader1.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Message:%s1", s1: e.Message);
                    version1 = -1;
                }
                try {
                    if (version1 >= 0) // To rpevent to run to File.ReadLines()
                    {
                        string lastvalue = File.ReadLines(filename + ".1").Last();
                        if (!lastvalue.Contains(FSStreamWriter.MAGIC_KEY))
                        {
                            version1 = -1;
                        }
                    }
                }
                catch(Exception e)
                {
                    FSLogger.Error(e);
                }
                try
                {
                    using (stream2 = File.Open(filename + ".2", FileMode.Open))
                    {
                        using (reader2 = new StreamReader(stream2))
                        {
                            version2 = int.Parse(reader2.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Message:%s1", s1: e.Message);
                    version2 = -1;
                }
                try
                {
                    if (version2 >= 0) // To rpevent to run to File.ReadLines()
                    {
                        string lastvalue = File.ReadLines(filename + ".2").Last();
                        if (!lastvalue.Contains(FSStreamWriter.MAGIC_KEY))
                        {
                            version2 = -1;
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }

                FSLogger.DebugC("Version %d1 / %d2 : %s1", version1, version2, s1: filename);
                // The higher version wins, and a tie picks .2. Example: .1 at 9 complete and .2 at
                // 8 gives .1. If .1 lacked the marker it would be -1, and .2 would be read.
                if (version1 > version2)
                {
                    stream = File.Open(filename + ".1", FileMode.Open);
                    this.version = version1;
                }
                else
                {
                    stream = File.Open(filename + ".2", FileMode.Open);
                    this.version = version2;
                }
                reader = new StreamReader(stream);
                try
                {
                    // Reading the first line again moves past the version header, so the first
                    // ReadLine returns content. The field is replaced by the parsed value, or
                    // keeps the compared version if parsing fails.
                    version = int.Parse(reader.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                }
                catch (Exception e) {
                    FSLogger.Error(e);
                }

            }
            else
            {

                // With only one copy present, no marker check is made, so an incomplete copy is
                // still opened.
                if (fileInfo1.Exists)
                {
                    stream = File.Open(filename + ".1", FileMode.Open);
                }
                else if (fileInfo2.Exists)
                {
                    stream = File.Open(filename + ".2", FileMode.Open);
                }
                else // filesystem fail.!
                {
                    // With neither copy present, FileMode.Open on the missing .1 throws
                    // FileNotFoundException out of the constructor.
                    stream = File.Open(filename + ".1", FileMode.Open); // we can get FileIO error.
                }
                reader = new StreamReader(stream); // we can get FileIO error
                try
                {
                    version = int.Parse(reader.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }
        /// <summary>
        /// Peeks one line ahead into cache and returns true at the physical end of the file or when
        /// that line holds the marker. The next ReadLine returns the peeked line. Calling this
        /// twice with no ReadLine between throws once a non-empty line is cached.
        /// </summary>
        public bool EndOfStream()
        {
            bool eof = reader.EndOfStream;
            if (eof) return eof;
            if (!string.IsNullOrEmpty(cache)) throw new Exception("Please check whetner this function is called twice");
            cache = reader.ReadLine();
            if (cache?.Contains(FSStreamWriter.MAGIC_KEY) == true) return true;
            return reader.EndOfStream;
        }
        /// <summary>
        /// Returns the line peeked by EndOfStream if there is one, otherwise the next line from the
        /// file. The marker line comes back as an empty string, and null is returned past the end.
        /// </summary>
        public string ReadLine()
        {
            string ret = "";
            if (!string.IsNullOrEmpty(cache))
            {
                ret = cache;
                cache = "";
            }
            else
            {
                ret = reader.ReadLine();
            }
            if (ret?.Contains(FSStreamWriter.MAGIC_KEY) == true) return "";
            return ret;
        }
        /// <summary>
        /// Returns the rest of the file with every occurrence of the marker text removed. The
        /// marker's line break remains in the result.
        /// </summary>
        public string ReadToEnd()
        {
            string ret = reader.ReadToEnd();
            ret = ret.Replace(FSStreamWriter.MAGIC_KEY, "");
            return ret;
        }
        private bool disposedValue = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }
        /// <summary>
        /// Closes the reader and then the stream. Nothing is written, so the copies on disk are
        /// unchanged.
        /// </summary>
        public void Dispose()
        {
            reader?.Dispose();          //<--- close and dispose file
            stream?.Dispose();

            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
