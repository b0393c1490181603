/*
 * Runs one background thread that takes components from a queue and asks each one to create its
 * sub-components from the ids registered for it. AddComponents records the ids in a per-component
 * table and appends the component to the queue. Set replaces the queue, and PriorityUp moves
 * matching components to the front. The thread waits on a semaphore, then drains the queue with a
 * pause after each component. RunComponent removes a component's table entry before building it,
 * so each registration is built at most once, whether the thread or another caller reaches it
 * first.
 */
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
  /// <summary>
  /// Background Component Loader
  /// </summary>
  internal class ComponentThreadPool : Singleton<ComponentThreadPool>
  {
    /// <summary>
    /// Pause in milliseconds after dequeuing a null entry.
    /// </summary>
    private static readonly int TIMER_DELAY = 2000;
    private bool enable = false;
    private bool escape = false;
    /// <summary>
    /// Counts pending wake-ups; a Release beyond 500 outstanding counts throws
    /// SemaphoreFullException.
    /// </summary>
    private Semaphore semWakeupBGLoading = new Semaphore(0, 500); // initial, max
    private List<Component> listBgLoading = new List<Component>();
    private Dictionary<Component, ParallelComponent> hash = new Dictionary<Component, ParallelComponent>();
    private Thread? th = null;

    private class ParallelComponent
    {
      public Component comp;
      public string[] ids;

      public ParallelComponent(Component _comp, string[] _ids)
      {
        comp = _comp;
        ids = _ids;
      }

    }

    public ComponentThreadPool()
    {

    }
    public void Start()
    {
      if (FSSystemProperty.IsAndroidTV && FSSystemProperty.IsEdenProfile)
      {
        FSLogger.ErrorC("Ignore");
        return;
      }

      FSLogger.DebugC("Start %s1", s1: (th == null ? "T" : "F"));
      if (th == null)
      {
        th = new Thread(new ParameterizedThreadStart((unused) => m_Main()));
        escape = false;
        th.Start();
      }
    }

    public void Stop()
    {
      FSLogger.DebugC("Stop %s1", s1: (th == null ? "T" : "F"));
      if (th != null)
      {
        escape = true;
        // Wakes the thread so it sees escape and exits, then Join blocks until m_Main returns.
        semWakeupBGLoading.Release();
        th.Join();
        th = null;
      }
    }

    internal void Finish()
    {
      FSLogger.DebugC("Finish %s1", s1: (escape ? "T" : "F"));
      // Unlike Stop, this only signals the thread; it does not wait for it or clear th.
      if (escape == false)
      {
        escape = true;
        semWakeupBGLoading.Release();
      }
    }
    ~ComponentThreadPool()
    {
      Finish();
    }

    private void m_Main()
    {
      FSThread.SetName("PreloadPreview");
      FSLogger.DebugC("Begin ComponentThreadPool");

      while (escape == false)
      {
        semWakeupBGLoading.WaitOne();
        if (escape)
        {
          FSLogger.DebugC("PreloadingPreviewPage escape");
          break;
        }
        Component? comp = null;
        // Each pass takes the head of the queue under the lock and runs it outside the lock, so
        // producers are not blocked during a build.
        while (true)
        {
          lock (this)
          {
            // When multiple semWakeupBGLoading.Release() are called, need to decrease semWakeupBGLoading count.
            if (listBgLoading.Count > 1)
              semWakeupBGLoading.WaitOne(0);

            if (listBgLoading.Count > 0)
            {
              comp = listBgLoading[0];
              listBgLoading.RemoveAt(0);

              string list = "";
              foreach (Component item in listBgLoading)
              {
                if (item != null)
                  list += " " + item.ID;
              }
              FSLogger.DebugC("BG Loading : %s1", s1: list);
            }
            else
            {
              // An empty queue ends the drain, and the outer loop goes back to waiting for a
              // release.
              break;
            }
          }

          if (comp == null)
          {
            Thread.Sleep(TIMER_DELAY);
          }
          else
          {
            FSLogger.DebugC(" m_Main::COMP:%s1", s1: comp.ID);
            ComponentThreadPool.GetInstance().RunComponent(comp, false);
            int value = 100; // not standby
            // An Idle value of 0 lengthens the pause between components from 100 ms to 1000 ms.
            if (Vdb.GetInstance().Data(Vdb.IntegerKey.Idle) == 0)
            {
              value = 1000; // standby
            }
            Thread.Sleep(value);
          }
        }
      }
      FSLogger.DebugC("PreloadingPreviewPage Terminated");
    }

    // FIND and PUT pool at position is first.
    public void PriorityUp(string id)
    {
      FSLogger.DebugC("Preloading ID:%s1", s1: id);

      List<Component> list = new List<Component>();
      if (!AppListManager.GetInstance().GetComponents(id, ref list))
      {
        FSLogger.DebugC("ID<%s1> is not existed.", s1: id);
        return;
      }

      lock (this)
      {
        foreach (Component comp in list)
        {
          int index = listBgLoading.FindIndex(it => it == comp);
          // Index 0 is already first and -1 means not queued, so only later positions move;
          // because the list is walked in order, the last component moved ends up first.
          if (index > 0)
          {
            FSLogger.DebugC("Change from %d1(%s1) to 0", d1: index, s1: comp.ID);
            listBgLoading.RemoveAt(index);
            listBgLoading.Insert(0, comp);
          }
        }
      }
    }

    public void Set(List<Component> list)
    {
      lock (this)
      {
        // Stores the caller's list itself as the queue; the table of ids is left as it is.
        listBgLoading = list;
        FSLogger.DebugC(" ThreadPool : %d1", d1: listBgLoading.Count);
        semWakeupBGLoading.Release(); // not use when ListBGLoading is null
      }
    }

    public void RemoveAll()
    {
      lock (this)
      {
        listBgLoading.Clear();
      }
    }

    /// <summary>
    /// Returns the object the class locks on, so callers can share its critical sections.
    /// </summary>
    public object AutoLock()
    {
      return this;
    }

    public void SetEnable(bool _enable)
    {
      if (FSSystemProperty.IsAndroidTV && FSSystemProperty.IsEdenProfile)
      {
        FSLogger.ErrorC("Ignore");
        return;
      }

      lock (this)
      {
        FSLogger.DebugC("SetEnable : %s1", s1: _enable ? "T" : "F");
        enable = _enable;
      }
    }

    public bool Enable()
    {
      return enable;
    }

    public bool AddComponents(Component comp, string[] ids)
    {
      if (comp == null)
      {
        return false;
      }

      lock (this)
      {
        if (!hash.ContainsKey(comp))
        {
          ParallelComponent item = new ParallelComponent(comp, ids);
          hash.Add(comp, item);
          listBgLoading.Add(comp);
          semWakeupBGLoading.Release(); /// @note for BHO. CoBA2::CreateSubComponent() call thread-pool, but thread-pool sleep before. So, thread-pool call CreateSubComponent()
        }
        else
        {
          // override skip and reason is
          // The project doesn't have to go application list in jump cycle.
          FSLogger.DebugC("Comp:%s1 is already existed in ThreadPool", s1: comp.ID);

          ParallelComponent item = new ParallelComponent(comp, ids);
          // Only the ids are replaced; the component is not queued a second time.
          hash[comp] = item;
        }
      }
      return true;
    }
    public bool GetComponents(List<Component> comps)
    {
      lock (this)
      {
        foreach (KeyValuePair<Component, ParallelComponent> item in hash)
        {
          // Appends every component still waiting to run, without clearing comps first.
          comps.Add(item.Key);
        }
        return true;
      }
    }
    /**<! @note CoBA2.ProcessEvents[useThread true] <- ExpMain->HandlExp->excute_parallel_component_caching->ThreadPool::RunComponent */
    public bool RunComponent(Component comp, bool useThread = false)
    {
      bool has = false;
      string[] ids = null!;
      lock (this)
      {
        FSLogger.DebugC("DEBUG BEGIN : %s1", s1: comp.ID);
        if (hash.ContainsKey(comp))
        {
          ids = hash[comp].ids;
          // Removing the entry under the lock makes any later call for the same component return
          // false without building.
          hash.Remove(comp);
          has = true;
        }
      }
      // has == false if the another Run already has been called.
      if (has)
      {
        // Runs outside the lock, so sub-component creation does not hold up queue operations.
        comp.RequestCreateSubComponents(ids, useThread);
      }
      FSLogger.DebugC("DEBUG END   : %s1 ret: %s2", s1: comp.ID, s2: (has ? "T" : "F"));
      return has;
    }
  }
}
