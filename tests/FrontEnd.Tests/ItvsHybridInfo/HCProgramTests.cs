/*
 * Checks the hybrid programme API against a guide file that the native library reads:
 * tab-separated lines in the column order of the first test's header line. A module initialiser
 * points the native environment at a per-process file in the temp folder once, before any test
 * runs. Each test then rewrites that file and calls the API, so what the API returns depends only
 * on the lines just written. Times are built from the current Unix time, so the programmes are
 * placed relative to the moment the test runs.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Tizen.TV.Broadcast.ItvsHybridInfo;
using Xunit;

namespace FrontEnd.Tests.ItvsHybridInfo
{
    public class HCProgramTests
    {
        // The programme guide the device stand-in reads; the native library reads the variable from the native
        // environment, which Environment.SetEnvironmentVariable does not change on this OS.
        private static readonly string Guide = Path.Combine(Path.GetTempPath(), $"hybrid-programs-{Environment.ProcessId}.tsv");

        /// <summary>
        /// Calls the C library's setenv directly so that the variable lands in the native
        /// environment; an overwrite value of 1 replaces any earlier value.
        /// </summary>
        [DllImport("libc", EntryPoint = "setenv")]
        private static extern int SetNativeEnvironment(string name, string value, int overwrite);

        // Set when the test assembly loads, before tests run in parallel and read the native environment.
        [ModuleInitializer]
        internal static void PointTheStandInAtTheGuide()
        {
            SetNativeEnvironment("ITVS_HYBRID_PROGRAMS", Guide, 1);
        }

        /// <summary>
        /// Seconds since the Unix epoch, the unit of the guide's start column and of StartTime.
        /// </summary>
        private static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>
        /// WriteAllLines replaces the whole file, so a guide never keeps lines from an earlier
        /// write.
        /// </summary>
        private static void WriteGuide(params string[] lines) => File.WriteAllLines(Guide, lines);

        [Fact]
        public void PresentProgramComesBackWithItsDetails()
        {
            // A start one minute ago puts the 1800-second programme on air now; the Earlier line
            // ends exactly at start, and the Other channel line is on service 17, so only Evening
            // News matches service 16 now.
            long start = Now - 60;
            WriteGuide(
                "# service\tstart\tduration\tutc\ttitle\tdetail\tguidance\tthumbnails\tflags\tcontents\tpdsd",
                $"16\t{start - 3600}\t3600\t3600\tEarlier\t-\t-\t-\t-\t-\t0",
                $"17\t{start}\t3600\t3600\tOther channel\t-\t-\t-\t-\t-\t0",
                $"16\t{start}\t1800\t1700\tEvening News\tThe day's news\tPG\thttp://img/a.jpg http://img/b.jpg\tsign,subtitle\t2:1,4:3\t7");

            var (available, program) = new HCProgramAPI().GetPresentProgram(16);

            Assert.True(available);
            Assert.Equal("Evening News", program.Title());
            Assert.Equal("The day's news", program.Detail());
            Assert.Equal("PG", program.GetGuidance());
            // Index 1 is the second of the space-separated thumbnail URLs.
            Assert.Equal("http://img/b.jpg", program.ThumbnailUrl(1));
            Assert.Equal((ulong)start, program.StartTime());
            Assert.Equal(1800, program.Duration());
            Assert.Equal(1700, program.UtcDuration());
            Assert.True(program.IsSignLanguage());
            Assert.True(program.IsSubtitleAvailable());
            Assert.False(program.IsAudioDescription());
            Assert.False(program.IsDataServiceAvailable());
            // The contents field 2:1,4:3 comes back as byte pairs in the order they were written.
            Assert.Equal(new[] { Tuple.Create((byte)2, (byte)1), Tuple.Create((byte)4, (byte)3) }, program.GetContentsInfo());
            Assert.Equal(7u, program.GetPDSD());
        }

        [Fact]
        public void ProgramListHoldsTheServicesProgramsInTheWindow()
        {
            // For a window starting now and lasting 3600 seconds, First at now and Second at
            // now+600 fall inside, Later at now+7200 falls outside, and the service 17 line is
            // filtered out.
            long start = Now;
            WriteGuide(
                $"16\t{start}\t600\t600\tFirst\t-\t-\t-\t-\t-\t0",
                $"16\t{start + 600}\t600\t600\tSecond\t-\t-\t-\t-\t-\t0",
                $"16\t{start + 7200}\t600\t600\tLater\t-\t-\t-\t-\t-\t0",
                $"17\t{start}\t600\t600\tOther channel\t-\t-\t-\t-\t-\t0");

            var list = new HCProgramAPI().GetProgramList(16, (ulong)start, 3600);

            Assert.Equal(new[] { "First", "Second" }, list.ConvertAll(p => p.Title()));
            Assert.Equal((ulong)start + 600, list[1].StartTime());
        }

        [Fact]
        public void NoProgramOnAirIsReportedUnavailable()
        {
            // The only programme starts an hour from now, so nothing is on air, and service 99 has
            // no lines at all.
            WriteGuide($"16\t{Now + 3600}\t600\t600\tTomorrow\t-\t-\t-\t-\t-\t0");

            var api = new HCProgramAPI();

            Assert.False(api.GetPresentProgram(16).Item1);
            Assert.Empty(api.GetProgramList(99, (ulong)Now, 86400));
        }

        [Fact]
        public void SubscriberIsCalledWhenTheGuideChangesAndOnlyOneSubscriptionHolds()
        {
            WriteGuide($"16\t{Now}\t600\t600\tFirst\t-\t-\t-\t-\t-\t0");
            // The callback sets this event on whatever thread it runs on, and the test waits on it
            // with a timeout.
            var changed = new ManualResetEventSlim();
            var subscriber = new HCProgramSubscriber();

            Assert.True(subscriber.Subscribe(() => changed.Set()));
            try
            {
                // A second subscriber is refused while the first still holds the subscription.
                Assert.False(new HCProgramSubscriber().Subscribe(() => { }));
                // Lets the subscription settle before the guide is rewritten with a new title.
                Thread.Sleep(100);
                WriteGuide($"16\t{Now}\t600\t600\tReplaced\t-\t-\t-\t-\t-\t0");
                Assert.True(changed.Wait(TimeSpan.FromSeconds(5)));
            }
            finally
            {
                // The unsubscribe sits in finally so that a timed-out wait still releases the
                // single subscription; after that a second Unsubscribe returns false.
                Assert.True(subscriber.Unsubscribe());
            }
            Assert.False(subscriber.Unsubscribe());
        }
    }
}
