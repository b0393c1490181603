using System;
using System.Runtime.CompilerServices;
using Tizen.TV.Service.CoBA.Common;

namespace FrontEnd.Tests
{
    /// <summary>059's worker threads, made once for the test process (FSParallelThread.Initialize throws when called twice).</summary>
    public static class WorkerThreads
    {
        public const int Count = 8;

        private static readonly Lazy<bool> started = new Lazy<bool>(() =>
        {
            FSParallelThread.Initialize(Count);
            return true;
        });

        public static void Start() => _ = started.Value;

        /// <summary>Started as the test assembly loads, as each program starts it before anything else: a job queued
        /// before the pool exists gets no wake-up of its own, and every later job would wait one behind it.</summary>
        [ModuleInitializer]
        internal static void StartFirst() => Start();
    }
}
