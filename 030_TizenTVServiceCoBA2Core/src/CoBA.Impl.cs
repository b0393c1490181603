/*
 * Background start-up work and a version report for the CoBA class. Initialize queues m_LTMain on
 * FSLazyThread. m_LTMain then queues three jobs on FSParallelThread. The first fetches the
 * WebAppCommon and Disclaimer singletons. The second runs a JSON deserialize, a JSON build and
 * some string operations. The third reads config values through UpdateVconfCache. PrintVersion
 * runs on a Task.Run thread and writes one log line that lists the CoBA assemblies that are
 * loaded.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using Tizen.TV.Service.CoBA.Common;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Core;

#pragma warning restore 219

namespace Tizen.TV.Service.CoBA2.Core
{
    public sealed partial class CoBA
    {
        /// <summary>
        /// Runs as the lazy-thread job that Initialize registers. The obj argument is not read
        /// here, and each queued job returns null.
        /// </summary>
        private static void m_LTMain(object obj)
        {
            // web app load up
            FSParallelThread.Task((o) =>
            {
                FSLogger.Debug("door21c");
                WebAppCommon webAppCommon = Singleton<WebAppCommon>.GetInstance();
                Tizen.TV.Service.CoBA.Core.Util.Disclaimer x = Singleton<Tizen.TV.Service.CoBA.Core.Util.Disclaimer>.GetInstance();
                FSLogger.Debug("door21c");
                return null;
            }, null, false, 5000);

            FSParallelThread.Task((o) =>
            {
                // Any exception from deserializing the literal into Obj is caught and ignored, so
                // the task always goes on to the JSON-building step below.
                try
                {
                    Obj jsonString = JsonMap.Deserialize<Obj>("{123}");
                }
                catch (Exception)
                {
                }

                // The using block disposes the JsonMapPair even though the lambda returns from
                // inside it.
                using (JsonMapPair json = new JsonMapPair())
                {
                    json.Add("mode", "ENTERTAINMENT");
                    var jsonText = json.ToJsonString();
                    FSLogger.Debug("door21c - %s1", jsonText);
                    jsonText = jsonText.ToUpperInvariant();
                    FSLogger.Debug("door21c");
                    String.Compare("asdf", "F", true);
                    FSLogger.Debug("door21c");

                    return null;
                }
            }, null, false, 5000);

            FSParallelThread.Task((o) =>
            {
                // The config reads run in their own parallel job rather than on the lazy thread
                // itself.
                UpdateVconfCache();
                StackTrace stackTrace = new StackTrace();
                
                return null;
            }, null, false, 5000); 

            FSLogger.Debug("door21c");
            FSLogger.Debug("door21c");
            FSLogger.Debug("door21c");
        }

        /// <summary>
        /// Reads one integer key and three string keys through the FSConfigAdapter singleton, with
        /// a debug log before and after the reads.
        /// </summary>
        private static void UpdateVconfCache()
        {
            FSLogger.Debug("Update Vconf Start");

            int _vconfIntCache;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VCONFKEY_CHN_REGION_INFO, out _vconfIntCache);
            string _vconfStrCache;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.VCONFKEY_CHN_NATION_CCI, out _vconfStrCache);
            string _vconfStrCache2;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.VCONFKEY_CHN_MOCKMX_INFO, out _vconfStrCache2);

            string _vconfStrCache3;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.VCONFKEY_SOUND_DEFAULT_SOUND_SCENARIO, out _vconfStrCache3);

            FSLogger.Debug("Update Vconf End");
        }

        /// <summary>
        /// Prints the version.
        /// </summary>
        private static void PrintVersion()
        {
            // Runs on the thread pool and is not awaited, so Initialize can return before this
            // line is written. Any exception inside, such as one from reading file version info,
            // is caught and only its message is logged.
            Task.Run(() => {
                try
                {
                    string log = "==== CoBA Version Info";
                    AppDomain currentDomain = AppDomain.CurrentDomain;
                    Assembly[] loadedAssemblies = currentDomain.GetAssemblies();
                    string path = null;

                    foreach (var Asm in loadedAssemblies)
                    {
                        // Only assemblies whose simple name starts with this prefix are listed.
                        // Each match appends ", Name:ProductVersion" to the header, so two matches
                        // give the header followed by two such entries.
                        if (Asm.GetName().Name.StartsWith("Tizen.TV.Service.CoBA"))
                        {
                            path = Asm.Location;
                            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(path);
                            log += ", " + Asm.GetName().Name + ":" + myFileVersionInfo.ProductVersion;
                        }
                    }
                    FSLogger.Error(log);
                }
                catch(Exception e)
                {
                    FSLogger.Error("Message : %s1", e.Message);
                }
            });
        }

        /// <summary>
        /// Target type for the deserialize call in m_LTMain. Its only property is private.
        /// </summary>
        private class Obj
        {
            private int Value { get; set; }
        }
    }
}
