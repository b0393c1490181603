/*
 * Models one node of a tree of home-screen components: each holds a BPI node object (Node) and its
 * children through a ComponentControl, and hands version-specific work to a ComponentBase chosen
 * in the constructor. Run adds or inserts the node and then reports Add to the parent.
 * RemoveChildAll and OnExit tear subtrees down and report Remove and Exit. Show, hide, focus and
 * select callbacks are handled here and passed up through OnChildEvent, which subclasses override.
 * Position helpers walk the parent's and grandparent's child lists to get visible indexes for KPI
 * and config output. UpdateElements can also start per-component focus-check threads that share
 * static state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public abstract class Component : Entity
    {
        /// <summary>
        /// BPI의 Entity 또는 Element의 DataType이 object이기 때문에, 이 클래스 내부에서는 Node를 일반 변수처럼 취급합니다.
        /// </summary>
        public object Node { get; protected set; }               // BPI의 entity 또는 Element를 가짐.
        public Component Parent { get; protected set; }

        /// <summary>
        /// Default priority of 10 for subclasses that do not set their own.
        /// </summary>
        public int CompPriority { get; protected set; } = 10;

        public enum SubMenu
        {
            None,
            Move,
            MoveAndRemove,
            Remove,
        };

        /// <summary>
        /// Defaults to allowing both move and remove; subclasses narrow it through the protected
        /// setter.
        /// </summary>
        public SubMenu MenuOption { get; protected set; } = SubMenu.MoveAndRemove;

        public enum Status
        {
            Normal,
            WaitingForUserResponse,          //사용자의 확인이 반드시 필요한 경우, 아이콘 모션, 타 이벤트에 의한 선택 유도 (Collection Focus Move)들에 대응하기 위해 필요함
        }
        /// <summary>
        /// Public field that SetStatus and GetStatus also read and write, so either route may
        /// change it.
        /// </summary>
        public Status status = Status.Normal;

        /// <summary>
        /// How many levels below a component Run creates at once (its syncCount): the first screen its layers and
        /// their items, a layer its items.
        /// </summary>
        public enum RUN_COMPONENT
        {
            AUTOFILL = 1,
            STATIC_AUTOFILL = 2,
        }

        public enum ChildEvent
        {
            Add,
            Remove,
            Selected,
            FocusGained,
            FocusLost,
            Show,
            Hide
        }

        /// <summary>
        /// Holds the child list (listComponent). It stays null for components without children,
        /// which is why every child walk here guards with a null check.
        /// </summary>
        protected internal ComponentControl m_control = null;
        /// <summary>
        /// Chosen once from CoBAVersionManager.CoBAVersion and used for adding, inserting,
        /// replacing, updating, reloading, clearing and depth.
        /// </summary>
        private ComponentBase m_base = null;

        /// <summary>
        /// Gates the config write in OnSelected on Eden profiles; subclasses may turn it off.
        /// </summary>
        protected bool LaunchAppOnSelect = true; // This needs to be True as default for Sub components
        /// <summary>
        /// Starts at -1 so OnFocused waits for an idle-state focus before it records a time.
        /// </summary>
        internal static long LastFocuseTime = -1;

        /// <summary>
        /// Calls the privilege check before any state is set. Any version other than CoBA_1, V3 or
        /// CoBA_2 leaves m_base null, and every method that delegates to m_base needs one of those
        /// three.
        /// </summary>
        protected Component(Component parent, string classId, string instanceId)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            Parent = parent;
            ClassID = classId;
            InstanceID = instanceId;

            // CoBA의 버전에 따라, ComponentBase 의 타입을 결정한다.
            if (CoBAVersionManager.CoBAVersion == CoBAVersionManager.Version.CoBA_1 || CoBAVersionManager.CoBAVersion == CoBAVersionManager.Version.V3)
            {
                m_base = new ComponentBaseCoBA1(this);
            }
            else if (CoBAVersionManager.CoBAVersion == CoBAVersionManager.Version.CoBA_2)
            {
                m_base = new ComponentBaseCoBA2(this);
            }
        }

        /// <summary>
        /// Default says no. In UpdateElements' thread, a true result with a priority above
        /// minPriority makes this component the static focusComponent.
        /// </summary>
        public virtual bool WantToFocus(ref int priority)
        {
            return false;
        }

        public virtual bool WantToAddApp(ref int priority, string storeId)
        {
            return false;
        }

        public virtual void AddApp(string storeId)
        {

        }

        public virtual bool WantToAddSource(ref int priority, string componentId)
        {
            return false;
        }

        public virtual void AddSource(string componentId, AddToHomeManager.AddToHomeFrom from)
        {

        }

        public virtual void AddSourceBG(string componentId, AddToHomeManager.AddToHomeFrom from)
        {

        }

        public enum Preloading
        {
            Unknown,                 // unknown : default value
            No,                 // no : no load
            Always,                 // always : always load after AppStart
            Selected                // selected
        };

        /// <summary>
        /// Default is No; subclasses return Always or Selected to take part in preloading.
        /// </summary>
        public virtual Preloading WantToPreload()
        {
            return Preloading.No;
        }

        public void SetStatus(Status status)
        {
            this.status = status;
        }

        public Status GetStatus()
        {
            return status;
        }

        public bool PriorityLoad = false;
        public bool IsVirtual = false;

        public int LoadDepth = -1;
        public bool Valid = false;
        public bool ForceFullLoad = false;

        public virtual void SetUserData(object userdata)
        {
            this.userdata = userdata;
        }

        public object UserData()
        {
            return userdata;
        }

        // 탭값 유지 (FocusMove를 위한 정책)
        //  Session 으로 이전 디자인에서는 이 값이 True 면 FirstScreen의 포커스무브에도 적용되지만, 
        //  현재 디자인에서는 Session 단위로 MaintainLastFocus 옵션이 적용됩니다.
        public virtual bool WantToMaintainLastFocus() { return false; }

        /// <summary>
        /// Opaque caller data, stored and returned unchanged by SetUserData and UserData.
        /// </summary>
        object userdata = null;

        /// <summary>
        /// 생성된 Component를 리턴한다.
        /// </summary>
        internal bool GetComponents(string id, List<Component> list, int max, int depth)
        {
            bool result = false;

            if (this.ID == id)
            {
                if (list != null)
                {
                    list.Add(this);
                }

                result = true;
            }

            // These early exits stop the search before any children are visited. A full list, a
            // found match in existence-only mode, or an exhausted depth all return here.
            if (list != null && list.Count >= max)
            {
                return result;
            }
            else if (result == true && list == null)
            {
                return result;
            }
            else if (depth <= 0)
            {
                return result;
            }

            if (m_control?.listComponent != null)
            {
                foreach (Component comp in m_control.listComponent)
                {

                    // The results are OR-ed, so one match anywhere in the subtree makes the whole
                    // call return true.
                    result |= comp.GetComponents(id, list, max, depth - 1);

                    if (list != null && list.Count >= max)
                    {
                        break;
                    }
                    else if (result == true && list == null)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A depth of 9999 makes this an effectively unlimited search of the subtree.
        /// </summary>
        public bool GetComponents(string id, List<Component> list, int max = 9999)
        {
            return GetComponents(id, list, max, 9999);
        }

        public object AddItem()
        {
            // Node is a property and cannot be passed by ref, so it goes through a local copy.
            // Node changes only when the add succeeds, and a failure returns null with Node
            // untouched.
            object tmpNode = Node;
            if( m_base.AddItem(ref tmpNode, false) == true)
            {
                Node = tmpNode;
                return Node;
            }
            return null;
        }
        /// <summary>
        /// flagInsert and prevComponent carry Run(Component) state into the virtual Run(int) and
        /// are set only for the length of that call.
        /// </summary>
        private bool flagInsert = false;
        private Component prevComponent = null;

        internal object ForceAddItem()
        {
            // Same as AddItem, but it passes true to the base's force flag; it is internal and not
            // part of the public surface.
            object tmpNode = Node;
            if (m_base.AddItem(ref tmpNode, true) == true)
            {
                Node = tmpNode;
                return Node;
            }
            return null;
        }

        public object InsertItem(Component previous)
        {
            // Node is replaced only when the base reports success; otherwise null is returned.
            if (m_base.InsertItem(previous, out object tmpNode) == true)
            {
                Node = tmpNode;
                return Node;
            }
            return null;
        }

        public void ReplaceItem(Component old)
        {
            m_base.ReplaceItem(old, this);
        }

        public Component Child(Component comp)
        {
            // Reference comparison, so this returns comp itself when it is a direct child and null
            // otherwise.
            return m_control?.listComponent?.Find(item => item == comp);
        }

        public Component Child(string id)
        {
            // Returns the first direct child with this ID, or null when there is no match or no
            // child list.
            return m_control?.listComponent?.Find(item => item.ID == id);
        }

        /// <summary>
        /// Returns the control's live list and not a copy, so callers that change it change this
        /// component's children.
        /// </summary>
        public List<Component> ChildAll()
        {
            if(m_control == null)
            {
                return new List<Component>();  //non-NULL 을 보장.
            }
            return m_control.listComponent;
        }

        public List<string> CacheList()
        {
            return m_control?.CacheList();
        }

        /**
         * 형제 컴포넌트들 중에서 comp의 위치정보 리턴
         *    => 첫 번째 위치는 0, 없으면 -1
         * checkVisible => visible true 인 것들만 체크하여 위치값 계산
         */
        public int Position(Component comp, bool checkVisible=false)
        {
            int index = 0;

            if(m_control?.listComponent != null)
            {
                foreach (Component item in m_control.listComponent)
                {
                    if (item == comp) return index;

                    if( checkVisible && item.Visible == false )
                    {
                        continue;
                    }

                    index++;
                }
            }
            return -1;
        }

        public int VisibleChildCount()
        {
            int result = 0;
            if(m_control?.listComponent != null)
            {
                foreach (Component item in m_control.listComponent)
                {
                    if (item.Visible)
                    {
                        result++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Refreshes elements and then the item on this node, and afterwards recurses depth-first
        /// through every child.
        /// </summary>
        public void UpdateAll()
        {
            UpdateElements();
            UpdateItem();
            if(m_control?.listComponent != null)
            {
                foreach (Component child in m_control.listComponent)
                {
                    child.UpdateAll();
                }
            }
        }

        public void UpdateItem()
        {
            m_base.UpdateItem();
        }        

        public void SetFocus()
        {
            BPIFactory.GetInstance().SetFocus(Node);

            FSLogger.DebugC("SetFocus : %s1", ID);
        }

        public bool IsVisible()
        {
            bool result = BPIFactory.GetInstance().IsVisible(Node);
            FSLogger.DebugC("IsVisible : %s1 = %s2", ID, result ? "T" : "F");
            return result;
        }

        public void RemoveChild(Component child)
        {
            // The child leaves the control's list first, and then its BPI item is removed, unless
            // this component is virtual. Any exception is logged and thrown again to the caller.
            try
            {
                if (m_control == null)
                {
                    FSLogger.DebugC("this component doesn't have any child!!! %s1", child.ID);
                }
                else
                {
                    m_control.RemoveChild(child);
                }

                if (!IsVirtual)
                {
                    BPIFactory.GetInstance().RemoveItem(child.Node);
                }

                FSLogger.DebugC("RemoveChild Item : %s1", child.ID);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                throw e;
            }
        }

        /// <summary>
        /// Tears the subtree down bottom-up. Each child first clears its own children, and through
        /// that recursion runs its own OnExit and Exit notice, before its BPI item is removed. The
        /// list is cleared only after the loop, so it is not changed while being enumerated.
        /// </summary>
        public void RemoveChildAll()
        {
            FSLogger.DebugC("RemoveChildAll Parent : %s1", ID);
            if (m_control?.listComponent != null)
            {
                foreach (Component child in m_control.listComponent)
                {
                    FSLogger.DebugC("RemoveChildAll Item : %s1", child.ID);
                    child.RemoveChildAll();
                    if (!IsVirtual)
                    {
                        BPIFactory.GetInstance().RemoveItem(child.Node);
                    }
                }
                m_control.listComponent.Clear();
                FSLogger.DebugC("RemoveChildAll Item : Done.");
            }
            // These run even when there are no children, so this component always reports its own
            // exit to its parent and to the ComponentObserver.
            OnExit();
            Singleton<ComponentObserver>.GetInstance().SetNotify(CompNotifyType.Exit, this);
        }

        public void ReloadChild()
        {
            FSLogger.DebugC("Reload Children Components. => %s1", ID);
            m_base.ReloadChild();
        }

        public void ClearChild()
        {
            FSLogger.DebugC("Clear Children Components. => %s1", ID);
            m_base.ClearChild();
        }

        /// <summary>
        /// Builds "class@instance". For example, ("a", "b") gives "a@b", and a null or empty
        /// instance gives just "a". SeperateComponentID undoes this split.
        /// </summary>
        public static string ComponentID(string classID, string instanceId)
        {
            if (string.IsNullOrEmpty(instanceId) == false)
            {
                return classID + "@" + instanceId;
            }
            else
            {
                return classID;
            }
        }

        public void RequestCreateSubComponents(String[] ids, bool useThread)
        {
            m_control?.RequestCreateSubComponents(ids, useThread);
        }

        /// <summary>
        /// Sets the insert flag so the virtual Run() below routes to RunToInsertItem after prev.
        /// The flag and prev are then cleared, so later plain Run calls add instead.
        /// </summary>
        public void Run(Component prev)
        {
            flagInsert = true;
            prevComponent = prev;
            Run();
            prevComponent = null;
            flagInsert = false;
        }
        /// <summary>
        /// The RUN_COMPONENT values are the syncCount choices.
        /// </summary>
        public virtual void Run(int syncCount=0)
        {
            FSLogger.DebugC("Run: %s1, syncCount: %d1, loadDepth: %d2, flagInsert:%s2", syncCount, LoadDepth, ID, flagInsert ? "T" : "F");
            // Virtual state passes down the tree. A child run under a virtual parent becomes
            // virtual too, and RemoveChild and RemoveChildAll then skip BPI item removal for its
            // children.
            if (Parent != null && Parent.IsVirtual)
            {
                FSLogger.DebugC("Run: %s1, parent is virtual", ID);
                IsVirtual = true;
            }
            if (flagInsert)
            {
                m_base.RunToInsertItem(prevComponent);
            }
            else
            {
                m_base.RunToAddItem(syncCount);
            }
            // The parent is told only after the base has added or inserted the item.
            Parent?.OnChildEvent(ChildEvent.Add, this);
        }

        /// <summary>
        /// Marks the component invalid before the parent hears Remove, so a parent handler sees it
        /// as already gone.
        /// </summary>
        public virtual void OnExit()
        {
            Valid = false;
            Parent?.OnChildEvent(ChildEvent.Remove, this);
        }

        /// <summary>
        /// Walks up to the root and prepends each ID. For example, root "s/firstscreen", then
        /// "d/menu.category", then "x" gives "s/firstscreen&gt;d/menu.category&gt;x".
        /// </summary>
        public string Address()
        {
            Component component = this;
            string address = null;

            while (component != null)
            {
                if (address == null)
                {
                    address = component.ID;
                }
                else
                {
                    address = component.ID + ">" + address;
                }
                component = component.Parent;
            }
            return address;
        }

        public int Depth()
        {
            return m_base.Depth();
        }

        /// <summary>
        /// Splits at the first '@' only. For example, "a@b@c" gives class "a" and instance "b@c",
        /// and an ID with no '@' gets an empty instance.
        /// </summary>
        public static void SeperateComponentID(string id, out string classID, out string instanceID)
        {
            int position;
            if ((position = id.IndexOf('@')) != -1)
            {
                classID = id.Substring(0, position);
                instanceID = id.Substring(position + 1);
            }
            else
            {
                classID = id;
                instanceID = "";
            }
        }

        public override void OnShow()
        {
            FSLogger.DebugC("OnShow:%s1", ID);
            Parent?.OnChildEvent(ChildEvent.Show, this);
        }

        public override void OnHide()
        {
            FSLogger.DebugC("OnHide:%s1", ID);
            Parent?.OnChildEvent(ChildEvent.Hide, this);
        }

        /// <summary>
        /// State shared by all instances for the UpdateElements threads. Until listThread is set to
        /// a list, UpdateElements starts no threads, and listUpdateComponent must then be non-null
        /// too, because it is locked directly.
        /// </summary>
        internal static List<global::System.Threading.Thread> listThread = null;
        internal static List<Component> listUpdateComponent = null;
        internal static Component focusComponent = null;
        /// <summary>
        /// The priority bar a WantToFocus result must strictly beat, so on a tie the component
        /// recorded first keeps focusComponent.
        /// </summary>
        internal static int minPriority = 0;
        /// <summary>
        /// Raised before each update thread starts and lowered as soon as the thread begins.
        /// UpdateCount therefore counts threads that have not yet started running.
        /// </summary>
        internal static int updateCount = 0;
        internal static object updateCountLock = new object();        

        public override void OnFocused(Element element)
        {
            using (new CheckTime("OnFocused:" + ID))
            {
                // Once a time has been recorded, every later focus refreshes it. Before that, a
                // time is recorded only when Vdb reports idle as 1.
                if (LastFocuseTime > 0)
                {
                    LastFocuseTime = FSLogger.CurrentTime();
                }
                else
                {
                    if (Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.Idle) == 1)
                    {
                        LastFocuseTime = FSLogger.CurrentTime();
                    }
                }
                // The FocusMove flag is set on a background task, and any failure there is only
                // logged, so focus handling goes on.
                FSParallelThread.Task((object o) =>
                {
                    try
                    {
                        Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.FocusMove, 1);
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error(e);
                    }
                    return null;
                });

                // Debug-only toasts that show the ID, managed heap size and element JSON when
                // GuiLog is 1.
                if (Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.GuiLog) == 1)
                {
                    BPIFactory.GetInstance().ShowToastDebugPopup(new ToastPopup($"Focus : {ID} / {GC.GetTotalMemory(false)}"));
                    BPIFactory.GetInstance().ShowToastDebugPopup(new ToastPopup($"  " + element.UIJson));

                }

                using (new CheckTime("OnFocused - KPI"))
                {
                    Singleton<MenuKPIManager>.GetInstance().SetCurFocusedComp(this);
                }

                base.OnFocused(element);

                // Preloading is asked only for components whose grandparent is the first screen.
                // Every component with a parent still sends FocusGained.
                if (Parent != null)
                {
                    if (Parent.Parent != null && Parent.Parent.ID == ComponentFirstScreen.CLASS_ID)
                    {
                        FSLogger.DebugC("OnFocused : %s1", ID);
                        AppListManager.GetInstance().Preloading(ID);
                    }
                    Parent.OnChildEvent(ChildEvent.FocusGained, this);
                }
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);
            Parent?.OnChildEvent(ChildEvent.FocusLost, this);
        }

        /// <summary>
        /// Builds the JSON written to config on select, with id, title, is_hbbtv and a position
        /// such as "2 / 4" from PositionIndex. It returns an empty string when UIJson is null, does
        /// not parse to a node, or anything throws.
        /// </summary>
        private string JsonPerf(Element element)
        {
            try
            {
                if( element?.UIJson == null)
                {
                    FSLogger.DebugC("element.UIJson == NULL");
                    return "";
                }
                PerfJson o = new PerfJson();
                var jsonMenu = global::System.Text.Json.Nodes.JsonNode.Parse(element.UIJson);
                if (jsonMenu != null)
                {
                    int positionIndex = 0;
                    string positionId = "";
                    int count = 0;
                    PositionIndex(ref positionIndex, ref positionId, ref count);
                    o.position = $"{positionIndex} / {count}";
                    o.id = ID;
                    if (jsonMenu["title"] != null)
                    {
                        // The explicit string conversion throws if the value is not a JSON string;
                        // the catch below then turns that into an empty result.
                        o.title = (string)jsonMenu["title"];
                    }
                    if (jsonMenu["is_hbbtv"] != null)
                    {
                        o.isHbbtv = (string)jsonMenu["is_hbbtv"];
                    }

                    return JsonMap.Serialize(o);
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
            return "";
        }

        public override void OnSelected(Element element)
        {
            using (CheckTime checkTime = new CheckTime("OnSelected ID:" + ID))
            {
                // The config write runs on a background task so that parsing and position walks do
                // not delay the select.
                if (LaunchAppOnSelect && FSSystemProperty.IsEdenProfile)
                {
                    FSParallelThread.Task( (object o) =>
                    {
                        FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.TV_OEM_KEY_SIDEBAR_FOCUS_APP_INFO, JsonPerf(element));
                        return null;
                    });
                }

                FSLogger.DebugC("UIJson:%s1", element.UIJson);
                checkTime.Check();

                // Selections made directly under the first screen or the menu category record an
                // extra bar-hide reason; all others record only "select".
                if (Parent != null && (Parent.ID == "s/firstscreen" || Parent.ID == "d/menu.category"))
                {
                    Singleton<KPILogger>.GetInstance().SetHideReason("sidebar click", this);
                    Singleton<KPILogger>.GetInstance().SetBarHideReason("select", this);
                }
                else
                {
                    Singleton<KPILogger>.GetInstance().SetHideReason("select", this);
                }

                checkTime.Check();

                if (FSSystemProperty.IsContextAwareSupport)
                {
                    FSParallelThread.Task((object o) =>
                    {
                        try
                        {
                            using (CheckDeadlock checkDeadlock = new CheckDeadlock("ContextAwareManager.SetFirstscreenAction")) Tizen.TV.ContextAware.ContextAwareManager.SetFirstscreenAction(ID, element.UIJson);
                        }
                        catch (Exception e)
                        {
                            FSLogger.Exception(e);
                        }
                        return null;
                    });
                }
                checkTime.Check();

                base.OnSelected(element);
                Parent?.OnChildEvent(ChildEvent.Selected, this);

                // OnSelectedDone must run on the BPI main thread. It is called directly when
                // already there and posted through FSEventManager otherwise.
                int mainThreadID = BPIFactory.GetInstance().MainThreadID();
                int curThreadID = Thread.CurrentThread.ManagedThreadId;
                if (mainThreadID == curThreadID)
                {
                    BPIFactory.GetExtInstance()?.OnSelectedDone(Node);
                }
                else
                {
                    FSEventManager.Send(o => { BPIFactory.GetExtInstance()?.OnSelectedDone(Node); });
                }
            }
        }

        public virtual void OnVoiceCommand(string sid)
        {

        }

        /// <summary>
        /// Refreshes every element and its menu items. When the static listThread is set, it also
        /// queues this component and starts a thread that runs the WantToFocus check off the
        /// caller's thread.
        /// </summary>
        public void UpdateElements()
        {
            if (Elements == null)
            {
                return;
            }

            using (CheckTime checkTime = new CheckTime($"UpdateElements:{ID}, {Elements?.Length}"))
            {
                foreach (Element element in Elements)
                {
                    element.Update();
                    if (element.Menu == null)
                    {
                        continue;
                    }
                    foreach (MenuItem em in element.Menu)
                    {
                        em.Update();
                    }
                }
            }

            if (listThread == null)
            {               
                return;
            }

            // The counter is raised before the thread starts, so UpdateCount never reads zero
            // while a thread is queued but not yet running.
            lock (updateCountLock)
            {
                FSLogger.DebugC(".");
                updateCount++;
            }

            lock (listUpdateComponent)
            {
                listUpdateComponent.Add(this);
            }

            var th = new Thread(() =>
            {
                FSThread.SetName("UpdateE." + ID);
                lock (updateCountLock)
                {
                    FSLogger.DebugC(".");
                    updateCount--;
                }

                using (new CheckTime($"UpdateElement:CheckFocus:{ID}"))
                {
                    int priority = 0;
                    FSLogger.DebugC(".");
                    if (WantToFocus(ref priority))
                    {
                        FSLogger.DebugC(".");
                        // listUpdateComponent's lock also guards focusComponent and minPriority,
                        // so the compare and the assignment happen as one step across threads.
                        lock (listUpdateComponent)
                        {
                            if (minPriority < priority)
                            {
                                focusComponent = this;
                                minPriority = priority;
                            }
                        }
                    }

                    FSLogger.DebugC(".");
                }
            });
            th.Start();

            // The started thread is recorded in the shared list under that list's own lock.
            lock (listThread)
            {
                listThread.Add(th);
                FSLogger.DebugC(".");
            }
        }

        internal static int UpdateCount()
        {
            lock (updateCountLock)
            {
                return updateCount;
            }
        }

        /// <summary>
        /// Only reassigns the reference. The old and new parents' child lists are not touched here.
        /// </summary>
        internal void ChangeParent(Component comp)
        {
            Parent = comp;
        }

        /// <summary>
        /// Any exception from the BPI query is logged and gives null, the same as having no focused
        /// entity.
        /// </summary>
        public static Entity FocusedEntity()
        {
            Entity result = null;

            try
            {
                result = BPIFactory.GetInstance().FocusedEntity();
                FSLogger.DebugC("FocusedCompoennt : %s1", result?.ID);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return result;
        }

        /// <summary>
        /// This and the other reporting hooks below return "n" unless a subclass overrides them.
        /// </summary>
        public virtual string ContentType()
        {
            return "n";
        }

        public virtual string ContentInfo()
        {
            return "n";
        }

        public virtual string AcceleratorSectionInfo()
        {
            return "n";
        }

        public virtual string AcceleratorType()
        {
            return "n";
        }

        public virtual string AcceleratorInfo()
        {
            return "n";
        }

        /// <summary>
        /// Counts only when the parent's class is "d/menu.category", and otherwise gives 0. For
        /// example, visible layers with 3 and 1 visible items and a hidden layer with 2 give 4.
        /// </summary>
        public void AcceleratorTileCount(out int acceleratorTileCount)
        {
            acceleratorTileCount = 0;

            if (Parent != null)
            {
                FSLogger.DebugC("CurrentID:%s1, ParentID:%s2/%s3", ID, Parent.ID, Parent.ClassID);

                if (Parent.ClassID == "d/menu.category")
                {
                    if (m_control?.listComponent != null)
                    {
                        foreach (Component bgLayer in m_control.listComponent)
                        {
                            if (bgLayer.Visible)
                            {
                                acceleratorTileCount = acceleratorTileCount + bgLayer.VisibleChildCount();
                            }
                        }
                    }
                    FSLogger.DebugC("COUNT : %d1", acceleratorTileCount);
                }
            }
        }

        /// <summary>
        /// Needs a great-grandparent of class "d/menu.category" and searches the grandparent's
        /// visible layers. The index is the position within the layer that holds this, plus the
        /// visible items of the visible layers before it. For example, with 3 visible items before
        /// it and a position of 1, the result is 4.
        /// </summary>
        public void GetAcceleratorTilePositionIndex(out int positionIndex)
        {
            if (Parent == null || Parent.Parent == null || Parent.Parent.Parent == null)
            {
                positionIndex = -1;
                FSLogger.ErrorC("It is not acclerator: %s1", ID);
                return;
            }

            int acceleratorTileCount = 0;

            if(Parent.Parent.Parent?.ClassID == "d/menu.category")
            {
                if (Parent.Parent.m_control?.listComponent == null)
                {
                    positionIndex = -1;
                    FSLogger.DebugC("Laucher's m_control is null");
                    return;
                }
                foreach (Component bgLayer in Parent.Parent.m_control.listComponent)
                {
                    if (!bgLayer.Visible)
                    {
                        continue;
                    }

                    // Position is called without checkVisible, so hidden siblings before this in
                    // its own layer still count toward pos.
                    int pos = bgLayer.Position(this);
                    if (pos != -1)
                    {
                        positionIndex = pos + acceleratorTileCount;
                        FSLogger.DebugC("positionIndex: %d1 /acceleratorTileCount: %d2", positionIndex, acceleratorTileCount);
                        return;
                    }

                    acceleratorTileCount = acceleratorTileCount + bgLayer.VisibleChildCount();
                }
            }
            positionIndex = -1;
            FSLogger.DebugC("Does not found: %s1", ID);
        }

        /// <summary>
        /// Scans every layer under the grandparent in order. positionIndex ends as the number of
        /// visible components before this, positionId as the ID of the last of them (or empty), and
        /// count as the total number of visible components. It returns false, with count untouched,
        /// when there is no grandparent.
        /// </summary>
        public bool PositionIndex(ref int positionIndex, ref string positionId, ref int count)
        {
            positionIndex = 0;
            positionId = "";

            FSLogger.DebugC("CurrentID:%s1, ParentID:%s2/%s3", ID, Parent?.ID, Parent?.ClassID);

            if (Parent == null || Parent.Parent == null)
            {
                return false;
            }

            int detect = 0;
            count = 0;

            if (Parent.Parent?.m_control?.listComponent != null)
            {
                foreach (Component layer in Parent.Parent.m_control.listComponent)
                {
                    FSLogger.DebugC("LAYER ID:%s1", layer.ID);

                    if (layer.m_control == null)
                    {
                        continue;
                    }

                    foreach (Component comp in layer.m_control.listComponent)
                    {
                        FSLogger.DebugC("    COMP ID:%s1", comp.ID);

                        // detect is set before the visibility test, so this component is never
                        // counted in positionIndex but is counted in count when visible. For
                        // example, with [A visible, B hidden] and [C, this, D] all visible, the
                        // result is positionIndex 2, positionId "C" and count 4.
                        if (comp == this)
                        {
                            detect = 1;
                        }

                        if (comp.Visible)
                        {
                            if (detect == 0)
                            {
                                positionIndex = positionIndex + 1;
                                positionId = comp.ID;
                            }
                            count = count + 1;
                        }

                    }
                }
            }
            FSLogger.DebugC("Current App/System Index : %d1", positionIndex);

            return true;
        }

        public virtual string VoiceName()
        {
            return null;
        }

        /// <summary>
        /// Dumps the subtree with one space of indent per depth level. Each component gets an ID
        /// line, then one "&gt;index:UIJson" line per element, and its children follow at depth +
        /// 1.
        /// </summary>
        public string DebugInfo(int depth)
        {
            string res = "";
            res = res + new string(' ', depth) + ID + "\n";
            int i = 0;
            if (Elements != null)
            {
                foreach (Element element in Elements)
                {
                    res = res + new string(' ', depth) + ">" + i.ToString() + ":" + element.UIJson + "\n";
                    i++;
                }
            }
            if(m_control?.listComponent != null)
            {
                foreach (Component comp in m_control.listComponent)
                {
                    res += comp.DebugInfo(depth + 1);
                }
            }
            return res;
        }
        /// <summary>
        /// The error flag set to true makes any compiled call to this a build error.
        /// </summary>
        [Obsolete("Deprecated API, Please do not use AppList", true)]
        public virtual string[] AppList()
        {
            List<string> list = Components();
            return list.ToArray();
        }
        [Obsolete("Deprecated API, Please do not use Components", true)]
        public virtual List<string> Components()
        {
            long time = FSLogger.CurrentTime();
            // Blocks the caller and logs every 100 ms until FSLogger.CurrentTime has advanced by
            // 1000000 of its own units, then returns the child IDs.
            while (FSLogger.CurrentTime() - time < 1000000)
            {
                FSLogger.DebugC("Deprecated API...");
                Thread.Sleep(100);
            }

            List<Component> components = ChildAll();
            List<string> list = new List<string>();
            foreach (Component comp in components)
            {
                list.Add(comp.ID);
            }

            return list;
        }

        /// <summary>
        /// The base handler acts only when this component's ID is "d/media.category", where it adds
        /// or drops the child's ID in PreviewManager's media list. Subclasses override it for their
        /// own handling.
        /// </summary>
        public virtual void OnChildEvent(ChildEvent type, Component comp)
        {
            if (ID == "d/media.category")
            {
                if (type == ChildEvent.Add)
                {
                    PreviewManager.UpdateMediaList(comp.ID, true);
                }
                else if (type == ChildEvent.Remove)
                {
                    PreviewManager.UpdateMediaList(comp.ID, false);
                }
            }
        }

        /// <summary>
        /// The shape of the object that JsonPerf serializes.
        /// </summary>
        private class PerfJson
        {
            public string id { get; set; }
            public string title { get; set; }
            public string position { get; set; }
            public string isHbbtv { get; set; }
        }
    }
}
