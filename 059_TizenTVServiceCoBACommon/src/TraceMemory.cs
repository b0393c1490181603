using System;
#if USE_TIZEN
using Tizen;
#endif

using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Globalization;
using System.Runtime;

namespace Tizen.TV.Service.CoBA.Common
{
    internal class TraceMemory : Singleton<TraceMemory>
    {
        private bool escape = false;
        private int gap = 10;
        private int gcFlag = 0;
        private bool startFlag = false;
        private string statFile = "";
        private bool exceptionFlag = true;

        Semaphore sem = new Semaphore(0, 50);

        public void SetExit()
        {
            escape = true;
        }

        protected TraceMemory()
        {
            InitializeAsync();
        }

        ~TraceMemory()
        {
            Finish();
        }

        public void Finish()
        {
            FSLogger.DebugC("STEP", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(Finish), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 34);
            escape = true;
            sem.Release();
            FSLogger.DebugC("STEP", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(Finish), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 37);
        }

        private async void InitializeAsync()
        {
            FSLazyThread.Initialize();
            Thread th = new Thread(new ParameterizedThreadStart(unused => MonitorMemory()));
            th.Start();
        }

        private void InitializeStartFlag()
        {
            try
            {
                if (!FSSystemProperty.IsEdenProfile)
                {
                    exceptionFlag = false;
                }
                FileInfo info = new FileInfo("/var/tmp/memory");
                if (info.Exists)
                {
                    using (FileStream fs = info.Open(FileMode.Open))
                    {
                        using (var sr = new StreamReader(fs))
                        {
                            string line = sr.ReadLine();
                            int.TryParse(line, NumberStyles.Any, CultureInfo.InvariantCulture, out gap);
                            if (gap < 10)
                            {
                                gap = 10;
                            }
                            startFlag = true;
                            line = sr.ReadLine();
                            int.TryParse(line, NumberStyles.Any, CultureInfo.InvariantCulture, out gcFlag);
                        }
                    }
                }
                else
                {
                    gap = 5000;
                    startFlag = true;
                }
            }
            catch (Exception e)
            {
                FSLogger.DebugC("Can't read memory file : %s1", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, e.Message, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(InitializeStartFlag), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 83);
            }
        }

        private void MonitorMemory()
        {
            FSThread.SetName("MonitorMem");
            InitializeStartFlag();
            FSLogger.DebugC("MEMORY FLAG:%s1", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, startFlag ? "T" : "F", null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(MonitorMemory), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 92);
            if (!startFlag)
            {
                FSLogger.DebugC("Finish TraceMemory thread", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(MonitorMemory), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 95);
                return;
            }

            using (Process crntProc = Process.GetCurrentProcess())
            {
                statFile = "/proc/" + crntProc.Id + "/vd_memstat";
            }

            FSLogger.InfoC("vd_memstat file : %s1", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, statFile, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(MonitorMemory), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 103);

            uint count = 0;
            while (!escape)
            {
                try
                {
                    FSLogger.ErrorC("[MEMORY][%s1][%d1] %d2", (long)++count, GetTotalMemory(gcFlag != 0 ? true : false), 9999999L, 9999999L, 9999999L, FSLogger.TAG, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(MonitorMemory), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 112);

                    sem.WaitOne(gap);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e, nameof(MonitorMemory), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 118);
                }
            }
            FSLogger.DebugC("Finish TraceMemory thread", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(MonitorMemory), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 121);
        }

        private long GetTotalMemory(bool gc)
        {
            long res = 0;
            try
            {
                if (gc)
                {
                    GC.Collect();
                }
                res = ReadTotalMemoryFromMemStat();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e, nameof(GetTotalMemory), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 137);
            }

            if (res > 300000 && exceptionFlag)
            {
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.FirstScreenState, out int curState);
                FSLogger.InfoC("Total Memory = %d1, CSFS state = %d2", res, curState, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(GetTotalMemory), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 143);

                GC.Collect();
                if (FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image2K)
                {
                    if (curState == 1)
                    {
                        return res;
                    }
                    
                    for (int i = 0; i < 5; i++)
                    {
                        Thread.Sleep(100);
                        res = ReadTotalMemoryFromMemStat();
                        FSLogger.InfoC("%d1. Total Memory = %d2", i, res, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(GetTotalMemory), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 154);
                        if (res < 300000)
                        {
                            return res;
                        }
                    }
                    exceptionFlag = false;
                    FSLogger.Exception(new Exception($"CSFS Memory is over 300MB !!!!!!!!!!!! : {res}"), nameof(GetTotalMemory), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 161);
                }
                else
                {
                    FSLogger.ErrorC("CSFS Memory is over 300MB !!!!!!!!!!!! : %d1", res, 9999999L, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(GetTotalMemory), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 166);
                    return res;
                }
            }
            return res;
        }

        private long ReadTotalMemoryFromMemStat()
        {
            long res = 0;
            try
            {
                FileInfo info = new FileInfo(statFile);
                if (info.Exists)
                {
                    using (FileStream fs = info.Open(FileMode.Open, FileAccess.Read))
                    {
                        using (var sr = new StreamReader(fs))
                        {
                            sr.ReadLine();
                            sr.ReadLine();
                            string line = sr.ReadLine();

                            string[] datas = line.Split(' ');
                            List<string> lists = new List<string>();
                            foreach (string data in datas)
                            {
                                if (!string.IsNullOrEmpty(data))
                                {
                                    lists.Add(data);
                                }
                            }
                            if (lists.Count == 10)
                            {
                                long pa_user_gpu_size = Convert.ToInt64(lists[7]);
                                long pa_user_sys_size = Convert.ToInt64(lists[8]);
                                res = pa_user_gpu_size + pa_user_sys_size;
                            }
                        }
                    }
                }
            }
            catch (IOException e)
            {
                FSLogger.ErrorC("IOException : %s1", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, e.Message, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(ReadTotalMemoryFromMemStat), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 209);
                return 0;
            }
            catch (Exception e)
            {
                FSLogger.Error(e, nameof(ReadTotalMemoryFromMemStat), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/TraceMemory.cs", 214);
                return 0;
            }
            return res;
        }
    }
}
