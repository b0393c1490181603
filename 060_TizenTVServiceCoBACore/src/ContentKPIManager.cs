/*
 * Records where home-screen components sit in the layout, for each tab, and turns those positions
 * into "position/total" and title strings for KPI logging. SetContent records group and content
 * positions on a background task into two nested dictionaries guarded by one lock.
 * GetImpressionData takes and clears one tab's records and passes them to GetData, which builds
 * one SendData per group. SendClickContent builds single-entry dictionaries for a clicked
 * component and sends two KPI records. SetContent and SendClickContent do nothing when the
 * "db/eden/homeRecommendation" config string is "true".
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// The config listener is registered in the private constructor only when IsUGSupported is
    /// false, so OnChange is only reached in that mode.
    /// </summary>
    public sealed class ContentKPIManager : Singleton<ContentKPIManager>, IConfigIntListener
    {
        /// <summary>
        /// Output for one group: contentPos and contentTitles collect "|"-terminated entries, and
        /// groupTitle keeps the literal string "null" unless GetData sets it.
        /// </summary>
        internal class SendData
        {
            public string groupPos = "";
            public string groupTitle = "null";
            public string contentTitles = "";
            public string contentPos = "";
        }

        /// <summary>
        /// Position of a group among the visible children of its tab, stored 1-based by its
        /// callers, with the count of those visible children.
        /// </summary>
        internal class GroupData
        {
            public int position = 0;
            public int total = 0;
            public GroupData(int position, int total)
            {
                this.position = position;
                this.total = total;
            }
        }

        /// <summary>
        /// grandId is the ID of the component's grandparent, which is also the key of its
        /// GroupData, so GetData uses it to join content to its group; a null or empty title is
        /// looked up later in GetData.
        /// </summary>
        internal class ContentData
        {
            public string grandId;
            public string title;
            public int position = 0;
            public int total = 0;
            public ContentData(string grandId, string title, int position, int total)
            {
                this.grandId = grandId;
                this.title = title;
                this.position = position;
                this.total = total;
            }
        }

        /// <summary>
        /// tab ID, then group ID, mapped to GroupData; filled by SetContent and emptied per tab by
        /// GetImpressionData.
        /// </summary>
        private Dictionary<string, Dictionary<string, GroupData>> groupList = new Dictionary<string, Dictionary<string, GroupData>>();
        /// <summary>
        /// tab ID, then content component ID, mapped to ContentData; OnChange clears all of it but
        /// leaves groupList.
        /// </summary>
        private Dictionary<string, Dictionary<string, ContentData>> contentList = new Dictionary<string, Dictionary<string, ContentData>>();
        /// <summary>
        /// Guards both groupList and contentList, which are touched from background tasks.
        /// </summary>
        private object autolock = new object();
        private ContentKPIManager()
        {
            if (IsUGSupported() == false)
            {
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.DB_FILE_FRONTPANEL_CHID_PATH, this);
            }
        }

        /// <summary>
        /// A change of the front-panel key drops every recorded content entry; groups left in
        /// groupList are later pruned by GetData because they have no content.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.ErrorC($"key: {FSLogger.GetEnumName(key)}, changedValue : {changedValue}");
            switch (key)
            {
                case FSConfigAdapter.IntKey.DB_FILE_FRONTPANEL_CHID_PATH:
                {
                    FSLogger.ErrorC($"OnSSOChanged");
                    lock (autolock)
                    {
                        contentList.Clear();
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Needs three ancestors: the parent, the grandparent (the group) and the great-grandparent
        /// (the tab); without all three nothing is recorded. The work runs on a background task, so
        /// the record may not yet exist when this method returns.
        /// </summary>
        public void SetContent(Component comp, string title = null)
        {
            if (IsUGSupported() == true || null == BPIFactory.GetExtInstance())
            {
                return;
            }
            if ( null == comp.Parent || null == comp.Parent.Parent || null == comp.Parent.Parent.Parent)
            {
                return;
            }

            FSParallelThread.Task(delegate (object o)
            {
                try
                {
                    string tabId = comp.Parent.Parent.Parent.ID;
                    int grandpaPos, grandpaHide;
                    // grandpaPos is the group's index and grandpaHide the item's index; both are
                    // stored plus one, so values 2 and 4 become group position 3 and content
                    // position 5.
                    BPIFactory.GetExtInstance().GetPosition(comp.Node, out grandpaPos, out grandpaHide);

                    int total = 0;
                    // The content total counts visible items across every child of the group, so
                    // two rows with 3 and 4 visible items give a total of 7.
                    foreach (var m in comp.Parent.Parent.ChildAll())
                    {
                        total += m.VisibleChildCount();
                    }
                    FSLogger.DebugC("Parent ID:" + comp.Parent.ID + ", Parent.Parent:" + comp.Parent.Parent.ID);
                    FSLogger.DebugC($"ID:{comp.ID}, Tab:{tabId}, layer:{grandpaPos}, item:{grandpaHide}, total:{total}");
                    lock (autolock)
                    {
                        if (false == contentList.ContainsKey(tabId))
                        {
                            contentList.Add(tabId, new Dictionary<string, ContentData>());
                        }
                        
                        // Create or update: a repeat call refreshes position and total but keeps
                        // the first title and grandId.
                        if (false == contentList[tabId].ContainsKey(comp.ID))
                        {
                            ContentData data = new ContentData(comp.Parent.Parent.ID, title, grandpaHide+1, total); 
                            contentList[tabId].Add(comp.ID, data);
                        }
                        else
                        {
                            contentList[tabId][comp.ID].position  = grandpaHide+1;
                            contentList[tabId][comp.ID].total     = total;
                        }

                        if (false == groupList.ContainsKey(tabId))
                        {
                            groupList.Add(tabId, new Dictionary<string, GroupData>());
                        }
                        // The group total is the number of visible children of the tab component.
                        if (false == groupList[tabId].ContainsKey(comp.Parent.Parent.ID))
                        {
                            GroupData data = new GroupData(grandpaPos+1, comp.Parent.Parent.Parent.VisibleChildCount());
                            groupList[tabId].Add(comp.Parent.Parent.ID, data);
                        }
                        else
                        {
                            groupList[tabId][comp.Parent.Parent.ID].position = grandpaPos+1;
                            groupList[tabId][comp.Parent.Parent.ID].total    = comp.Parent.Parent.Parent.VisibleChildCount();
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception is only logged, so an update may stop partway.
                    FSLogger.ErrorC(e.Message);
                }
                return null;
            }, null, false, 5000);
        }

        /// <summary>
        /// All checks run inside the background task, so this method returns at once. The data goes
        /// through GetData in freshly built dictionaries and never touches the recorded groupList
        /// or contentList.
        /// </summary>
        public void SendClickContent(Component comp, KPIManager.PIGInfo pig = null)
        {
            FSParallelThread.Task(delegate (object o)
            {
                try
                {
                    if (IsUGSupported() == false && null != BPIFactory.GetExtInstance() && null != comp.Parent && null != comp.Parent.Parent && null != comp.Parent.Parent.Parent)
                    {
                        string tabId = comp.Parent.Parent.Parent.ID;
                        FSLogger.DebugC($"{comp.ID}, {comp.Parent.ID}, {comp.Parent.Parent.ID}, {tabId}");
                        int grandpaPos, grandpaHide;
                        BPIFactory.GetExtInstance().GetPosition(comp.Node, out grandpaPos, out grandpaHide);

                        int total = 0;
                        foreach (var m in comp.Parent.Parent.ChildAll())
                        {
                            total += m.VisibleChildCount();
                        }

                        int groupTotal = comp.Parent.Parent.Parent.VisibleChildCount();
                        Dictionary<string, GroupData> groups = new Dictionary<string, GroupData>()
                        {
                            { comp.Parent.Parent.ID, new GroupData(grandpaPos+1, groupTotal)},
                        };
                        Dictionary<string, ContentData> contents =new Dictionary<string, ContentData>()
                        {
                            { comp.ID, new ContentData(comp.Parent.Parent.ID, pig?.Title, grandpaHide+1, total)},
                        };

                        Dictionary<string, SendData> dataToSend = GetData(tabId, groups, contents);

                        // Empty when GetData dropped the group, for example when no appName was
                        // found for a group whose ID lacks "OnNow".
                        if (dataToSend.Count == 0)
                        {
                            return null;
                        }

                        bool hasPig = (pig != null);
                        if (hasPig)
                        {
                            FSLogger.DebugC($"{pig.ChInfo}, {pig.ClickType}");
                        }

                        KPIData data = new KPIData();
                        data.tabName = Singleton<TabKPIManager>.GetInstance().GetTabName(tabId);
                        data.TcName = KPIData.TcNameType.CONTENT_CLICK_HOME;
                        data.GroupPos = dataToSend[comp.Parent.Parent.ID].groupPos;
                        data.GroupTitle = dataToSend[comp.Parent.Parent.ID].groupTitle;
                        data.ContentPos = dataToSend[comp.Parent.Parent.ID].contentPos;
                        // With a single content item, contentPos ends with "|", as in "5/7|", and
                        // cutting at the last "|" leaves "5/7".
                        int idx = data.ContentPos.LastIndexOf('|') ;
                        if (idx != -1)
                        {
                            data.ContentPos = data.ContentPos.Substring(0,idx);
                        }
                        // The literal string "null" is used when no PIGInfo is given.
                        data.ClickType = hasPig ? pig.ClickType : "null";
                        if (data.ClickType == "autotune")
                        {
                            Singleton<KPILogger>.GetInstance().SetHideReason("External",comp);
                        }
                        // Without PIGInfo, ActionInfo is built from the group title and the
                        // InstanceID of the group component.
                        data.ActionInfo = hasPig ? pig.ActionInfo : "deeplink:"+dataToSend[comp.Parent.Parent.ID].groupTitle+","+comp.Parent.Parent.InstanceID;
                        data.TimeFocus = hasPig ? pig.TimeFocus : 0;
                        Singleton<KPILogger>.GetInstance().Send(data);

                        // The same KPIData object is sent again with another TcName and with
                        // ContentTitles added; that field holds the raw PIGInfo title, not the
                        // URL-encoded titles built by GetData.
                        data.TcName = KPIData.TcNameType.VW_CONTENT_CLICK_HOME;
                        data.ContentTitles = hasPig ? pig.Title : "null";
                        Singleton<KPILogger>.GetInstance().Send(data);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC(e.Message);
                }
                return null;
            }, null, false, 5000);
        }

        /// <summary>
        /// True only when the config string is exactly "true".
        /// </summary>
        internal bool IsUGSupported()
        {
            string ug = "false";
            FSConfigAdapter.GetInstance().GetConfigStr("db/eden/homeRecommendation", out ug);
            return (ug == "true") ? true : false;
        }

        /// <summary>
        /// Returns null when nothing is recorded or when the tab is missing from either map.
        /// Otherwise it copies the tab's two inner dictionaries and clears them under the lock, so
        /// each recorded entry is reported once, and GetData runs outside the lock on the copies.
        /// </summary>
        internal Dictionary<string, SendData> GetImpressionData(string tabId)
        {
            lock (autolock)
            {
                if (groupList.Count == 0 && contentList.Count == 0)
                {
                    return null;
                }
                if (false == groupList.ContainsKey(tabId) || false == contentList.ContainsKey(tabId))
                {
                    return null;
                }
            }

            Dictionary<string, ContentData> contents = null;
            Dictionary<string, GroupData> groups = null;
            lock (autolock)
            {
                groups = new Dictionary<string, GroupData>(groupList[tabId]);
                contents = new Dictionary<string, ContentData>(contentList[tabId]);
                groupList[tabId].Clear();
                contentList[tabId].Clear();
            }
            return GetData(tabId, groups,contents);
        }

        /// <summary>
        /// Builds one SendData per group, then appends each content entry to its group, then
        /// removes groups that received no content.
        /// </summary>
        internal Dictionary<string, SendData> GetData(string tabId, Dictionary<string, GroupData> groups, Dictionary<string, ContentData> contents)
        {
            Dictionary<string, SendData> dataToSend = new Dictionary<string, SendData>();
            try
            {
                foreach (KeyValuePair<string, GroupData> kvp in groups)
                {
                    FSLogger.DebugC("GroupID : " + kvp.Key +", position: "+kvp.Value.position+", total:"+kvp.Value.total);
                    if (dataToSend.ContainsKey(kvp.Key))
                    {
                    }
                    else
                    {
                        SendData data = new SendData();
                        // Example: position 3 of 10 visible groups gives "3/10".
                        data.groupPos = kvp.Value.position.ToString() + "/" + kvp.Value.total.ToString();
                        // A group ID containing "OnNow" gets the title "OnNow"; any other group
                        // takes the "appName" stored in PreviewManager under the second part of
                        // its split ID, and is skipped when that is empty.
                        if (kvp.Key.Contains("OnNow"))
                        {
                            data.groupTitle = "OnNow";
                        }
                        else
                        {
                            string oneComp, tabid;
                            Component.SeperateComponentID(kvp.Key, out oneComp, out tabid);
                            string appName = "";
                            PreviewManager.GetInstance().Get(tabid,"appName",ref appName);
                            if (string.IsNullOrEmpty(appName))
                            {
                                continue;
                            }
                            var encoded = global::System.Web.HttpUtility.UrlEncode(appName);
                            data.groupTitle = appName;
                        }
                        dataToSend.Add(kvp.Key, data);
                    }
                }

                foreach (KeyValuePair<string, ContentData> kvp in contents)
                {
                    // Content whose group was skipped or missing is dropped.
                    if (false == dataToSend.ContainsKey(kvp.Value.grandId))
                    {
                        continue;
                    }
                    FSLogger.DebugC("ContentID : " + kvp.Key + ", position: " + kvp.Value.position + ", total:" + kvp.Value.total);
                    string posString = kvp.Value.position.ToString() + "/" + kvp.Value.total.ToString();
                    string oneComp,tabid;
                    Component.SeperateComponentID(kvp.Value.grandId, out oneComp, out tabid);

                    string oCompUnit,tCompUnit;
                    Component.SeperateComponentID(kvp.Key, out oCompUnit, out tCompUnit);
                    FSLogger.DebugC($"{kvp.Key} {kvp.Value.grandId} {tCompUnit}");

                    string title = "";
                    // A title given to SetContent or SendClickContent wins; otherwise "title" is
                    // read from PreviewManager using the second part of the content's own split
                    // ID.
                    if (string.IsNullOrEmpty(kvp.Value.title))
                    {
                        PreviewManager.GetInstance().Get(tCompUnit,"title",ref title);
                    }
                    else
                    {
                        title = kvp.Value.title;
                    }

                    var encoded = global::System.Web.HttpUtility.UrlEncode(title);
                    // Entries are appended in dictionary order, so two items at 1/7 and 2/7 give
                    // "1/7|2/7|", with URL-encoded titles joined the same way.
                    dataToSend[kvp.Value.grandId].contentPos = dataToSend[kvp.Value.grandId].contentPos   + posString          + "|";
                    dataToSend[kvp.Value.grandId].contentTitles =dataToSend[kvp.Value.grandId].contentTitles+ encoded + "|";

                }
                // Keys are gathered first and removed afterwards, because a dictionary cannot be
                // changed while it is being enumerated.
                List<string> remove = new List<string>();
                foreach (KeyValuePair<string, SendData> kvp in dataToSend)
                {
                    if (string.IsNullOrEmpty(kvp.Value.contentPos))
                    {
                        remove.Add(kvp.Key);
                    }
                }
                foreach (var key in remove)
                {
                    dataToSend.Remove(key);
                }
            }
            catch (Exception e)
            {
                // On an exception, whatever was built so far is returned, without the final
                // pruning if the failure came before it.
                FSLogger.Error(e);
            }
            return dataToSend;
        }
    }
}
