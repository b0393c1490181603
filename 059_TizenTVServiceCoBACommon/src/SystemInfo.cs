/*
 * Runs a background thread in three timed stages. After up to 10 s it records TEMP_* files under
 * FSLogger.SSM_PATH. After up to 20 s more it subscribes to application-terminated events. After
 * up to 60 s more it deletes the recorded files. Finish sets finished and releases the semaphore
 * three times, so any pending wait returns at once and the thread exits at its next check.
 * DebugInfo, the exception-log hook registered by the constructor, returns the recent termination
 * records plus selected /proc files, but only in develop mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.Common
{
    class SystemInfo: FSLogger.IExceptionLog
    {
        /// <summary>
        /// Holds the most recent termination records; TerminateHandler keeps it at 50 entries at
        /// most.
        /// </summary>
        private List<string> listTerminatedApp = new List<string>();
        /// <summary>
        /// Starts at 0, so each wait times out unless Finish releases it; the count cannot exceed
        /// 50.
        /// </summary>
        private Semaphore sem = new Semaphore(0, 50);
        private List<string> listDelFiles = new List<string>();
        private bool finished = false;
        void m_Main()
        {
            FSThread.SetName("SystemInfo");
            FSLogger.ErrorC("SystemInfo Thread Start");

            // Ture after finished
            sem.WaitOne(10000);
            if (finished)
            {
                FSLogger.ErrorC("SystemInfo thread exit");
                return;
            }

            // remove old bin data after 10 secs
            try
            {
                // Files are only recorded here; they are deleted in the last stage, about a minute
                // later.
                string[] files = Directory.GetFiles(FSLogger.SSM_PATH, "TEMP_*");
                foreach (var file in files)
                {
                    FileInfo fileinfo = new FileInfo(file);
                    if (fileinfo.Exists)
                    {
                        listDelFiles.Add(file);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("MESSAGE:%s1", e.Message);
            }

            // Ture after finished
            sem.WaitOne(20000);
            if (finished)
            {
                FSLogger.ErrorC("SystemInfo thread exit");
                return;
            }

            // Get terminated application
            try
            {
                // Finish removes this subscription again.
                ApplicationManager.ApplicationTerminated += TerminateHandler;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("MESSAGE:%s1", e.Message);
            }

            // Ture after finished
            sem.WaitOne(60000);
            if (finished)
            {
                FSLogger.ErrorC("SystemInfo thread exit");
                return;
            }

            //clean old bin data after 1 mins
            try
            {
                // One try covers the whole loop, so a single failed delete skips every file after
                // it. The existence check handles files removed in the meantime.
                foreach (var file in listDelFiles)
                {
                    FileInfo fileinfo = new FileInfo(file);
                    if (fileinfo.Exists)
                    {
                        FSLogger.DebugC("Remove file : %s1", file);

                        fileinfo.Delete();
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("MESSAGE:%s1", e.Message);
            }

            FSLogger.ErrorC("SystemInfo Thread End");
        }


        public SystemInfo()
        {
            FSLogger.RegisterException(this);

            // Run m_Main
            Thread thr = new Thread(unused => { m_Main(); });
            thr.Start();
        }
        ~SystemInfo() 
        {
            Finish();
        }

        public void Finish()
        {
            FSLogger.ErrorC("SystemInfo Finish");
            finished = true;
            // Three releases, one per wait stage, so whichever wait is pending, and any later one,
            // returns immediately.
            sem.Release();
            sem.Release();
            sem.Release();
            ApplicationManager.ApplicationTerminated -= TerminateHandler;
            FSLogger.UnregisterException(this);
        }

        private void TerminateHandler(object sender, ApplicationTerminatedEventArgs arg)
        {
            if (arg.ApplicationRunningContext == null)
            {
                FSLogger.ErrorC("ApplicationRunningContext error");
                return;
            }
            // Example record: "Terminate:<time>:AppId:<id>, pid:<pid>, <state>".
            string str = "Terminate:" + FSLogger.CurrentTime() + ":AppId:" + arg.ApplicationRunningContext.ApplicationId
                                       + ", pid:" + arg.ApplicationRunningContext.ProcessId 
                                       + ", " + arg.ApplicationRunningContext.State;
            listTerminatedApp.Add(str);
            // Adding a 51st entry drops the oldest, keeping the last 50.
            if (listTerminatedApp.Count > 50)
            {
                listTerminatedApp.RemoveAt(0);
            }
        }

        public string DebugInfo(ref StreamWriter writer)
        {
            // Outside develop mode nothing is collected and the result is an empty string.
            if (!FSSystemProperty.IsDevelopMode)
            {
                return "";
            }

            string result = "";
            foreach (string str in listTerminatedApp)
            {
                result += str + "\n";
            }

            foreach (string fileName in Directory.GetFiles("/proc/", "*"))
            {
                // Vd_meminfo is capture to another log.
                // It is too much time to capture.
                if (fileName.Contains("vd_meminfo"))
                {
                    continue;
                }
                // Contains matches substrings of the full path, so any /proc entry whose name
                // includes one of these words is read.
                if (fileName.Contains("uptime") || 
                    fileName.Contains("cpuinfo") || 
                    fileName.Contains("meminfo") || 
                    fileName.Contains("mem_usage") ||
                    fileName.Contains("coredump_in_progress"))
                {
                    // Each file has its own try, so an unreadable entry is logged and skipped
                    // without stopping the others.
                    try
                    {
                        using (var reader = new StreamReader(fileName))
                        {
                            string buf = reader.ReadToEnd();
                            result += "[" + fileName + "]\n" + buf;
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.DebugC("MESSAGE : %s1", e.Message);
                    }
                }
            }
            return result;
        }

    }
}
