/*
 * Checks for and deletes the two-slot file pair filename.1 and filename.2 used by the binary
 * reader and writer. Exists reports true only when at least one slot is non-empty and its last
 * text line contains the EOFCOBA marker. Remove deletes each slot that is present.
 */
using System;
using System.IO;
using System.Linq;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Common
{
  public class FSFile
  {
    /// <summary>
    /// File의 EOF 체크 및 손상 파일이면 Exists 값을 false로 반환 </summary>
    public static bool Exists(string filename)
    {
        FSPrivilegeUtil.PrivilegeChecker();// for checking caller api's privilege
        bool isFile1 = global::System.IO.File.Exists(filename + ".1");
        bool isFile2 = global::System.IO.File.Exists(filename + ".2");

        if(!isFile1 && !isFile2)
        {
            return false;
        }

        bool isFile1EOF = false;
        bool isFile2EOF = false;
        string eofStr = "";

        if(isFile1)
        {
          global::System.IO.FileInfo info = new global::System.IO.FileInfo(filename + ".1");
          // A zero-length slot is skipped, because Last() would throw on a file that yields no
          // lines.
          if(info.Length != 0)
          {
              // ReadLines splits the binary content on line breaks, so only the marker's presence
              // in the final line decides the result.
              eofStr = File.ReadLines(filename + ".1").Last();
              if(eofStr.Contains("EOFCOBA"))
              {
                isFile1EOF = true;
              }
          }
        }

        if(isFile2)
        {
          global::System.IO.FileInfo info = new global::System.IO.FileInfo(filename + ".2");
          if(info.Length != 0)
          {
              eofStr = File.ReadLines(filename + ".2").Last();
              if(eofStr.Contains("EOFCOBA"))
              {
                isFile2EOF = true;
              }
          }
        }

        // One marked slot is enough, and an unmarked or empty second slot does not change the
        // result.
        if(isFile1 && isFile1EOF)
        {
          return true;
        }
        else if(isFile2 && isFile2EOF)
        {
          return true;
        }
        return false;
    }


    public static void Remove(string filename)
    {
        FSPrivilegeUtil.PrivilegeChecker();// for checking caller api's privilege
        // Each slot is deleted in its own try block, so a failure on .1 is logged and .2 is still
        // attempted.
        try
        {
            //file 생성 시에 .1과 .2로 파일을 생성하도록 수정.
            global::System.IO.FileInfo file1 = new global::System.IO.FileInfo(filename + ".1");
            if (file1.Exists)
            {
                file1.Delete();
            }
        }
        catch (Exception e)
        {
            FSLogger.ErrorC($"Message:{e.Message}");
        }

        try
        {
            global::System.IO.FileInfo file2 = new global::System.IO.FileInfo(filename + ".2");
            if (file2.Exists)
            {
                file2.Delete();
            }
        }
        catch (Exception e)
        {
            FSLogger.ErrorC($"Message:{e.Message}");
        }
    }
  }
}
