/*
 * Queues requests to place an app or source onto one of the home-screen category components under
 * "s/firstscreen", and later adds them once the right page is showing. Each request gets the child
 * category that bids the highest priority for it, or the "d/media.category" component if none
 * bids. SwitchPageAndAddComponent picks one category for a type, opens the first-screen app if it
 * is hidden, registers for BPI events and asks for that category's page. When RESPONSE_LOAD_PAGE
 * reports that page as current, OnBPIEvent flushes the queued entries of the stored type through
 * AddToHome. addType and targetId carry state from the page request to that callback, and
 * addInfoList holds pending entries across all calls.
 */
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.TV.Service.CoBA.Core
{
    public class AddToHomeManager : Singleton<AddToHomeManager>, OnBPIListener
    {
        public enum AddType { None, App, Source, EDIT, VOD };
        public enum AddToHomeFrom { Setup, Hotplug, ManualSetup, User, LaunchSettingApp, ConfirmLayer, ConnectionLayer, ChannelsLive, TAP_NONE, TAP_MEDIA_LAUNCHER, TAP_BY_TVKEY };

        /// <summary>
        /// Type of entry to flush when the page-load response arrives; reset to None after each
        /// flush.
        /// </summary>
        AddType addType = AddType.None;

        /// <summary>
        /// Pending requests in arrival order; MakeAddInfo appends without checking for duplicates,
        /// and entries leave only through AddToHome or RemoveFromAddList.
        /// </summary>
        List<AddInfo> addInfoList = new List<AddInfo>();

        /// <summary>
        /// Category ID whose page was requested; it must equal the CurrentPage config value for the
        /// response to be acted on.
        /// </summary>
        string targetId = string.Empty;

        private AddToHomeManager() { }

        internal class AddInfo
        {
            public AddType type;
            public AddToHomeFrom from;
            public string id;
            public Component category;
            /// <summary>
            /// Winning bid from CheckCategory; FindHighPriorityCategory ranks by
            /// category.CompPriority instead, so this value is only logged.
            /// </summary>
            public int priority;
            public AddInfo(AddType type, AddToHomeFrom from, string id, Component category, int priority)
            {
                this.type = type;
                this.from = from;
                this.id = id;
                this.category = category;
                this.priority = priority;
            }

            public void Print()
            {
                FSLogger.InfoC(" Add Component Information");
                FSLogger.InfoC($"    type: {FSLogger.GetEnumName(type)}");
                FSLogger.InfoC($"    id: {id}");
                FSLogger.InfoC($"    category: {category?.ID}");
                FSLogger.InfoC($"    priority: {priority}");
            }
        }

        /// <summary>
        /// Returns false and queues nothing when CheckCategory finds no category. The entry is only
        /// queued; nothing is added to the screen until SwitchPageAndAddComponent and the page-load
        /// response follow.
        /// </summary>
        public bool MakeAddInfo(string id, AddType type, AddToHomeFrom from = AddToHomeFrom.User)
        {
            FSLogger.DebugC($"Request to make addinfo [{id}|{FSLogger.GetEnumName(type)}|{FSLogger.GetEnumName(from)}]");
            Component category = null;
            int priority = -1;

            if (!CheckCategory(id, type, ref category, ref priority))
                return false;

            AddInfo addInfo = new AddInfo(type, from, id, category, priority);
            addInfo.Print();
            addInfoList.Add(addInfo);

            return true;
        }

        /// <summary>
        /// Asks every child of the first "s/firstscreen" component to bid and keeps the highest. A
        /// bid must be strictly greater to win, so ties go to the earlier child. Because callers
        /// start priority at -1, a bid of 0 still wins. Example: A bids 3, B bids 5, C bids 5, so B
        /// is chosen with priority 5.
        /// </summary>
        internal bool CheckCategory(string id, AddType type, ref Component category, ref int priority)
        {
            List<Component> rootUI = new List<Component>();
            AppListManager.GetInstance().GetComponents("s/firstscreen", ref rootUI);

            foreach (var component in rootUI[0].m_control.listComponent)
            {
                int tempPriority = 0;
                bool check = false;
                // Only App and Source ask the components; for other types check stays false, so
                // the media fallback below decides.
                switch (type)
                {
                    case AddType.App:
                        check = component.WantToAddApp(ref tempPriority, id);
                        break;
                    case AddType.Source:
                        check = component.WantToAddSource(ref tempPriority, id);
                        break;
                }

                if (check)
                {
                    FSLogger.DebugC($"{tempPriority}, {component.ID}");

                    if (tempPriority > priority)
                    {
                        priority = tempPriority;
                        category = component;
                    }
                }
            }

            // Fallback when nothing bid; priority keeps its incoming value, -1 from the callers
            // here.
            if (category == null)
            {
                List<Component> tempRootUI = new List<Component>();
                AppListManager.GetInstance().GetComponents("s/firstscreen", ref tempRootUI);
                foreach (var component in tempRootUI[0].m_control.listComponent)
                {
                    if (component.ID == "d/media.category")
                    {
                        category = component;
                        break;
                    }
                }
            }

            if (category == null)
            {
                FSLogger.ErrorC($"category is null. {FSLogger.GetEnumName(type)}/{id}");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Returns true once the page request is issued. The add itself happens later in
        /// OnBPIEvent, so callers must not expect the component to be present on return.
        /// </summary>
        public bool SwitchPageAndAddComponent(AddType type)
        {
            List<AddInfo> selectedList = addInfoList.Where(item => item.type == type).ToList();

            if (selectedList.Count == 0)
            {
                FSLogger.ErrorC($"There is no {FSLogger.GetEnumName(type)} add info");
                return false;
            }

            Component category = FindHighPriorityCategory(selectedList);
            if (category == null)
            {
                FSLogger.ErrorC($"Failed to get target category component!");
                return false;
            }

            // When the user is not logged in and login is enforced, the chosen category is
            // replaced by the media category.
            if (SsoUtil.IsLogin() == false && SsoUtil.CheckEnforceLogin())
            {
                List<Component> rootUI = new List<Component>();
                AppListManager.GetInstance().GetComponents("s/firstscreen", ref rootUI);
                
                foreach (var component in rootUI[0].m_control.listComponent)
                {
                    if (component.ID == "d/media.category")
                    {
                        category = component;
                        break;
                    }
                }
            }

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.FirstscreenPageState, out int firstScreenState);
            FSLogger.DebugC($"RequestLoad: {category.ID}, FirstScreenState(show: 1, hide: 0): {firstScreenState}");
            // A state of 0 means the first screen is hidden, so the first-screen app is launched
            // with the target page and add type as parameters.
            if (firstScreenState == 0)
            {
                Dictionary<string, string> value = new Dictionary<string, string>();
                value.Add("switch_page", category.ID);
                value.Add("add_type", FSLogger.GetEnumName(type));
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.DefaultFirstappname, out string firstScreenAppName);
                AppLauncher.LaunchApp(firstScreenAppName, value, false);
            }

            // Registration and state are set before the load request so the response can be
            // matched against targetId.
            BPIFactory.GetInstance().RegisterEvent(this);
            this.addType = type;
            this.targetId = category.ID;

            // If the extension instance is null no page load is requested, yet true is returned
            // and the listener stays registered.
            BPIFactory.GetExtInstance()?.RequestLoadPage(category.Node);
            return true;
        }

        public void AddSourceBackground(string id, AddToHomeFrom from)
        {
            Component category = null;
            int priority = -1;
            if (!CheckCategory(id, AddType.Source, ref category, ref priority))
            {
                FSLogger.ErrorC("fail to find category");
                return;
            }

            FSLogger.ErrorC($"{id}, {category.ID}");
            category.AddSourceBG(id, from);
        }

        /// <summary>
        /// On a page mismatch it returns early, leaving the listener, addType and targetId in place
        /// so a later response for the target page can still trigger the flush.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            switch (e)
            {
                case BPIEvent.RESPONSE_LOAD_PAGE:
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CurrentPage, out string currentId);
                    if (currentId != targetId)
                    {
                        FSLogger.ErrorC($"currentPage : {currentId} != targetId : {targetId}");
                        return;
                    }
                    BPIFactory.GetInstance().UnregisterEvent(this);
                    AddToHome(addType);
                    addType = AddType.None;
                    targetId = string.Empty;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Besides answering, a hit sets the KPI extra reference to "auto".
        /// </summary>
        public bool HasAddInfo(AddType type)
        {
            var addInfo = addInfoList.Where(item => item.type == type).FirstOrDefault();
            if (addInfo != null)
            {
                KPILogger.GetInstance().SetExtraReference("auto");
            }
            return addInfo != null;
        }

        /// <summary>
        /// Queues the app with User origin and immediately starts the page switch; false if either
        /// step fails.
        /// </summary>
        public bool CheckAddApp(string id)
        {   
            bool check = MakeAddInfo(id, AddType.App, AddToHomeFrom.User);
            if (!check)
            {
                return false;
            }
            return SwitchPageAndAddComponent(AddType.App);
        }

        /// <summary>
        /// Removes entries with this id regardless of type; the count removed is logged.
        /// </summary>
        public void RemoveFromAddList(string id)
        {
            var n = addInfoList.RemoveAll(item => item.id == id);
            FSLogger.ErrorC($"{id}, {n}");
        }

        /// <summary>
        /// Here the lowest CompPriority wins, with ties keeping the first entry. Example:
        /// CompPriority values 4, 2, 2 select the second entry's category.
        /// </summary>
        Component FindHighPriorityCategory(List<AddInfo> addInfoList)
        {
            Component category = null;
            if (addInfoList != null && addInfoList.Count > 0)
            {
                int priority = addInfoList[0].category.CompPriority;
                category = addInfoList[0].category;

                foreach (var item in addInfoList)
                {
                    if (priority > item.category.CompPriority)
                    {
                        priority = item.category.CompPriority;
                        category = item.category;
                    }
                }
            }

            // Reached only for a null or empty list, since MakeAddInfo never queues an entry
            // without a category.
            if (category == null)
            {
                FSLogger.DebugC("Category is null. Find Media category component.");
                List<Component> rootUI = new List<Component>();
                AppListManager.GetInstance().GetComponents("s/firstscreen", ref rootUI);
                foreach (var component in rootUI[0].m_control.listComponent)
                {
                    if (component.ID == "d/media.category")
                    {
                        category = component;
                        break;
                    }
                }
            }

            FSLogger.DebugC($"High Priority Category: {category?.ID}");
            return category;
        }

        /// <summary>
        /// Loops over a filtered copy, so removing entries from addInfoList inside the loop does
        /// not disturb the enumeration.
        /// </summary>
        void AddToHome(AddType type)
        {
            List<AddInfo> selectedList = addInfoList.Where(item => item.type == type).ToList();

            if (selectedList.Count == 0)
            {
                FSLogger.ErrorC($"There is no {FSLogger.GetEnumName(type)} add info");
                return;
            }

            foreach (var addInfo in selectedList)
            {
                FSLogger.DebugC("------------- AddToHome -------------");
                addInfo.Print();
                FSLogger.DebugC("-------------------------------------");
                switch (type)
                {
                    case AddType.App:
                        // App entries for another category are skipped by continue and stay queued
                        // for a later switch to their page.
                        if (addInfo.category.ID == targetId)
                        {
                            addInfo.category.AddApp(addInfo.id);
                        }
                        else
                        {
                            continue;
                        }
                        break;
                    case AddType.Source:
                        if (addInfo.category.ID == targetId)
                        {
                            addInfo.category.AddSource(addInfo.id, addInfo.from);
                        }
                        else
                        {
                            // Source entries for another category are added in the background and
                            // still removed from the queue.
                            addInfo.category.AddSourceBG(addInfo.id, addInfo.from);
                        }
                        break;
                    // Entries of other types are removed without being added anywhere.
                    default:
                        break;
                }
                addInfoList.Remove(addInfo);
            }
        }
    }
}
