/*
 * Keeps a per-package cache of component assembly paths, meaning files matching Comp*.dll under
 * the package's shared/res folder except names ending in ni.dll, and persists it to a text file
 * under DB.PATH_DATA. The constructor loads that file into the dictionary. Files answers from the
 * cache when every cached path still exists, otherwise rescans the folder at once, and for
 * non-empty ids also queues a background rescan. That background job, CompareAndSave, rewrites the
 * file only when the scanned set differs from the cached one. diclock guards the dictionary for
 * both the caller thread and the job thread.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using System.IO;
using System.Globalization;
using Tizen.Applications;
using System.Threading;

namespace Tizen.TV.Service.CoBA.Core
{
    class ComponentFileManager : Singleton<ComponentFileManager>
    {
        static readonly string FILENAME_CACHE = "componentfile.cache";
        /// <summary>
        /// Maps package id to full file paths; Files hands out copies, so callers never hold the
        /// cached lists themselves.
        /// </summary>
        Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
        List<string> listCache = new List<string>();
        /// <summary>
        /// Guards dic for reads, writes and m_Save's enumeration; m_Load swaps in a new dictionary
        /// under it.
        /// </summary>
        object diclock = new object(); // read/write
        object objectReq = new object();
        /// <summary>
        /// Counts background jobs registered but not yet started: incremented on registration,
        /// decremented when a job begins.
        /// </summary>
        int indexReq = 0;
        ComponentFileManager()
        {
            FSLogger.DebugC(); // constructor
            // Loading here lets the first Files call answer from the saved cache before any rescan
            // has finished.
            m_Load();
        }
        ~ComponentFileManager()
        {
        }
        public void Finish()
        {
        }
        public List<String> Files(string packageId, string path)
        {
            // 별도 Thread로 최신 컴포넌트 리스팅 조사 (여러개 쌓이면 최근 것만)
            RequestCheck(packageId);
            try
            {
                FSLogger.DebugC("Check Files " + packageId);
                lock (diclock)
                {
                    // A single missing cached file drops the whole entry and falls through to a
                    // fresh scan; the removal reaches disk only when a later m_Save writes the
                    // dictionary.
                    if (dic.ContainsKey(packageId))
                    {
                        FSLogger.DebugC("Found cache " + packageId);
                        bool check = true;
                        foreach (string filePath in dic[packageId])
                        {
                            if (!global::System.IO.File.Exists(filePath))
                            {
                                check = false;
                                FSLogger.ErrorC("File not exist " + filePath);
                                dic[packageId].Clear();
                                dic.Remove(packageId);
                                break;
                            }
                        }
                        if (check) return new List<String>(dic[packageId]);
                    }

                    List<string> list = new List<string>();
                    // If GetPackage throws, root stays empty, Directory.GetFiles rejects the empty
                    // path, and the outer catch returns an empty list without caching anything.
                    string root = "";
                    try
                    {
                        Package package = PackageManager.GetPackage(packageId);
                        root = package.RootPath + "/shared/res/";
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error(e);
                    }
                     
                    string[] listPathFile = Directory.GetFiles(root, "Comp*.dll");
                    foreach (string pathFile in listPathFile)
                    {
                        // The test is on the raw suffix, so CompA.ni.dll is skipped, as is any
                        // other name ending in ni.dll.
                        if (pathFile.EndsWith("ni.dll"))
                        {
                            continue;
                        }
                        list.Add(pathFile);
                    }
                    // Add cannot hit a duplicate key here: the key was either absent or removed by
                    // the existence check above.
                    dic.Add(packageId, list);
                    return new List<String>(list);
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return new List<String>();
            }
        }
        /// <summary>
        /// Writes the cache file only when an entry was actually removed.
        /// </summary>
        public void Delete(string packageId)
        {
            try
            {
                lock (diclock)
                {
                    if (dic.ContainsKey(packageId))
                    {
                        dic.Remove(packageId);
                        m_Save();
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// File format is repeated records: an id line, a count line, then that many path lines,
        /// e.g. "pkgA", "2", "/x/CompA.dll", "/x/CompB.dll". Records are parsed into temp so a bad
        /// count or duplicate id throws before dic is touched, leaving it as it was.
        /// </summary>
        void m_Load()
        {
            try
            {
                Dictionary<string, List<string>> temp = new Dictionary<string, List<string>>();
                using (CheckTime ct = new CheckTime("m_Load", "m_Load")) { 
                using (FSStreamReader reader = new FSStreamReader(DB.PATH_DATA + FILENAME_CACHE))
                {
                    while (!reader.EndOfStream())
                    {
                        List<string> listTemp = new List<string>();
                        string packageId = reader.ReadLine(); // 패키지 ID
                        // A count of 0 gives an empty list for the id; the inner loop then reads
                        // no path lines.
                        int listcount = Int32.Parse(reader.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture); // 최종 갯수
                        while (listcount-- != 0)
                        {
                            listTemp.Add(reader.ReadLine());
                        }
                        temp.Add(packageId, listTemp);
                    }
                }}

                lock (diclock)
                {
                    dic = new Dictionary<string, List<string>>(temp);
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't read the ComponentFileManager cache, " + DB.PATH_DATA + FILENAME_CACHE + " : " + e.Message);
            }
        }
        /// <summary>
        /// Writes dic in the format m_Load reads. Delete and CompareAndSave call it while already
        /// holding diclock; C# lock is reentrant, so the nested lock on the same thread does not
        /// block.
        /// </summary>
        void m_Save()
        {
            using (CheckTime ct = new CheckTime("ComponentFileManager Save", "m_Save")) { 
                try
                {
                    using (FSStreamWriter writer = new FSStreamWriter(DB.PATH_DATA + FILENAME_CACHE))
                    {
                        lock (diclock)
                        {
                            foreach (KeyValuePair<string, List<string>> pair in dic)
                            {
                                writer.WriteLine(pair.Key);
                                List<string> list = pair.Value;
                                writer.WriteLine(list.Count.ToString());
                                foreach (string packagefile in list)
                                {
                                    writer.WriteLine(packagefile);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Can't write the ComponentFileManager cache, " + DB.PATH_DATA + FILENAME_CACHE + " : " + e.Message);
                }
            }
        }

        /// <summary>
        /// A null or empty id queues nothing, so Files then relies only on its own synchronous
        /// check.
        /// </summary>
        void RequestCheck(string packageId)
        {
            if (string.IsNullOrEmpty(packageId))
            {
            }
            else
            {
                lock (objectReq)
                {
                    indexReq++;
                }
                FSLazyThread.RegisterJob(
                    new DelegateJob((object o) =>
                    {
                        // Request가 누적되지 않고 하나씩 처리한다.
                        int indexCurrent = 0;
                        // Each job takes itself off the count and notes how many are still
                        // waiting; if any are, it sleeps 30 ms after its check, spacing out
                        // back-to-back rescans.
                        lock (objectReq)
                        {
                            indexReq--;
                            indexCurrent = indexReq;
                        }

                        CompareAndSave(packageId);

                        if(indexCurrent!=0)
                            Thread.Sleep(30);
                    }), "ComponentFileManager.RequestCheck", null);

            }
        }

        /// <summary>
        /// Scans outside diclock so disk access does not hold up Files. If the package lookup or
        /// the scan fails, list stays empty and is cached or compared as empty.
        /// </summary>
        void CompareAndSave(string packageId)
        {
            // 외부에서 폴링된 자료
            List<string> list = new List<string>();
            string root = "";
            try
            {
                Package package = PackageManager.GetPackage(packageId);
	            root = package.RootPath + "/shared/res/";
                FSLogger.DebugC(" packageId " +packageId+ ", path: " +root);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
             
            try
            {
                string[] listPathFile = Directory.GetFiles(root, "Comp*.dll");
                foreach (string pathFile in listPathFile)
                {
                    if (pathFile.EndsWith("ni.dll"))
                    {
                        continue;
                    }
                    list.Add(pathFile);
                }
            }
            catch (Exception e)
            {
                FSLogger.DebugC(e.Message);
            }
            lock (diclock)
            {
                // An id seen for the first time is stored and saved even when the scan found
                // nothing.
                if (!dic.ContainsKey(packageId))
                {
                    FSLogger.DebugC(" Init " +packageId+ " : " +root);
                    dic.Add(packageId, list);
                    m_Save();
                }
                else //Cache 를 가지고 있다면
                {
                    // The scanned list replaces the cached one only when they differ as sets of
                    // paths, so repeated identical scans cause no file writes.
                    if (!Equal(list, dic[packageId])) //CacheList 와 폴링된 List 값이 다르다면
                    {
                        FSLogger.DebugC(" Change " +packageId);
                        dic[packageId] = list;
                        m_Save();
                    }
                    else
                    {
                        FSLogger.DebugC(" Nochange " +packageId);
                    }
                }
            }
        }

        /// <summary>
        /// Compares two path lists regardless of order by sorting both in place and checking item
        /// by item with ordinal string equality; e.g. [CompB, CompA] and [CompA, CompB] are equal.
        /// Because of the in-place sort, the cached list's order changes after each comparison.
        /// </summary>
        bool Equal(List<string> listA, List<string> listB)
        {
            if (listA.Count != listB.Count)
            {
                return false;
            }
            else
            {
                listA.Sort();
                listB.Sort();
                for (int i=0; i < listA.Count; i++)
                {
                    if (listA[i] != listB[i])
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
