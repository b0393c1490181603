/*
 * Start-up entry points for the CoBA service. Initialize brings up logging, the thread facilities,
 * the database, the component manager and the presentation layer in a fixed order, and times each
 * stage. Start then runs the application through BPIFactory2, and Finish hands off to the Core
 * CoBA class. Preload does only event-manager setup and factory creation. CoBAInitData carries the
 * caller's settings into Initialize. Slower work is pushed onto lazy-thread and parallel-thread
 * jobs, which fill the pm and dm fields and run m_LTMain. Resource path setup runs on its own
 * Task, and Initialize waits for it before logging versions.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA2.BPI;

namespace Tizen.TV.Service.CoBA2.Core
{
    /// <summary>
    /// CoBA Class
    /// </summary>
    public sealed partial class CoBA
    {
        /// <summary>
        /// Both fields are set inside parallel-thread jobs queued by Initialize, so they stay null
        /// until those jobs have run.
        /// </summary>
        private static PreviewManager pm;
        private static FSDownloadManager dm;

        /// <summary>
        /// Initializes the specified initialize data.
        /// </summary>
        /// <param name="initData">The initialize data.</param>
        /// <param name="time">The time.</param>
        public static void Initialize(CoBAInitData initData, long time = 0)
        {
            // A nonzero time lets the caller supply its own start timestamp, so the "Initialize
            // Start" and "Initialize END" durations are measured from that point. Passing 0, the
            // default, starts timing here.
            long startTime = (time == 0) ? FSLogger.CurrentTime() : time;
            FSLogger.CheckTime("1");

            CoBAVersionManager.CoBAVersion = CoBAVersionManager.Version.V3;

            FSEventManager.Initialize();
            long time1 = FSLogger.CurrentTime();
            // The presentation package name is set on BPIFactory before the factory allocates an
            // instance further down.
            BPIFactory.SetPackageName(initData.presentationPackageName);
            FSLogger.Initialize(initData.packageName, initData.logTag, initData.fileLogPath, initData.packageOwnerEmail);
            long time2 = FSLogger.CurrentTime();
            // Both thread facilities are initialized here, before any job in this method is queued
            // on them. numParallelThread defaults to 4 in CoBAInitData.
            FSParallelThread.Initialize(initData.numParallelThread);
            FSLazyThread.Initialize();
            long time3 = FSLogger.CurrentTime();
            DB.Initialize(initData.packageName, null);
            long time4 = FSLogger.CurrentTime();
            Singleton<ComponentManager>.GetInstance().PreStart();
            long time5 = FSLogger.CurrentTime();

            FSLogger.CheckTimeC("Initialize Start : %d1", FSLogger.CurrentTime() - startTime);
            // time1 to time5 are absolute timestamps taken after each stage, so the duration of a
            // stage is the difference between neighbouring values.
            FSLogger.CheckTimeC("Initialize Start : %d1, %d2, %d3, %d4, %d5", time1, time2, time3, time4, time5);

            FSDebug.Initialize();

            // step numbers the CheckTime labels in order. Start is Step 0 and SetPath is Step 1
            // when a resource package is given. AllocInstance is then Step 2, or Step 1 when the
            // resource step is skipped.
            int step = 0;
            // This lazy job queues two parallel jobs that build PreviewManager and
            // FSDownloadManager, so both may be created after Initialize returns.
            FSLazyThread.RegisterJob(o =>
            {
                FSParallelThread.Task((oo) =>
                                            {
                                                FSLogger.Debug("new PM");
                                                pm = new PreviewManager();
                                                return null;
                                            }, null, false, 5000);

                FSParallelThread.Task((ooo) =>
                {
                    FSLogger.Debug("new DM");
                    dm = new FSDownloadManager();
                    return null;
                }, null, false, 5000);

                FSLogger.Debug("IsEdenProfile : %s1 / ChipSet : %s2", FSSystemProperty.IsEdenProfile ? "T" : "F", FSSystemProperty.Chipset);
            }, "CoBA.Initialize");

            // CoBA Initialize
            using (new CheckTime(1, string.Format("Initialize : Step {0} ComponentManager.GetInstance().Start()", step++)))
                Singleton<ComponentManager>.GetInstance().Start();

            // Resource Initialize (optional)
            Task t = null;
            // A null or empty resourcePackageName skips the resource step entirely and leaves t
            // null.
            if (!string.IsNullOrEmpty(initData.resourcePackageName))
            {
                using (new CheckTime(1, string.Format("Initialize : Step {0} SetPath", step++)))
                {
                    // SetPath runs on its own Task alongside the remaining steps, so the CheckTime
                    // block only times starting it.
                    t = new Task(() => Singleton<ResourceManager>.GetInstance().SetPath(initData.resourcePackageName));
                    t.Start();
                }
            }

            // Presentation Alloc
            BPIBase bpi = null;
            using (new CheckTime(1, string.Format("Initialize : Step {0} AllocInstance", step++)))
            {
                bpi = BPIFactory.AllocInstance(initData.presentationDllName, initData.presentationPackageName);
                // A null presentation instance stops Initialize with an exception, after the
                // earlier stages have already run.
                if (bpi == null)
                {
                    throw new Exception("Check the bpi type !!!");
                }
            }

            using (new CheckTime(1, string.Format("Initialize : Step {0} DelegateJob", step++)))
            {
                // m_LTMain is queued on the lazy thread under the same job name as the earlier
                // job.
                FSLazyThread.RegisterJob(m_LTMain, "CoBA.Initialize");
            }
            using (new CheckTime(1, string.Format("Initialize : Step {0} RegisterApp", step++)))
                bpi.RegisterApp(initData.bpiMain);
            using (new CheckTime(1, string.Format("Initialize : Step {0} RegisterApp CoBA", step++)))
                bpi.RegisterApp(new CoBAMain(initData.initialFocusID, initData.audioFeedback));

            Singleton<ComponentManager>.GetInstance().Sync();

            FSLogger.CheckTimeC("Initialize END : %d1", FSLogger.CurrentTime() - startTime);

            // Blocks until SetPath finishes, if it was started. If SetPath faulted, Wait rethrows
            // as an AggregateException after the END time has already been logged.
            t?.Wait();

            // Version logging is queued last and not waited on.
            PrintVersion();
            FSLogger.Debug(".");
        }

        /// <summary>
        /// Starts the specified arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public static void Start(string[] args)
        {
            FSLogger.Debug("Start");
            // Passes the command-line arguments to the BPIFactory2 singleton, which runs the
            // application.
            BPIFactory2.GetInstance().RunApplication(args);
        }

        /// <summary>
        /// Finishes this instance.
        /// </summary>
        public static void Finish()
        {
            // Delegates to the CoBA class in the Tizen.TV.Service.CoBA.Core namespace. The
            // global:: prefix keeps the name from resolving to this class.
            global::Tizen.TV.Service.CoBA.Core.CoBA.Finish();
        }

        /// <summary>
        /// Preloads this instance.
        /// </summary>
        public static void Preload()
        {
            // Minimum Code
            FSEventManager.Initialize();
            // Only creates the BPIFactory2 singleton; none of the other Initialize stages run
            // here.
            BPIFactory2.GetInstance();
        }
    }

    /// <summary>
    /// CoBAInitData Class
    /// </summary>
    public sealed class CoBAInitData
    {
        /// <summary>
        /// Used for both logger and database initialization.
        /// </summary>
        public string packageName;
        public string packageOwnerEmail;
        public string logTag;
        public string fileLogPath;
        public string presentationDllName;
        public string presentationPackageName;
        /// <summary>
        /// Optional. A null or empty value skips resource path setup.
        /// </summary>
        public string resourcePackageName;
        public BPIMain bpiMain;
        public string initialFocusID;
        public bool audioFeedback = true;
        public int numParallelThread = 4;
    }
}
