/*
 * Holds the latest 200 timestamped entries in a ring buffer. The logger registers itself with
 * FSLogger as an exception log when constructed, and Dispose unregisters it. DebugInfo returns the
 * entries oldest first under a header, and Print writes them in the same order to the error log.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    /// <summary>
    /// Saves some commands called in ViewDB at running time.
    /// In "CM dump" command, it provides the recent logs.
    /// </summary>
    class ViewDBLogger : Singleton<ViewDBLogger>, FSLogger.IExceptionLog, IDisposable
    {
        const int MAX_LOG = 200;
        int current = 0;
        List<string> logs = new List<string>();
        public ViewDBLogger()
        {
            FSLogger.RegisterException(this);
        }
        public void Dispose()
        {
            FSLogger.UnregisterException(this);
        }
        public string DebugInfo(ref StreamWriter writer)
        {
            string ret = "########## ViewDBLogger ##########\n";
            if (logs.Count == 0)
            {
                return ret;
            }
            // Once the list is full, current points at the oldest entry, so walking from it and
            // wrapping at 200 yields oldest to newest. Before that, the walk runs from 0 to Count.
            int startindex = logs.Count == MAX_LOG ? current : 0;
            int endindex = logs.Count == MAX_LOG ? MAX_LOG : logs.Count;
            int idx = startindex;
            do
            {
                ret += logs[idx] + "\n";
                idx++;
                if (idx == endindex)
                {
                    idx %= endindex;
                }
            } while (idx != startindex);
            return ret;
        }

        internal void Put(string data)
        {
            data = $"{FSLogger.LogTime()}||{data}";
            // Until the list is full, current equals Count and Insert appends. After that, the
            // entry at current is the oldest and is replaced in place. After 200 puts current
            // wraps to 0, so the 201st entry overwrites index 0 and current becomes 1.
            if (logs.Count == MAX_LOG)
            {
                logs.RemoveAt(current);
            }
            logs.Insert(current++, data);
            if (current == MAX_LOG)
            {
                current %= MAX_LOG;
            }
        }

        void Print()
        {
            if (logs.Count == 0)
            {
                return;
            }
            int startindex = logs.Count == MAX_LOG ? current : 0;
            int endindex = logs.Count == MAX_LOG ? MAX_LOG : logs.Count;
            int idx = startindex;

            do
            {
                FSLogger.Error($"[{idx}] {logs[idx]}");
                idx++;
                if (idx == endindex)
                {
                    idx %= endindex;
                }
            } while (idx != startindex);
        }
    }
}
