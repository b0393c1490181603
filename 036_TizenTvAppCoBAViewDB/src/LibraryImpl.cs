/*
 * Supplies a WeakReference getter, a process-wide remote type, and a LibraryBase whose timers are
 * CSTimerImpl objects.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Application = Tizen.Applications.Application;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    /* class Ext */
    internal static class Ext
    {
        /// <summary>
        /// Returns null once the target has been collected.
        /// </summary>
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            return reference.TryGetTarget(out var value) ? value : default;
        }
    }

    /* class RemoteUtil */
    internal static class RemoteUtil
    {
        internal static RemoteType remoteType { get; set; }
    }

    /* class LibraryImpl */
    public class LibraryImpl : LibraryBase
    {
       /// <summary>
       /// Builds a new timer on every call.
       /// </summary>
       public override CSTimer GetTimer(uint ms)
        {
            return new CSTimerImpl(ms);
        }
    }
}
