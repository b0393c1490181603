/*
 * Home-screen category component that loads its own preview JSON, shows it through one element and
 * builds its child tiles through a list cache. It listens for content updates and BPI events. When
 * its content changes it queues a child reload at once, unless home is in show status and a
 * descendant is found, in which case it sets a pending flag instead. A later HOME_ACTIVATED event
 * runs the pending reload only once the screen is no longer shown. An extension.force_update value
 * in the preview JSON turns off this delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompDHCategory : Component, IContentStatusListener, OnBPIListener
    {
        public static readonly string CLASS_ID = "d/dhcategory";

        /// <summary>
        /// Private PreviewManager used for this component's own preview data and listener
        /// registration, while the element and list classes call PreviewManager.GetInstance().
        /// </summary>
        PreviewManager pm = new PreviewManager();
        /// <summary>
        /// Pending-reload flag: set when a reload is postponed while home is shown, and cleared by
        /// HOME_ACTIVATED handling, by forceUpdate in NeedToDelayUpdate, or by OnExit.
        /// </summary>
        bool delayedUpdate = false;
        /// <summary>
        /// Mirrors extension.force_update from the latest preview JSON; while true,
        /// NeedToDelayUpdate never postpones a reload.
        /// </summary>
        bool forceUpdate = false;

        public CompDHCategory(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("CompDHCategory : %s1", InstanceID);
            ForceFullLoad = true;
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompDHCategory(parent, instanceId);
        }

        /// <summary>
        /// Sets up the element, the child list and both listeners, then seeds UIJson and the force
        /// flag from the preview. An exception is only logged, and base.Run still runs with the
        /// caller's syncCount if parsing had not been reached.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            try
            {
                string preview = pm.DataWithPreloading(InstanceID);
                Elements = new Element[] {
                    new CompDHCategoryElement(this , preview)
                };
                CurrentElement = Elements[0];
                m_control = new ComponentControl(this, new CompDHCategoryList(this, InstanceID));
                pm.RegisterContentStatusListener(this, InstanceID);

                CurrentElement.UIJson = preview;
                SetForceUpdateFlag(CurrentElement.UIJson);

                // Replaces the caller's value: a preview with extension.sync_count of 3 makes
                // base.Run receive 3, while an empty preview or a missing key gives 0 whatever was
                // passed in.
                syncCount = ParseSyncCount(CurrentElement.UIJson);

                BPIFactory.GetInstance().RegisterEvent(this);

            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            FSLogger.DebugC("Run : %s1 / %d1", InstanceID, syncCount);
            base.Run(syncCount);
        }

        /// <summary>
        /// Undoes what Run set up after base.OnExit runs: it drops any pending reload, releases the
        /// element and control, and unregisters both listeners.
        /// </summary>
        public override void OnExit()
        {
            FSLogger.DebugC("OnExit:%s1", InstanceID);

            base.OnExit();

            delayedUpdate = false;
            
            Elements = null;
            CurrentElement = null;

            m_control = null;

            pm.UnregisterContentStatusListener(this, InstanceID);
        
            BPIFactory.GetInstance().UnregisterEvent(this);
        }

        /// <summary>
        /// Content-status callback: notices for other instance IDs are ignored, and for this ID a
        /// reload is either queued through UpdateChild or left pending by NeedToDelayUpdate.
        /// </summary>
        public void OnUpdate(string id)
        {
            FSLogger.DebugC("OnUpdate %s1 vs %s2", id, InstanceID);

            if (id != InstanceID)
            {
                return;
            }

            if (NeedToDelayUpdate())
            {
                return;
            }

            UpdateChild();
        }

        public override string VoiceName()
        {
            return (CurrentElement as CompDHCategoryElement)?.CategoryTitle();
        }

        /// <summary>
        /// Focus priority comes from the element's parsed data. A priority of 5 reports 5 and true,
        /// while a negative priority, or an element that has no parsed data (-1), reports 0 and
        /// false.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            int myPriority = (CurrentElement as CompDHCategoryElement)?.Priority() ?? -1;
            if (myPriority < 0)
            {
                priority = 0;
                return false;
            }

            priority = myPriority;
            return true;
        }

        /// <summary>
        /// Only HOME_ACTIVATED is handled, and only when a reload was left pending.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            switch (e)
            {
                /* Delayed update child */
                case BPIEvent.HOME_ACTIVATED:
                {
                    if(delayedUpdate)
                    {
                        // Cleared before queuing, so a second HOME_ACTIVATED arriving before the
                        // queued task runs does not queue another reload.
                        delayedUpdate = false;

                        FSLogger.DebugC("[%s1] Delayed update", ID);
                        FSEventManager.Send(element => {
                            // Show status is checked again when the task runs; if home is still
                            // shown, the flag is set again so that the next HOME_ACTIVATED
                            // retries.
                            if(IsShowStatus())
                            {
                                FSLogger.Debug("[" + ID + "] FirstScreenState is 1(show). Do not reload child");
                                
                                /* Until ux is first hide, all updates are delayed. */
                                /* It means this component will be update when first hide */
                                delayedUpdate = true;
                            }
                            else
                            {
                                ReloadChild();
                                UpdateAll();
                            }
                        });
                    }
                    break;
                }
            }
        }

        /* Sync with ui server first */
        public void SetForceUpdateFlag(string previewData)
        {
            if(string.IsNullOrEmpty(previewData))
            {
                forceUpdate = false;
            }
            else
            {
                /* Check force_update flag */
                using (JsonMap jsonMap = new JsonMap())
                {
                    jsonMap.Parse(previewData);
                    JsonMapNode jsonNode = (JsonMapNode)jsonMap.GetNode("extension.force_update");
                    forceUpdate = jsonMap.GetValueBool(jsonNode) ?? false;
                }
            }
        }

        int ParseSyncCount(string previewData)
        {
            int syncCount = 0;
            if (!string.IsNullOrEmpty(previewData))
            {
                using (JsonMap json = new JsonMap())
                {
                    json.Parse(previewData);
                    JsonMapNode syncCountNode = (JsonMapNode)json.GetNode("extension.sync_count");
                    syncCount = json.GetValueInt(syncCountNode) ?? 0;
                    FSLogger.DebugC("[%s1] syncCount: %d1", InstanceID, syncCount);
                }
            }
            return syncCount;
        }

        /// <summary>
        /// Checks in order: force_update means no delay and drops any pending reload; an existing
        /// pending flag means delay; show status with a descendant found sets the flag and delays;
        /// anything else reloads now.
        /// </summary>
        private bool NeedToDelayUpdate()
        {
            if (forceUpdate)
            {
                delayedUpdate = false;  // Enforced Update
                return false;
            }

            if (delayedUpdate)
            {
                FSLogger.InfoC("[%s1] will update child tiles on hide. Already set flag.", ID);
                return true;
            }

            // If not set, check more
            // In this case, delayedUpdate should be set
            if (IsShowStatus() && HasVisibleChildren(this))
            {
                FSLogger.InfoC("[%s1] has visible children and home is show status. Delay reload child", ID);
                delayedUpdate = true;
                return true;
            }

            return false;
        }

        /* Manual update child delay control logic */

        bool IsShowStatus()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.FIRST_SCREEN_COBA_STATUS, out int status);
            if (status == 1)
            {
                FSLogger.DebugC("show status");
                return true;
            }
            else
            {
                FSLogger.DebugC("hide status");
                return false;
            }
        }

        /* Depth search: Find Visible(Valid) component */
        bool HasVisibleChildren(Component comp)
        {
            FSLogger.DebugC("Check child of %s1", comp.ID);
            
            // Leaf node
            if(comp.m_control == null)
            {
                FSLogger.DebugC("   [Found leaf node] %s1", comp.ID);
                return true;
            }

            List<Component> childs = comp.m_control.listComponent.ToList();
            foreach(Component c in childs)
            {
                FSLogger.DebugC(" ...%s1", c?.ID);
                // Valid
                if(c != null && HasVisibleChildren(c))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reload and update both run inside the FSEventManager callback rather than on the
        /// caller's stack.
        /// </summary>
        void UpdateChild()
        {
            FSEventManager.Send(o =>
            {
                ReloadChild();
                UpdateAll();
            });
        }
    }

    

    /// <summary>
    /// Holds the category's preview JSON. Update fetches it again, refreshes the parent's force
    /// flag, and parses title and priority out of it.
    /// </summary>
    class CompDHCategoryElement : Element
    {
        /// <summary>
        /// Property names match the JSON keys being deserialized; priority is 0 unless the JSON
        /// sets it.
        /// </summary>
        class DHCategoryElementData
        {
            public string type { get; set; } = null;
            public string title { get; set; } = null;
            public string bg_color { get; set; } = null;
            public string focused_bg_icon { get; set; } = null;
            public string unfocused_bg_icon { get; set; } = null;
            public int priority { get; set; } = 0;
        }

        private DHCategoryElementData elementData;

        /* Constructor */
        public CompDHCategoryElement(Entity parent, string json) : base(parent, json)
        {
        }

        public override void Update()
        {
            // Fetched again on every Update, so UIJson reflects current data rather than the
            // preview given to the constructor.
            UIJson = PreviewManager.GetInstance().Data(this.Parent.InstanceID);
            FSLogger.DebugC("Data:%s1", UIJson);
            
            /* Force update check */
            (Parent as CompDHCategory)?.SetForceUpdateFlag(UIJson);

            if (!string.IsNullOrEmpty(UIJson))
            {
                elementData = JsonMap.Deserialize<DHCategoryElementData>(UIJson);
            }
            else
            {
                FSLogger.ErrorC("[%s1] Preview Data is null. (Data: %s2)", this.Parent.InstanceID, UIJson);
                // With no preview data, an object with an empty title is serialized in its place,
                // so UIJson is never empty after Update.
                elementData = new DHCategoryElementData();
                elementData.title = "";

                UIJson = JsonMap.Serialize(elementData);
            }

            FSLogger.DebugC("===> UIJson:%s1", UIJson);
        }

        /// <summary>
        /// Null until Update has parsed data; Priority returns -1 in that case.
        /// </summary>
        public string CategoryTitle()
        {
            return elementData?.title;
        }

        public int Priority()
        {
            return elementData?.priority ?? -1;
        }
    }

    /// <summary>
    /// Supplies the child component IDs for a category, built from the PreviewManager child list.
    /// </summary>
    class CompDHCategoryList : ComponentCache
    {
        public string InstanceID { get; set; }

        Component parent = null;


        public CompDHCategoryList(Component component, string instanceId) : base(component)
        {
            InstanceID = instanceId;
            parent = component;
        }

        /// <summary>
        /// Returns false with null items when the category has no child list. Otherwise it returns
        /// true, even when every child is dropped. Children without data are skipped; for example,
        /// 3 children with one missing data give 2 IDs.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            FSLogger.DebugC("GetItems for %s1", InstanceID);
            items = PreviewManager.GetInstance().Childs(InstanceID);

            if (items == null)
            {
                FSLogger.ErrorC("%s1 has no child", InstanceID);
                return false;
            }

            List<string> itemList = new List<string>();
            
            int count = items.Length;
            FSLogger.DebugC("Count : %d1", count);

            for (int i = 0; i < count; i++)
            {
                string data = PreviewManager.GetInstance().DataWithPreloading(items[i]);
                if(string.IsNullOrEmpty(data))
                {
                    FSLogger.ErrorC("%s1 has no data", items[i]);
                    continue;
                }

                string tileId = "";
                // Raw substring test on the JSON text: any data containing additional_section_id
                // takes that value as the tile ID itself, while other children get a layer
                // component ID built from their own ID.
                if (data.Contains("additional_section_id"))
                {
                    tileId = ParseAdditionalSection(data);
                }
                else
                {
                    tileId = Component.ComponentID(CompDHCategoryLayer.CLASS_ID, items[i]);
                }

                // An empty ID, such as from a failed additional_section_id parse, drops the child.
                if(!string.IsNullOrEmpty(tileId))
                {
                    itemList.Add(tileId);
                    FSLogger.DebugC("item: %s1", tileId);
                }
            }

            // Check empty ONNOW category
            // Uses pattern names (ONNOW / onnow).
            if(InstanceID.ToUpperInvariant().Contains("ONNOW") && itemList.Count == 0)
            {
                // Error log
                string json = PreviewManager.GetInstance().Data(InstanceID);
                // Logs the raw preview data when a category whose instance ID contains ONNOW, in
                // any letter case, ends up with no tiles.
                FSLogger.ErrorC("[%s1] %s2", InstanceID, json);
                FSLogger.ErrorC("[%s1] No Child.", InstanceID, items.Length);

                // 이 카테고리는 등록만 되고 표시될 컨텐츠가 없기 때문에 삭제해야 함
                itemList.Clear();
            }

            // The out array returned to the caller is the filtered tile IDs, not the raw child
            // IDs.
            items = itemList.ToArray();

            return true;
        }

        /// <summary>
        /// Returns an empty string when the key has no value or parsing throws, which GetItems
        /// treats as "skip this child".
        /// </summary>
        private string ParseAdditionalSection(string json)
        {
            string item = "";
            try
            {
                using (JsonMap parser = new JsonMap())
                {
                    parser.Parse(json);
                    item = parser.GetValueStr(parser.GetNode("additional_section_id")) ?? "";
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return item;
        }
    }
}
