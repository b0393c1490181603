/*
 * Writes a new generation of the two-slot file pair, filename.1 and filename.2, so the previous
 * copy stays intact while the other slot is rewritten. The constructor reads the version header of
 * each existing slot, then creates or truncates the slot to overwrite and writes the new version
 * header first. Write calls then add payload values, and Dispose forces the data to disk before
 * closing. The reader side opens whichever slot carries the larger version.
 */
using System;
using System.IO;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Common
{
  public class FSBinaryWriter : IDisposable
  {
    private bool disposedValue = false;
    private Stream stream1 = null;
    private Stream stream2 = null;
    private Stream stream = null;
    private BinaryWriter writer = null;
    private int version = 0;
    private string name = "";

    public FSBinaryWriter(string filename)
    {
        FSPrivilegeUtil.PrivilegeChecker();// for checking caller api's privilege
        FSLogger.DebugC("BinaryWriter : " + filename);

        FileInfo file1 = new FileInfo(filename+ ".1");
        FileInfo file2 = new FileInfo(filename+ ".2");

        name = filename;

        BinaryReader reader1 = null;
        BinaryReader reader2 = null;
        if(file1.Exists && file2.Exists)
        {
            int v1 = 0;
            int v2 = 0;

            try
            {
                using (stream1 = File.Open(filename + ".1", FileMode.Open))
                using(reader1 = new BinaryReader(stream1))
                {
                    v1 = reader1.ReadInt32();
                }
            }
            catch(Exception e)
            {
                FSLogger.ErrorC($"Message:{e.Message}");
            }

            try
            {
                using (stream2 = File.Open(filename + ".2", FileMode.Open))
                using(reader2 = new BinaryReader(stream2))
                {
                    v2 = reader2.ReadInt32();
                }
            }
            catch(Exception e)
            {
                FSLogger.ErrorC($"Message:{e.Message}");
            }

            // The slot with the smaller header is overwritten, with a version one above the
            // larger. For example, v1=3 and v2=5 writes version 6 to filename.1. On a tie,
            // filename.1 is chosen.
            if(v1 > v2)
            {
                version = v1+1;
                stream = File.Open(filename + ".2", FileMode.Create);
            }
            else
            {
                version = v2+1;
                stream = File.Open(filename + ".1", FileMode.Create);
            }

            writer = new BinaryWriter(stream);
            writer.Write(version);
        }
        else
        {
            BinaryReader reader = null;
            string remain = "";
            // When only one slot exists, its header is copied unchanged to the other slot:
            // filename.1 at version 4 creates filename.2 at version 4, and the reader then picks
            // filename.2 on the tie. With no files, the version stays 0 and filename.1 is created.
            if(file1.Exists)
            {
                stream = File.Open(filename + ".1", FileMode.Open);
                remain = filename + ".2";
            }
            else if(file2.Exists)
            {
                stream = File.Open(filename + ".2", FileMode.Open);
                remain = filename + ".1";
            }
            else // No files
            {
                remain = filename + ".1";
            }

            if(stream != null)
            {
                try
                {
                    using(reader = new BinaryReader(stream))
                    {
                        version = reader.ReadInt32();
                    }

                }
                catch(Exception e)
                {
                    FSLogger.ErrorC($"Message:{e.Message}");
                }
                stream.Dispose();
            }

            // FileMode.Create truncates any existing file, so nothing from an earlier generation
            // remains in the target slot.
            stream = File.Open(remain, FileMode.Create);
            writer = new BinaryWriter(stream);
            writer.Write(version);
        }
    }

    public void Write(string value)
    {
      writer.Write(value);
    }

    public void Write(int value)
    {
      writer.Write(value);
    }

    protected virtual void Dispose(bool disposing)
    {
      if(!disposedValue)
      {
        if(disposing)
        {}

        disposedValue = true;
      }
    }

    public void Dispose()
    {
      // Any failure while flushing or closing is logged here, so such errors do not reach the
      // caller.
      try
      {
      FSLogger.DebugC("Dispose : " + name);
      if(writer != null)
      {
          FSLogger.DebugC($". : {writer.BaseStream}");
          // Flush(true) pushes the FileStream buffers through the operating system to the storage
          // device, so the written slot is on disk before the handles close.
          if(writer.BaseStream as FileStream != null)
          {
              FSLogger.DebugC("Flush");
              (writer.BaseStream as FileStream).Flush(true);
          }
      }

      stream?.Flush();
      writer?.Dispose();
      stream?.Dispose();
      Dispose(true);
      GC.SuppressFinalize(this);
      }
      catch(Exception e)
      {
          FSLogger.Error(e);
      }
    }
  }
}
