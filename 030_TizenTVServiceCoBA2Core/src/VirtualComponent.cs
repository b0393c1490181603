/*
 * Creates and tears down a tree of components marked virtual, and only from the main thread.
 * Create builds the root with no parent and runs it, then builds descendants depth-first from each
 * component's CacheList, reusing children already in listComponent. Destroy walks the same tree
 * and calls OnExit on each child before its parent. Both walks share the static startTime. Once
 * allocPeriod has passed on FSLogger.CurrentTime since the last reset, the walk waits 500 before
 * the next component and then restarts the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.TV.Service.CoBA2.Core
{
    using Component = Tizen.TV.Service.CoBA.Core.Component;

    [Obsolete("VirtualComponent of VirtualComponent is deprecated.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VirtualComponent
    {
        [Obsolete("Create of VirtualComponent is deprecated.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static async Task<Component> Create(string id)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            // Any other thread gets an exception before anything is created.
            if (!CheckMainThread())
            {
                throw new Exception("Create not called by main thread");
            }

            using (CheckTime cs = new CheckTime("Create " + id, "Create"))
            {
                // A null result skips all child creation and is returned as is.
                Component comp = ComponentManager.GetInstance().Instance(id, null);

                if (comp != null)
                {
                    comp.IsVirtual = true;
                    comp.Run(0);
                    // Resets the window so time spent before this point does not force an early
                    // pause.
                    startTime = FSLogger.CurrentTime();
                    await CreateChild(comp);
                }

                return comp;
            }
        }

        [Obsolete("Destroy of VirtualComponent is deprecated.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Destroy(Component comp)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            if (!CheckMainThread())
            {
                throw new Exception("Destroy not called by main thread");
            }

            FSLogger.DebugC(comp?.ID);

            // Resets the window for the teardown walk in the same way.
            startTime = startTime = FSLogger.CurrentTime();

            // The returned task is not awaited, so Destroy returns at the first delay and the rest
            // of the teardown continues afterwards.
            DestroyChild(comp);
        }

        //destory child sequential
        private static async Task DestroyChild(Component comp)
        {
            if (comp == null)
            {
                return;
            }

            if (comp.m_control != null)
            {
                foreach (Component child in comp.m_control.listComponent)
                {
                    long current = FSLogger.CurrentTime();

                    // Example: with startTime 0 and current 10000, 10000 >= allocPeriod, so the
                    // walk waits, then sets startTime to the new time.
                    if ((current - startTime) >= allocPeriod)
                    {
                        await Task.Delay(500);
                        startTime = FSLogger.CurrentTime();
                    }
                    await DestroyChild(child);
                }
            }
            // Runs only after every child subtree has been handled.
            comp.OnExit();
            comp = null;
        }

        //check current thread is main thread
        private static bool CheckMainThread()
        {
            int MainTheadID = BPIFactory.GetInstance().MainThreadID();
            int currentID = Thread.CurrentThread.ManagedThreadId;

            if (MainTheadID != currentID)
            {
                FSLogger.ErrorC("ThreadID[%d1]  (Main:[%d2])", currentID, MainTheadID);
                return false;
            }

            return true;
        }

        //create child sequential
        private static async Task CreateChild(Component comp)
        {
            FSLogger.DebugC(comp?.ID);

            // A null list means no children, and nothing is created below this component.
            List<string> childList = comp.CacheList();

            if (childList != null)
            {
                foreach (string childId in childList)
                {
                    long current = FSLogger.CurrentTime();

                    if ((current - startTime) >= allocPeriod)
                    {
                        await Task.Delay(500);
                        startTime = FSLogger.CurrentTime();
                    }

                    // A child already present is only marked virtual. It is not run again and its
                    // own children are not walked.
                    Component child = comp.m_control.listComponent.Find(item => item.ID == childId);
                    if (child != null)
                    {
                        child.IsVirtual = true;
                    }
                    else
                    {
                        // The new child gets comp as its parent. It is added to listComponent, so
                        // a repeated id in the list finds it instead of creating another.
                        child = ComponentManager.GetInstance().Instance(childId, comp);
                        if (child != null)
                        {
                            child.IsVirtual = true;
                            child.Run(0);
                            comp.m_control.listComponent.Add(child);
                            // Awaited, so the outer loop goes on only after this subtree is
                            // done.
                            await CreateChild(child);
                        }
                    }
                }
            }
            else
            {
                FSLogger.DebugC("%s1 has no child", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, comp.ID);
            }
        }

        /// <summary>
        /// Static and shared by Create and Destroy, so calls running at the same time share one
        /// pacing window.
        /// </summary>
        private static long startTime;
        /// <summary>
        /// Elapsed amount on FSLogger.CurrentTime after which a walk pauses.
        /// </summary>
        private const long allocPeriod = 10 * 1000;
    }
}
