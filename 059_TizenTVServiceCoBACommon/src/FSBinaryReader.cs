/*
 * Opens the newer of two numbered slot files, filename.1 and filename.2, each of which starts with
 * an Int32 version header, and reads from it in sequence. When both slots exist, the constructor
 * reads both headers, keeps the slot with the larger version and leaves the stream just after the
 * header. When only one slot exists, it uses that one. ReadInt32 and ReadString then read the
 * payload in the order it was written, and Dispose closes the reader and the stream.
 */
using System;
using System.IO;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Common
{
  public class FSBinaryReader : IDisposable
  {
    private bool disposedValue = false;
    private Stream stream = null;
    private BinaryReader reader = null;
    private int version = 0;

    public FSBinaryReader(string filename)
    {
        FSPrivilegeUtil.PrivilegeChecker();// for checking caller api's privilege
        FSLogger.DebugC("FSBinaryReader : " + filename);

        FileInfo file1 = new global::System.IO.FileInfo(filename+ ".1");
        FileInfo file2 = new global::System.IO.FileInfo(filename+ ".2");

        // With both slots present, the headers are compared. A header that fails to read stays 0,
        // so a damaged slot loses to a readable one.
        if(file1.Exists && file2.Exists)
        {
            Stream s1 = null;
            Stream _s2 = null;
            BinaryReader r1 = null;
            BinaryReader r2 = null;

            int v1 = 0;
            int v2 = 0;

            using (s1 = File.Open(filename + ".1", FileMode.Open))
            using (_s2 = File.Open(filename + ".2", FileMode.Open))
            {
                try
                {
                    using (r1 = new BinaryReader(s1))
                    {
                        v1 = r1.ReadInt32();
                    }
                }
                catch (Exception e)
                {
                  FSLogger.ErrorC($"Message:{e.Message}");
                }

                try
                {
                    using (r2 = new BinaryReader(_s2))
                    {
                        v2 = r2.ReadInt32();
                    }
                }
                catch (Exception e)
                {
                  FSLogger.ErrorC($"Message:{e.Message}");
                }
            }
          FSLogger.DebugC("Version " + v1 + " / " + v2);
          // Ties go to .2. For example, v1=4 and v2=4 opens filename.2, while v1=5 and v2=4 opens
          // filename.1.
          if(v1>v2)
          {
            stream = File.Open(filename + ".1", FileMode.Open);
            version = v1;
          }
          else
          {
            stream = File.Open(filename + ".2", FileMode.Open);
            version = v2;
          }

          reader = new BinaryReader(stream);
          try
          {
            // The reopened stream starts at offset 0, so the header is read again only to move
            // past it before the payload reads.
            int _version = reader.ReadInt32();
          }
          catch(Exception e)
          {
              FSLogger.Error(e);
          }
        }
        else
        {
          if(file1.Exists)
          {
            stream = File.Open(filename + ".1", FileMode.Open);
          }
          else if(file2.Exists)
          {
            stream = File.Open(filename + ".2", FileMode.Open);
          }
          else
          {
            // Neither slot exists here, and File.Open with FileMode.Open throws for a missing
            // file, so the constructor fails at this point.
            stream = File.Open(filename + ".1", FileMode.Open);
          }

          reader = new BinaryReader(stream);

          try
          {
            version = reader.ReadInt32();
          }
          catch(Exception e)
          {
              FSLogger.Error(e);
          }
        }
    }

    public int ReadInt32()
    {
      return reader.ReadInt32();
    }

    public string ReadString()
    {
      return reader.ReadString();
    }


    protected virtual void Dispose(bool disposing)
    {
      if(!disposedValue)
      {
        if(disposing)
        {
        }

        disposedValue = true;
      }
    }

    public void Dispose()
    {
      reader?.Dispose();
      stream?.Dispose();
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
