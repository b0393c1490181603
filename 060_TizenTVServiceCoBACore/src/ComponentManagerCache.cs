/*
 * Keeps an in-memory map from component id to version, package id and path records, copied from a
 * ComponentVersionManager's hashs table. Set rebuilds the map and writes it to a cache file. Load
 * reads the file back and leaves the map empty if the first-line tag differs or parsing fails.
 * CheckVersion compares installed components with the cached entries, and Data and Path look
 * entries up. The map is guarded by locking the dictionary itself, and Save and CheckVersion work
 * on a copy taken under that lock.
 */
using System.Collections.Generic;
using System.Globalization;

// Tizen
using Tizen.TV.Service.CoBA.Common;

// Framework
using Tizen.TV.Service.CoBA.BPI;
#nullable enable
// COMMON
namespace Tizen.TV.Service.CoBA.Core
{
  internal class ComponentManagerCache
  {
    private readonly string FILENAME_CACHE = "components.cache";

    /// <summary>
    /// Written as the first line of the cache file; Load discards any file whose first line
    /// differs.
    /// </summary>
    private readonly string CACHE_VERSION = "2";

    // Example: ComponentVersioManager.hashs : component id , list of agent
    public Dictionary<string, List<Object>> dic = new Dictionary<string, List<Object>>();

    /// <summary>
    /// One agent record; each is stored in the file as three lines: version, package id, path.
    /// </summary>
    public class Object
    {
      public int version;

      public string? packageId;

      public string? path;
    }

    /// <summary>
    /// Returns only the first record for the id, or null when the id is empty or absent or its list
    /// has no records.
    /// </summary>
    internal Object? Data(string classId)
    {
      if (string.IsNullOrEmpty(classId))
      {
        FSLogger.ErrorC("classId is null");
        return null;
      }

      lock (dic)
      {
        if (dic != null && dic.ContainsKey(classId) && dic[classId].Count > 0)
        {
          return dic[classId][0];
        }
      }

      return null;
    }

    internal void Load()
    {
      try
      {
        using FSStreamReader sr = new FSStreamReader(DB.PATH_DATA + FILENAME_CACHE);
        string? version = sr.ReadLine();
        if (version != CACHE_VERSION)
        {
          FSLogger.ErrorC("Cache version not match: %s1 vs %s2", s1: version, s2: CACHE_VERSION);
          dic.Clear();
          return;
        }
        while (!sr.EndOfStream())
        {
          string? id = sr.ReadLine();
          // A repeated id makes Add throw, and the catch below then clears the whole map, so a
          // partly read file is never kept.
          dic.Add(id!, new List<Object>());
          // Layout per component is an id line, a count line, then count groups of three lines;
          // e.g. 'a', '2' and six more lines read two records for a.
          int len = int.Parse(sr.ReadLine()!, NumberStyles.Any, CultureInfo.InvariantCulture);
          for (int i = 0; i < len; i++)
          {
            Object item = new Object();
            item.version = int.Parse(sr.ReadLine()!, NumberStyles.Any, CultureInfo.InvariantCulture);
            item.packageId = sr.ReadLine();
            item.path = sr.ReadLine();
            dic[id!].Add(item);
          }
        }
      }
      catch (global::System.Exception e)
      {
        FSLogger.ErrorC("Can't read the componentCache, %s1%s2 : %s3", s1: DB.PATH_DATA, s2: FILENAME_CACHE, s3: e.Message);
        dic.Clear();
      }
    }

    internal void Set(ComponentVersionManager cvm)
    {
      using (CheckTime ct = new CheckTime("Set"))
      {
        lock (dic)
        {
          dic.Clear();
        }

        lock (cvm.hashs)
        {
          foreach (KeyValuePair<string, List<ComponentAgent>> comp in cvm.hashs)
          {
            lock (dic)
            {
              dic.Add(comp.Key, new List<Object>());
            }

            foreach (ComponentAgent agent in comp.Value)
            {
              Object item = new Object();
              item.version = agent.version;
              item.packageId = agent.packageId;
              item.path = agent.path;

              lock (dic)
              {
                dic[comp.Key].Add(item);
              }
            }
          }
        }

        ct.Check();
        // Persists the rebuilt map so a later Load can restore it.
        Save();
      }
    }

    internal void Save()
    {
      Dictionary<string, List<Object>>? dic2 = null;
      lock (dic)
      {
        // The dictionary is new but its record lists are shared, which lets the file be written
        // outside the lock.
        dic2 = new Dictionary<string, List<Object>>(dic); // copy
      }

      try
      {
        using FSStreamWriter sw = new FSStreamWriter(DB.PATH_DATA + FILENAME_CACHE);
        sw.WriteLine(CACHE_VERSION);

        foreach (KeyValuePair<string, List<Object>> comp in dic2)
        {
          sw.WriteLine(comp.Key);
          sw.WriteLine(comp.Value.Count.ToString());
          foreach (Object item in comp.Value)
          {
            sw.WriteLine(item.version.ToString());
            sw.WriteLine(item.packageId!);
            sw.WriteLine(item.path!);
          }
        }
      }
      catch (global::System.Exception e)
      {
        FSLogger.ErrorC("Can't write the componentCache, %s1%s2 : %s3", s1: DB.PATH_DATA, s2: FILENAME_CACHE, s3: e.Message);
      }
    }

    internal bool CheckVersion(ComponentVersionManager cvm)
    {
      Dictionary<string, List<Object>>? dic2 = null;
      lock (dic)
      {
        dic2 = new Dictionary<string, List<Object>>(dic); // copy
      }

      lock (cvm.hashs)
      {
        foreach (KeyValuePair<string, List<ComponentAgent>> comp in cvm.hashs)
        {
          if (dic2.ContainsKey(comp.Key))
          {
            // Only the first record on each side is compared; further agents in either list are
            // not checked.
            if (comp.Value[0].version == dic2[comp.Key][0].version)
            {
              continue;
            }
            FSLogger.ErrorC("VERSION MISMATCH: Cache:%s1/%d1, Installed Component:%s2/%d2", d1: comp.Value[0].version, d2: dic2[comp.Key][0].version, s1: comp.Key, s2: comp.Key);
          }
          FSLogger.ErrorC("COMP:%s1/%d1 is not founded in Cache", d1: comp.Value[0].version, s1: comp.Key);
          // Fails on the first installed component that is missing from the cache or whose first
          // version differs; ids found only in the cache do not affect the result.
          return false;
        }
      }

      FSLogger.DebugC("VERSION MATCH");
      return true;
    }

    internal bool IsEmpty()
    {
      bool ret = dic.Count == 0 ? true : false;
      FSLogger.DebugC("IsEmpty:%s1", s1: ret ? "T" : "F");
      return ret;
    }

    internal string Path(string packageId)
    {
      lock (dic)
      {
        foreach (KeyValuePair<string, List<Object>> comp in dic)
        {
          // Matches on each component's first record only, in dictionary order; no match yields an
          // empty string.
          if (comp.Value[0].packageId == packageId)
          {
            return comp.Value[0].path!;
          }
        }
      }
      return "";
    }
  }
}
