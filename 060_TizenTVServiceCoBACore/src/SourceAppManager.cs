/*
 * Holds a reference-counted shared instance that forwards source list changes and handles
 * add-to-home requests for input sources. The constructor defers setup to a lazily scheduled job
 * that starts a thread; that thread creates the app list manager and the add-to-home handler, then
 * registers the source list listener. OnAddToHome turns each requested source ID into a component
 * ID and either adds it at once or records it for later.
 */
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class SourceAppManager : IAddToHome
    {
        AddToHomeHandler addToHomeHandler = null;
        AppListManager alm = null;
        SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;

        static SourceAppManager Instance = null;
        static int referenceCount = 0;
        private static readonly object autolock = new object();

        /// <summary>
        /// Every call raises referenceCount, and the finalizer lowers it. Privileges are checked
        /// and the instance is created only when the count becomes 1; later calls just return it,
        /// so two calls leave a count of 2.
        /// </summary>
        public static SourceAppManager GetInstance()
        {
            lock (autolock)
            {
                referenceCount++;
                if (referenceCount == 1)
                {
                    FSPrivilegeUtil.PrivilegeChecker();
                    Instance = new SourceAppManager();
                }
              
                return Instance;
            }
        }

        SourceAppManager()
        {
            // Construction returns before setup is done: alm, addToHomeHandler and the listener
            // are created later on a separate thread.
            FSLazyThread.RegisterJob((o) =>
            {
                new Thread(new ThreadStart(InitializingThread)).Start();
            }, "SourceAppManager.ctor");
        }

        ~SourceAppManager()
        {
            lock (autolock)
            {
                referenceCount--;
                if (referenceCount == 0)
                {
                    // The same delegate object that InitializingThread registered is passed here,
                    // so the unregister call matches it.
                    SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
                    delegateSourceListChangedEvent = null;
                    addToHomeHandler = null;
                    Instance = null;
                }
            }
        }

        void InitializingThread()
        {
            FSThread.SetName("SrcAppMgr.Init");
            using (new CheckTime(message: "SourceAppManager - InitializingThread"))
            {
                alm = new AppListManager();
                addToHomeHandler = new AddToHomeHandler(this);
                SourceManager sourceManager = SourceManager.GetInstance();
                delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
                sourceManager.RegisterEventHandler(delegateSourceListChangedEvent, true);
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            FSLogger.ErrorC("OnSourceListChangedEvent");
            // On Android TV the event is ignored. Otherwise a null argument is passed on as a null
            // source list.
            if (!FSSystemProperty.IsAndroidTV)
            {
                addToHomeHandler.NotifySourceListChangedEvent(e != null ? e.sourceInfoList : null, AddToHomeHandler.SetupMode.None);
            }
        }

        void IAddToHome.OnAddToHome(FSEventManager.Object context)
        {
            FSLogger.ErrorC("OnAddToHome called!!!");
            // context.param is an object array. Index 0 maps source IDs to their add mode, index 1
            // is where the request came from, and index 2 is the support flag. A missing or
            // mistyped map makes the whole call do nothing.
            Dictionary<string, AddToHomeHandler.AddToHomeMode> param1 = ((object[])context.param)[0] as Dictionary<string, AddToHomeHandler.AddToHomeMode>;
            if (param1 != null)
            {
                foreach (var param in param1)
                {
                    SourceManager.GetInstance().GetSourceInfo(param.Key, out SourceInfo info);

                    if (info == null)
                    {
                        FSLogger.ErrorC("requested [%s1] doesn't exist...", param.Key);
                    }
                    else
                    {
                        // Sources with no info, or whose type yields no component ID, are logged
                        // and skipped, and the loop goes on with the next ID.
                        var compId = AddToHomeHandler.GenerateComponentID(info.SourceType, param.Key);
                        if (compId == null)
                        {
                            FSLogger.ErrorC("Invliad Source: [%s1|%s2]", FSLogger.GetEnumName(info.SourceType), param.Key);
                        }
                        else
                        {
                            var from = (AddToHomeManager.AddToHomeFrom)((object[])context.param)[1];
                            var supportMyStar = ((bool)((object[])context.param)[2]);
                            // Manual requests, or any request when the support flag is set, are
                            // added at once. Otherwise the auto source switching setting decides:
                            // 1 adds at once, and any other value only records add info for later.
                            if (supportMyStar || param.Value == AddToHomeHandler.AddToHomeMode.Manual)
                            {
                                Singleton<AddToHomeManager>.GetInstance().AddSourceBackground(compId, from);
                            }
                            else
                            {
                                Singleton<FSConfigAdapter>.GetInstance().GetConfigInt("db/menu/system/auto_source_switching_plus", out int isAddToHome);
                                if (isAddToHome == 1)
                                {
                                    Singleton<AddToHomeManager>.GetInstance().AddSourceBackground(compId, from);
                                }
                                else
                                {
                                    Singleton<AddToHomeManager>.GetInstance().MakeAddInfo(compId, AddToHomeManager.AddType.Source, from);
                                }
                                Singleton<FSConfigAdapter>.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HOME_MENU_OPENED, out int openedHome);
                                // When the home menu setting reads 1 and recorded source add info
                                // exists, the page is switched and the pending component is added
                                // now.
                                if (openedHome == 1)
                                {
                                    if (Singleton<AddToHomeManager>.GetInstance().HasAddInfo(AddToHomeManager.AddType.Source))
                                    {
                                        Singleton<AddToHomeManager>.GetInstance().SwitchPageAndAddComponent(AddToHomeManager.AddType.Source);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        void IAddToHome.OnRemoveFromHome(FSEventManager.Object context)
        {
        }
    }
}
