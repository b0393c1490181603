/*
 * Writes log events as formatted text lines to a file. When /home/owner/share/historylog exists,
 * the constructor picks the first unused /var/tmp/<name>.<n>.txt. It makes up to 10 attempts to
 * open the file, and after each failure it switches to the given path with the attempt number
 * appended. If every attempt fails the writer stays null and Print drops all events. Print
 * serializes callers by locking the StreamWriter, gives up after 500 ms, and flushes on every
 * eleventh line.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading;
using Tizen.Applications;
using Tizen.Applications.Exceptions;

namespace Tizen.TV.Service.CoBA.Common
{
    internal class FileLogger : FSLogger.IInternalLogger
    {
        private StreamWriter logwriter = null;
        private int flushcount = 0;

        public FileLogger(string file)
        {
            string saveFile = file;
            string historyLogPath = "/home/owner/share/historylog";

            if (File.Exists(historyLogPath) == true)
            {
                var tempfilename = file;
                // Keeps only the last path segment, so "/a/b/app.log" becomes "app.log" and the
                // first candidate is "/var/tmp/app.log.0.txt".
                var array = tempfilename.Split('/');
                if (array.Count() > 0)
                {
                    tempfilename = array[array.Count() - 1];
                }

                int saveCount = 0;
                for (;;)
                {
                    saveFile = "/var/tmp/" + tempfilename + "." + saveCount + ".txt";
                    if (File.Exists(saveFile) == false)
                    {
                        // if there is no file with that count, use it
                        break;
                    }
                    saveCount++;
                }
            }

            int retryCount = 0;
            while (retryCount < 10)
            {
                // try to open the file for at most 10 times
                try
                {
                    // FileMode.Create truncates any existing file, and FileShare.Read lets other
                    // readers open it while it is being written.
                    logwriter = new StreamWriter(File.Open(saveFile, FileMode.Create, FileAccess.ReadWrite, FileShare.Read));
                    logwriter.AutoFlush = false;
                    return; // success
                }
                catch (IOException e)
                {
                    // Retry names are built from the original argument, e.g. "x.log0" and then
                    // "x.log1", not from the /var/tmp name.
                    logwriter = null;
                    // has to use the retry file name
                    saveFile = file + retryCount;
                }
                catch (UnauthorizedAccessException e)
                {
                    logwriter = null;
                    // has to use the retry file name
                    saveFile = file + retryCount;
                }
                retryCount++;
            }
        }

        public void Print(FSLogger.LogEvent ev)
        {
            if (logwriter == null)
            {
                return;
            }

            try
            {
                var wait = TimeSpan.FromMilliseconds(500);
                // If the lock is not free within 500 ms, the event is dropped without any message.
                if (Monitor.TryEnter(logwriter, wait) == true)
                {
                    try
                    {
                        var tempfilename = ev.file.Split('\\','/').Last();
                        var sb = new StringBuilder(FSLogger.MAX_STR_BUFFER);
                        // Only the text before the first NUL character in the message is written.
                        sb.AppendFormat("NS{0, 10}, T{1, 3} {2,-30}: {3,-20} ({4,5}) {5} {6}",
                            ev.time.ToString(), ev.threadId.ToString(), tempfilename, ev.func, ev.line.ToString(), ev.level.ToString(),
                            ev.s.Split('\0')[0]);

                        flushcount++;
                        logwriter.WriteLine(sb.ToString());

                        // The count must reach 11 before a flush, so up to 11 lines can sit in the
                        // buffer unwritten.
                        if (flushcount > 10)
                        {
                            logwriter.Flush();
                            flushcount = 0;
                        }
                    }
                    finally
                    {
                        Monitor.Exit(logwriter);
                    }
                }
            }
            catch (Exception e)
            {
                InternalLog.Error(FSLogger.TAG, "Can't write: "+e.Message);
            }
        }
    }
}
