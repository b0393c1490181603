/*
 * Drives the lifecycle of the CoBA service through static entry points. Initialize brings up
 * logging, the database, worker threads and the component manager, allocates the presentation
 * instance from BPIFactory and registers both the caller's app and a CoBAMain on it, then waits
 * for any resource-path task it started. Start installs the not-found and menu-selected handlers
 * when BPIFactory offers an extension instance, then runs the application. Work queued from
 * m_LTMain fills the shared static fields pm and dm, and Finish shuts services down, finishing pm
 * only when it was set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class CoBA
    {
        public static void Initialize(CoBAInitData initData, long time = 0 )
        {
            // A nonzero time makes the total measured from a caller-supplied timestamp instead of
            // from this call; t1 to t5 stay raw timestamps, not differences.
            long t = ( time == 0 ? FSLogger.CurrentTime() : time );
            FSLogger.CheckTimeC( "1" );

            FSEventManager.Initialize();
            long t1 = FSLogger.CurrentTime();
            BPIFactory.SetPackageName( initData.presentationPackageName );
            FSLogger.Initialize( initData.packageName, initData.logTag, initData.fileLogPath, initData.packageOwnerEmail );
            long t2 = FSLogger.CurrentTime();
            DB.Initialize( initData.packageName, null );
            long t3 = FSLogger.CurrentTime();
            FSParallelThread.Initialize( initData.numParallelThread );
            FSLazyThread.Initialize();
            long t4 = FSLogger.CurrentTime();
            ComponentManager.GetInstance().PreStart();
            long t5 = FSLogger.CurrentTime();

            CheckCallstack callstack = new CheckCallstack();

            // From here t holds elapsed time rather than a timestamp.
            t = FSLogger.CurrentTime() - t;
            FSLogger.CheckTimeC( "Initialize Start : t: %d1 t1: %d2, t2: %d3", t, t1, t2 );
            FSLogger.CheckTimeC( "Initialize Start : t3: %d1, t4: %d2, t5: %d3", t3, t4, t5 );


            FSDebug.Initialize();

            int stepNum = 0;
            // The interpolated string runs stepNum++ as each step's label is built, so steps are
            // numbered in order from 0; when resourcePackageName is empty the SetPath step is
            // skipped and AllocInstance is labelled step 1 instead of 2.
            using ( new CheckTime( 1, $"Initialize : Step { stepNum++ } ComponentManager.GetInstance().Start()" ) )
            {
                ComponentManager.GetInstance().Start();
            }

            FSHttpRequest.Initialize( DB.PATH_DATA );

            Task task = null;
            if ( !string.IsNullOrEmpty( initData.resourcePackageName ) )
            {
                using ( new CheckTime( 1, $"Initialize : Step { stepNum++ } SetPath" ) )
                {
                    // SetPath runs on a separate task so it overlaps with allocation and app
                    // registration; the Wait below makes Initialize return only after it finishes,
                    // and an exception from it surfaces there wrapped in an AggregateException.
                    task = new Task( () =>
                    {
                        ResourceManager.GetInstance().SetPath( initData.resourcePackageName );
                    } );
                    task.Start();
                }
            }

            BPIBase impl = null;
            using ( new CheckTime( 1, $"Initialize : Step { stepNum++ } AllocInstance" ) )
            {
                impl = BPIFactory.AllocInstance( initData.presentationDllName, initData.presentationPackageName );
                // A null instance aborts Initialize before anything is registered, leaving the
                // already-initialized services running.
                if ( impl == null )
                {
                    throw new Exception( "Check the bpi type !!!" );
                }
            }

            using ( new CheckTime( 1, $"Initialize : Step { stepNum++ } DelegateJob" ) )
            {
                // m_LTMain is handed to FSLazyThread, initialized earlier in this method, instead
                // of being called directly.
                FSLazyThread.RegisterJob( m_LTMain, "CoBA.Initialize" );
            }

            using ( new CheckTime( 1, $"Initialize : Step { stepNum++ } RegisterApp" ) )
            {
                // The caller's main object is registered first and the CoBAMain built from the
                // focus, audio feedback and depth settings second.
                impl.RegisterApp( initData.bpiMain );
            }

            using ( new CheckTime( 1, $"Initialize : Step { stepNum++ } RegisterApp CoBA" ) )
            {
                impl.RegisterApp( new CoBAMain( initData.initialFocusID, initData.audioFeedback, initData.loadDepth ) );
            }

            ComponentManager.GetInstance().Sync();

            FSLogger.CheckTimeC( "Initialize END : %d1", FSLogger.CurrentTime() - t );

            task?.Wait();

            PrintVersion();

            FSLogger.DebugC( "." );

        }

        public static void Start( string[] args )
        {
            FSLogger.DebugC( "Register NotFoundEntityHandler" );
            // GetExtInstance may return null, in which case ?. skips handler registration and the
            // application still runs without these handlers.
            BPIFactory.GetExtInstance()?.SetNotFoundEntityHandler( NotFoundEntityHandler );
            BPIFactory.GetExtInstance()?.SetMenuSelectedHandler( MenuSelectedHandler );

            FSLogger.DebugC( "Start" );
            BPIFactory.GetInstance().RunApplication( args );
        }

        internal static void NotFoundEntityHandler( string compID )
        {
            // The CheckTime is disposed on every exit path, including the early returns.
            using ( CheckTime callCheck = new CheckTime( "NotFoundEntityHandler : " + compID, "Start" ) )
            {
                Component component = ComponentManager.GetInstance().Instance( compID );
                if ( component == null )
                {
                    FSLogger.ErrorC( "Component Alloc Fail : {%s1}", compID );
                    return;
                }
                // When CurrentElement is null the component goes straight from Run to OnExit with
                // no selection.
                component.IsVirtual = true;
                component.Run();
                callCheck.Check();
                if ( component.CurrentElement != null )
                {
                    // A true precondition result returns immediately, skipping OnSelected, the
                    // post-condition and OnExit for this component.
                    if ( ComponentObserver.GetInstance().CheckPreCondition( CompEventType.Selected, component.CurrentElement ) )
                    {
                        return;
                    }
                    component.OnSelected( component.CurrentElement );
                    ComponentObserver.GetInstance().SetPostCondition( CompEventType.Selected, component.CurrentElement );
                    callCheck.Check();
                }
                component.OnExit();
            }
        }
        internal static void MenuSelectedHandler( string compID, int index )
        {
            // Mirrors NotFoundEntityHandler, except that the selection goes to one menu entry of
            // the current element rather than to the component.
            using ( CheckTime callCheck = new CheckTime( $"MenuSelectedHandler : {compID}, {index}", "Start" ) )
            {
                Component component = ComponentManager.GetInstance().Instance( compID );
                if ( component == null )
                {
                    FSLogger.ErrorC( "Component Alloc Fail : {%s1}", compID );
                    return;
                }
                component.IsVirtual = true;
                component.Run();
                callCheck.Check();
                if ( component.CurrentElement != null )
                {
                    if ( ComponentObserver.GetInstance().CheckPreCondition( CompEventType.Selected, component.CurrentElement ) )
                    {
                        return;
                    }
                    // index is used as given, so it must be a valid position in the current
                    // element's Menu.
                    component.CurrentElement.Menu[index].OnSelected();
                    ComponentObserver.GetInstance().SetPostCondition( CompEventType.Selected, component.CurrentElement );
                    callCheck.Check();
                }
                component.OnExit();
            }
        }



        /// <summary>
        /// Teardown starts with downloads, voice and audio feedback and ends with debug, parallel
        /// threads and privileges, with component-related managers finished in between.
        /// </summary>
        public static void Finish()
        {
            FSDownloadManager.Finish();


            FSLogger.DebugC( "Finish" );
            VoiceManager.GetInstance().Finish();
            AudioFeedback.GetInstance().Finish();
            // Guarded by flags so GetInstance is only reached for managers the flags report as
            // used or created.
            if ( Core.Manager.TVServiceManager.IsUsed )
            {
                Core.Manager.TVServiceManager.GetInstance().Finish();
            }
            if ( Core.Manager.SourceManager.IsCreated )
            {
                Core.Manager.SourceManager.GetInstance().Finish();
            }

            Common.HttpRequest.HttpRequest.Finish();
            // pm is assigned only at the end of m_LTMain, so it is null if that job never ran.
            pm?.Finish();

            PackageManagerAgent.GetInstance().Finish();
            ComponentFileManager.GetInstance().Finish();
            ComponentManager.GetInstance().Finish();

            ComponentThreadPool.GetInstance().Finish();
            FSDebug.Finish();
            FSParallelThread.Finish();
            FSPrivilegeUtil.Finish();
            FSLogger.DebugC("Finish");
        }

        /// <summary>
        /// Initializes the event manager and touches BPIFactory.GetInstance, discarding the result;
        /// Initialize calls FSEventManager.Initialize again on its own.
        /// </summary>
        public static void Preload()
        {
            FSEventManager.Initialize();
            BPIFactory.GetInstance();
        }

        /// <summary>
        /// The object argument is not read; the method queues four FSParallelThread tasks and then
        /// creates the PreviewManager on the calling thread.
        /// </summary>
        private static void m_LTMain( object obj )
        {
            FSLogger.DebugC( "IsEdenProfile : %s1 / ChipSet : %s2", FSSystemProperty.IsEdenProfile ? "T" : "F", FSSystemProperty.Chipset );

            FSParallelThread.Task( x =>
            {
                // Fetching these singletons creates them if needed; the results are discarded, and
                // any exception is logged rather than propagated to the parallel thread.
                try
                {
                    FSLogger.DebugC( "m_LTMain IsEdenForB2BTV : %s1 / IsTheWall : %s2", FSSystemProperty.IsEdenForB2BTV ? "T" : "F",  FSSystemProperty.IsTheWall ? "T" : "F" );
                    KPILogger.GetInstance();
                    WebAppCommon cm = Singleton<WebAppCommon>.GetInstance();

                    Core.Util.Disclaimer disc = Singleton<Core.Util.Disclaimer>.GetInstance();
                    FSLogger.DebugC( "m_LTMain IsAndroidTV : %s1", FSSystemProperty.IsAndroidTV ? "T" : "F" );
                }
                catch ( Exception e )
                {
                    FSLogger.Exception( e, "m_LTMain" );
                }
                return null;
            }, null, false, 5000 );

            FSParallelThread.Task( x =>
            {
                try
                {
                    var tmpObj = Tizen.TV.Service.CoBA.Common.JsonMap.Deserialize<Obj>( "{\"a\":\"123\"}" );
                }
                catch ( Exception ex )
                {
                    FSLogger.DebugC( "MESSAGE : %s1", ex.Message );
                }

                var dicTest = new Dictionary<string, string>() {
                    { "mode", "ENTERTAINMENT" }
                };

                var strTest = dicTest.ToString();
                FSLogger.DebugC( $"m_LTMain - %s1", strTest );
                strTest.ToUpperInvariant();

                FSLogger.DebugC( "m_LTMain" );
                string.Compare( "asdf", "F", CultureInfo.InvariantCulture, CompareOptions.None );

                FSLogger.DebugC( "m_LTMain" );
                return null;
            }, null, false, 5000 );

            FSParallelThread.Task( x =>
            {
                // Reading the config values early lets later callbacks rely on whatever the
                // adapter retains from these reads.
                UpdateVconfCache();

                var callstack = new StackTrace();

                return null;
            }, null, false, 5000 );

            FSParallelThread.Task( x =>
            {
                FSLogger.DebugC( "m_LTMain" );
                // dm is written from a parallel task while pm is written on the calling thread, so
                // the two fields can be set at different times.
                dm = new FSDownloadManager();
                return null;
            }, null, false, 5000 );

            FSLogger.DebugC( "m_LTMain" );
            pm = new PreviewManager();
            FSLogger.DebugC( "m_LTMain" );
        }
    
        /// <summary>
        /// Vconf 정보를 캐싱하는 이유
        /// LaunchRequest, FVPMessageReceived(App to App) 로 call Back 받을 때 
        /// Vconv Setting 이 바뀌었어도 바뀌기 전 정보가 유지되는 이슈가 있어서
        /// 미리 상태를 확인하여 Cache 해 놓고 재사용함
        /// </summary>
        static void UpdateVconfCache()
        {
            FSLogger.DebugC( "Update Vconf Start" );
            // The out values are locals and are discarded here, so the only lasting effect comes
            // from the GetConfig calls themselves.
            FSConfigAdapter.GetInstance().GetConfigInt( FSConfigAdapter.IntKey.INDEXL_IS_INDEXER_SUPPORTED, out int isIndexerSupported);
            FSConfigAdapter.GetInstance().GetConfigStr( FSConfigAdapter.StrKey.ACTIVE_SOURCE, out string sourceActiveSource);
            FSConfigAdapter.GetInstance().GetConfigStr( FSConfigAdapter.StrKey.EPG_READY_STATUS, out string epgReadyStatus);
            FSConfigAdapter.GetInstance().GetConfigStr( FSConfigAdapter.StrKey.FBR_AUTO_SWITCH_ONOFF, out string fbrAutoSwitchOnOff);
            FSLogger.DebugC( "Update Vconf End" );
        }
    
        private static void PrintVersion()
        {
            // Started without being awaited, so Initialize returns before the version line is
            // logged.
            Task.Run( () =>
            {
                try
                {
                    var ret = "==== CoBA Version Info";
                    AppDomain currentAppDomain = AppDomain.CurrentDomain;
                    var domains = currentAppDomain.GetAssemblies();
                    string somePath = null;
                    foreach ( var domain in domains )
                    {
                        // Each loaded assembly whose name starts with the CoBA prefix adds ",
                        // name:ProductVersion" to the line, so two matching assemblies give the
                        // header followed by two comma-separated entries.
                        if ( domain.GetName().Name.StartsWith( "Tizen.TV.Service.CoBA" ) )
                        {
                            somePath = domain.Location;
                            var dll = global::System.Diagnostics.FileVersionInfo.GetVersionInfo( somePath );
                            ret += ", " + domain.GetName().Name + ":" + dll.ProductVersion;
                        }
                    }
                    // Logged at error level, so the version line appears under the same level as
                    // real errors.
                    FSLogger.ErrorC( ret );
                }
                catch ( Exception e )
                {
                    FSLogger.ErrorC( "Message : %s1", e.Message );
                }
            } );
        }

        /// <summary>
        /// Set by m_LTMain and finished by Finish when non-null.
        /// </summary>
        private static PreviewManager pm;
        /// <summary>
        /// Set by the fourth m_LTMain task; Finish calls the static FSDownloadManager.Finish rather
        /// than going through this field.
        /// </summary>
        private static FSDownloadManager dm;

        #region Json_test
        /// <summary>
        /// Deserialization target for the second m_LTMain task, whose exception is logged by its
        /// message only.
        /// </summary>
        private class Obj
        {
            int a { get; set; }
        } 
        #endregion
    }
}
