/*
 * Represents one web app as a home row, keyed by its store id in InstanceID. SetID builds the
 * cache and control, looks up the app's package name, and registers the row with its
 * PreviewManager, WebAppCommon and AppSyncManager; OnExit removes these registrations. Update
 * notifications (OnUpdate, OnChangedSetupPreview, OnInstallcomplete, OnTimer) lead to UpdateAll,
 * usually after m_control.Load, with the work handed to FSEventManager.Send. While the home is
 * shown and children have children of their own, OnUpdate sets delayedUpdate instead, and the
 * BootComplete BPI event later runs the deferred reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class CompWebAppRow : Component, IContentStatusListener, IAppSync, IChangedWebAppListener, Tizen.TV.Service.CoBA.BPI.OnBPIListener, Tizen.TV.Service.CoBA.BPI.Library.ITimer
    {
        /// <summary>
        /// Class id passed to the base constructor for every instance of this row.
        /// </summary>
        public static readonly string CLASS_ID = "d/webapp.row";
        /// <summary>
        /// Each row owns its PreviewManager; its content status listener is keyed by
        /// cache.packageName.
        /// </summary>
        private PreviewManager pm = new PreviewManager();
        /// <summary>
        /// Copy of InstanceID taken at the end of each SetID; OnInstallcomplete looks the package
        /// name up with it.
        /// </summary>
        private string storeId = null;
        private bool flagSetup = false;
        private bool showState = false;
        private Tizen.TV.Service.CoBA.BPI.Library.CSTimer usbAppCheckTimer = null;
        /// <summary>
        /// Replaced on every SetID; OnExit, OnUpdate and OnUpdatePreview read packageName from it.
        /// </summary>
        private CompWebAppRow.ComponentCacheWebApp cache = null;
        /// <summary>
        /// Each row keeps its own pending reload, cleared by its own OnExit or BootComplete.
        /// </summary>
        private bool delayedUpdate = false;

        public CompWebAppRow(Component parent, string instanceId) : base(parent, CompWebAppRow.CLASS_ID, instanceId)
        {
            // The using block disposes the CheckTime once SetID and the BPI registration have run.
            using (new Tizen.TV.Service.CoBA.Common.CheckTime("CompWebApp:" + base.ID))
            {
                SetID(instanceId);
                // Registers for BPI events so OnBPIEvent receives BootComplete.
                Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().RegisterEvent(this);
            }
        }

        /// <summary>
        /// Undoes the registrations made in SetID and the constructor, and drops this row's
        /// pending delayed update.
        /// </summary>
        public override void OnExit()
        {
            Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("OnExit:%s1",
                FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                 base.InstanceID);
            base.OnExit();

            //Content Change
            pm.UnregisterContentStatusListener(this, cache.packageName);

            Tizen.TV.Service.CoBA.Common.Singleton<AppSyncManager>.GetInstance().UnregisterAppSyncListener(InstanceID, this);
            Tizen.TV.Service.CoBA.Common.Singleton<WebAppCommon>.GetInstance().UnregisterListenerByStoreId(InstanceID, this);
            delayedUpdate = false;
            // After this, OnBPIEvent is no longer reached for this row.
            Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().UnregisterEvent(this);
        }

        ~CompWebAppRow()
        {
            Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("Destructor CompWebApp:%s1",
                FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                 base.ID);
        }

        public override void SetID(string instanceID)
        {
            // The old InstanceID is taken before the posted delegate, which runs after
            // base.SetID has changed it.
            string oldInstanceID = InstanceID;
            // Runs only when a non-empty id is replaced by a different one, so the listeners under
            // the old id get removed.
            if (!string.IsNullOrEmpty(InstanceID) && InstanceID != instanceID)
            {
                Tizen.TV.Service.CoBA.Common.FSEventManager.Send(new Tizen.TV.Service.CoBA.Common.FSEventManager.FunctionCallback<Tizen.TV.Service.CoBA.Common.FSEventManager.Object>(delegate (Tizen.TV.Service.CoBA.Common.FSEventManager.Object o)
                {
                    Tizen.TV.Service.CoBA.Common.Singleton<WebAppCommon>.GetInstance().UnregisterListenerByStoreId(oldInstanceID, this);
                    Tizen.TV.Service.CoBA.Common.Singleton<AppSyncManager>.GetInstance().UnregisterAppSyncListener(oldInstanceID, this);
                }));
            }
            base.SetID(instanceID);

            // A fresh cache starts with packageName "" before the lookup below fills it by ref.
            cache = new ComponentCacheWebApp(this, instanceID);
            m_control = new ComponentControl(this, cache);

            // When the lookup fails, no content status listener exists until OnInstallcomplete
            // registers one.
            if (Tizen.TV.Service.CoBA.Common.Singleton<WebAppCommon>.GetInstance().GetPackageName2(instanceID, ref cache.packageName))
            {
                //Install Complete
                pm.RegisterContentStatusListener(this, cache.packageName);
            }

            Tizen.TV.Service.CoBA.Common.Singleton<WebAppCommon>.GetInstance().RegisterListenerByStoreId(instanceID, this);
            Tizen.TV.Service.CoBA.Common.Singleton<AppSyncManager>.GetInstance().RegisterAppSyncListener(instanceID, this);
            Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("ID:%s1",
                FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                 base.ID);

            storeId = base.InstanceID;

            // Exactly one element; ContentInfo and VoiceName cast CurrentElement to
            // WebAppRowElement, which this assignment makes valid.
            base.Elements = new Tizen.TV.Service.CoBA.BPI.Element[1]
            {
                new WebAppRowElement(this, storeId, null)
            };
            base.CurrentElement = base.Elements[0];
        }

        /// <summary>
        /// Per-row cache whose packageName is written by ref from WebAppCommon.GetPackageName2.
        /// </summary>
        public class ComponentCacheWebApp : ComponentCache
        {
            public string packageName = "";

            /// <summary>
            /// This constructor leaves InstanceID null and calls no base constructor with a
            /// component.
            /// </summary>
            public ComponentCacheWebApp() { }
            public ComponentCacheWebApp(CompWebAppRow comp, string instanceId) : base(comp)
            {
                this.InstanceID = instanceId;
            }

            public string InstanceID { get; set; }

            /// <summary>
            /// Parses the section JSON, reads extra.additional_section_id, finds that component and
            /// appends its cached items to itemList. For example, a section whose
            /// extra.additional_section_id is "X" appends every entry of component X's CacheList.
            /// Any exception is logged, and itemList keeps whatever was added before it.
            /// </summary>
            private void AddAdditionalSectionList(string section, ref List<string> itemList)
            {
                try
                {
                    SectionData json = Tizen.TV.Service.CoBA.Common.JsonMap.Deserialize<SectionData>(section);

                    string compId = json.extra.additional_section_id;
                    Component c = null;
                    List<Component> compList = new List<Component>();

                    AppListManager.GetInstance().GetComponents(compId, ref compList);
                    // If several components share the id, only the first is used.
                    c = compList.FirstOrDefault();

                    if (c == null)
                    {
                        // When no existing component is found, one is created under the parent of
                        // the component that owns this cache.
                        c = Tizen.TV.Service.CoBA.Common.Singleton<ComponentManager>.GetInstance().Instance(compId, m_component.Parent);
                    }

                    Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("---Target---- [%s1]",
                        FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                        c?.ID);
                    // The null-conditional covers both a null component and a null cache list.
                    if (c?.CacheList() != null)
                    {
                        foreach (string item in c.CacheList())
                        {
                            itemList.Add(item);
                            Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("  Additional Section : [%s1] ==>> [%s2]",
                                FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                                compId, item);
                        }
                    }
                }

                catch (Exception e)
                {
                    Tizen.TV.Service.CoBA.Common.FSLogger.Error(e);
                }
            }

            /// <summary>
            /// Groups a position, an item and its section data.
            /// </summary>
            class ItemPosition
            {
                internal int Position;
                internal string Item;
                internal string SectionData;

                public ItemPosition(int pos, string item, string sectionData)
                {
                    this.Position = pos;
                    this.Item = item;
                    this.SectionData = sectionData;
                }
            }

            /// <summary>
            /// Shape for the section JSON; only extra.additional_section_id is read.
            /// </summary>
            class SectionData
            {
                /// <summary>
                /// The initializer gives extra a value before deserialization fills it.
                /// </summary>
                public Extra extra { get; set; } = new Extra();
                public class Extra
                {
                    public string additional_section_id { get; set; } = null;
                }
            }
        }

        /// <summary>
        /// Factory taking the same arguments as the constructor.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompWebAppRow(parent, instanceId);
        }

        public override string ContentInfo()
        {
            // Content info is the title of the single WebAppRowElement created in SetID.
            WebAppRowElement webAppRowElement = (WebAppRowElement)base.CurrentElement;
            return webAppRowElement.WebAppTitle();
        }

        public override string ContentType()
        {
            return "content";
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // After the base run, the preview refresh goes through FSEventManager instead of being
            // called directly.
            Tizen.TV.Service.CoBA.Common.FSEventManager.Send(OnUpdatePreview, new Tizen.TV.Service.CoBA.Common.FSEventManager.Object(null));
        }

        public void OnUpdatePreview(Tizen.TV.Service.CoBA.Common.FSEventManager.Object obj)
        {
            Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("CompWebApp::OnUpdatePreview : %s1",
                FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                InstanceID);
            // An empty package name means the lookup has not succeeded, so there is nothing to
            // refresh.
            if (!string.IsNullOrEmpty(cache.packageName))
            {
                pm.Update(cache.packageName);
            }
        }


        public override string VoiceName()
        {
            WebAppRowElement webAppRowElement = (WebAppRowElement)base.CurrentElement;
            return webAppRowElement.WebAppTitle();
        }


        public void OnProgress(bool dim, int percent, string progress_img)
        {
        }

        public void OnInstallcomplete()
        {
            Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("Install Complete:%s1",
                FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                storeId);
            // The old registration is removed first because the new lookup below may overwrite
            // cache.packageName.
            pm.UnregisterContentStatusListener(this, cache.packageName);
            // On success, the listener is registered again under the new name and a preview
            // refresh is queued.
            if (Tizen.TV.Service.CoBA.Common.Singleton<WebAppCommon>.GetInstance().GetPackageName2(storeId, ref cache.packageName))
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.DebugC(".",
                    FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device);
                pm.RegisterContentStatusListener(this, cache.packageName);
                Tizen.TV.Service.CoBA.Common.FSEventManager.Send(OnUpdatePreview, new Tizen.TV.Service.CoBA.Common.FSEventManager.Object(null));
            }
            Tizen.TV.Service.CoBA.Common.FSLogger.DebugC(".",
                FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device);
        }

        public void OnChangedUSBApp(string storedId, bool isExist)
        {
        }

        public void OnChangedLockApp(string storedId, bool islocked)
        {
        }

        public void OnChangedSetupPreview(string storeId)
        {
            Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("InstanceID:%s1 / storeId:%s2",
                FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                InstanceID, storeId);
            // Events for other apps are ignored; the parameter hides the storeId field and is
            // compared with InstanceID.
            if (InstanceID != storeId)
                return;

            Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("OnChangedSetupPreview : %s1",
                FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                storeId);
            UpdateAll();
        }

        public void OnWASIconUpdated()
        {
        }

        public void OnBPIEvent(Tizen.TV.Service.CoBA.BPI.BPIEvent e)
        {
            switch(e)
            {
                case Tizen.TV.Service.CoBA.BPI.BPIEvent.BootComplete:
                    // The flag is cleared before the reload is sent, so a repeated BootComplete
                    // does not reload twice.
                    if(delayedUpdate)
                    {
                        delayedUpdate = false;
                        Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("[%s1] Delayed update",
                            FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                            ID);
                        Tizen.TV.Service.CoBA.Common.FSEventManager.Send(obj =>
                        {
                            // Load runs before UpdateAll inside the same callback, as in OnUpdate.
                            m_control.Load();
                            UpdateAll();
                        }, new Tizen.TV.Service.CoBA.Common.FSEventManager.Object(null));
                    }
                    break;
            }

        }

        /// <summary>
        /// Returns true when OnUpdate must not reload now. Once delayedUpdate is set, every later
        /// call returns true until BootComplete or OnExit clears it. Example: home shown and one
        /// child having two children, so the flag is set and true is returned; with the home
        /// hidden, false is returned and OnUpdate reloads at once.
        /// </summary>
        private bool NeedToDelayUpdate()
        {
            if(delayedUpdate)
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.InfoC("[%s1] will update child tiles on hide. Already set flag.",
                    FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                    ID);
                return true;
            }
            else if(IsShowStatus() && HasChildren())
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.InfoC("[%s1] has visible children and home is show status. Delay reload child",
                    FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                    ID);
                delayedUpdate = true;
                return true;
            }

            return false;
        }

        private bool IsShowStatus()
        {
            int interactionState;
            // The returned value of GetConfigInt is not checked; only interactionState is used.
            Tizen.TV.Service.CoBA.Common.FSConfigAdapter.GetInstance().GetConfigInt(Tizen.TV.Service.CoBA.Common.FSConfigAdapter.IntKey.IDLE_INTERACTION_STATE, out interactionState);
            // Only the value 1 counts as shown; any other value, including 0, is treated as
            // hidden.
            if(interactionState == 1)
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("show status");
                return true;
            }
            else
            {
                Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("hide status");
                return false;
            }
        }

        /// <summary>
        /// True only when some child has children of its own. A row whose children all have none
        /// returns false, as does a row with no children.
        /// </summary>
        private bool HasChildren()
        {
            var children = ChildAll();
            if (children == null || children.Count == 0)
            {
                return false;
            }

            foreach (var child in children)
            {
                var grandChildren = child.ChildAll();
                if (grandChildren != null && grandChildren.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        public void OnUpdate(string id)
        {
            Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("OnUpdate %s1 vs %s2 / %s3",
                FSLoggerLayer.Controller, FSLoggerLayer.Manager, FSLoggerLayer.Model, FSLoggerLayer.View, FSLoggerLayer.Device,
                id, InstanceID, cache?.packageName);

            // An update matches this row by either its store id or its package name.
            if (id != InstanceID && id != cache.packageName)
                return;

            // A deferred update returns without reloading; BootComplete runs it later.
            if(NeedToDelayUpdate())
            {
                return;
            }

            using (Tizen.TV.Service.CoBA.Common.CheckTime checkTime = new Tizen.TV.Service.CoBA.Common.CheckTime("OnUpdate : " + id + ", InstanceID:" + InstanceID))
            {
                checkTime.Check();
                // Load refreshes the data before UpdateAll in the same callback.
                Tizen.TV.Service.CoBA.Common.FSEventManager.Send(obj =>
                {
                    m_control.Load();
                    UpdateAll();
                }, new Tizen.TV.Service.CoBA.Common.FSEventManager.Object(null));
            }
        }

        public bool OnTimer()
        {
            Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("");
            // Each timer call refreshes the row without reloading through m_control.
            UpdateAll();
            return false;
        }
    }
}
