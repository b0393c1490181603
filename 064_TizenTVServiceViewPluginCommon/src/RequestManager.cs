/*
 * Keeps, for each parent Entity, an ordered list of child Nodes, each Ready, Requested or
 * Completed, and turns create, destroy and cancel requests into calls on one RequestHandler
 * delegate. UpdateChildMap loads a parent's child ids. RequestCreate, RequestChild and RequestNode
 * move nodes from Ready to Requested and fire the handler, and UpdateNode marks a node Completed
 * once its entity is added. Destroy and cancel put nodes back to Ready so they can be requested
 * again. All state sits in one dictionary; the handler is called with ?., so until
 * SetRequestHandler is called, states still change but no request is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA2.BPI;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    public class RequestManager
    {

        /// <summary>
        /// Shared instance returned by GetInstance; the public constructor still allows separate
        /// instances, each with its own map.
        /// </summary>
        private static readonly RequestManager instance = new RequestManager();

        /// <summary>
        /// Keyed by the parent Entity object; each list keeps the children in order, which the
        /// index-range RequestChild, MoveItem and FindChildPosition rely on.
        /// </summary>
        private Dictionary<Entity, List<Node>> childMap = new Dictionary<Entity, List<Node>>();
        internal RequestHandler requestHandler = null;

        public RequestManager() { }

        public static RequestManager GetInstance()
        {
            return instance;
        }

        public void SetRequestHandler(RequestHandler requestHandler)
        {
            this.requestHandler = requestHandler;
        }

        public void RequestCreate(string id, Entity parent, bool sync = false, bool urgent = false)
        {
            // A parentless "s/firstscreen" request is the one case that skips the child map, so it
            // is sent without any node tracking its state.
            if (null == parent && id == "s/firstscreen")
            {
                FSLogger.DebugC("[Requested] %s1 - null", id);
                requestHandler?.Invoke(urgent ? RequestType.CREATE_URGENT : RequestType.CREATE, id, parent, sync);
            }
            else if (null != parent && childMap.ContainsKey(parent))
            {
                Node node = childMap[parent].Find(x => x.Id.Equals(id));

                // Only a Ready node is requested; an id that is unknown, already Requested or
                // Completed is ignored silently, so a repeated call sends no second create.
                if (node != null && Node.Type.Ready == node.State)
                {
                    FSLogger.DebugC("[Requested] %s1 - %s2 (sync : %s3) (urgent : %s4)", id, parent.ID, (sync ? "TRUE" : "FALSE"), (urgent ? "TRUE" : "FALSE"));
                    node.State = Node.Type.Requested;
                    requestHandler?.Invoke(urgent ? RequestType.CREATE_URGENT : RequestType.CREATE, id, parent, sync);
                }
            }
        }

        public List<string> GetUnloadedChildList(Entity parent)
        {
            if (null != parent && childMap.ContainsKey(parent))
            {
                // Ids of children not yet requested, in list order; null when the parent is null
                // or has no list, which callers must tell apart from an empty list.
                return childMap[parent].FindAll(item => item.State == Node.Type.Ready)?.ConvertAll(a => a.Id);
            }

            return null;
        }

        /// <summary>
        /// Returns the stored list itself, so changes a caller makes to it change the manager's
        /// state.
        /// </summary>
        internal List<Node> GetNodes(Entity parent)
        {
            if (null != parent && childMap.ContainsKey(parent))
            {
                return childMap[parent];
            }

            return null;
        }

        /// <summary>
        /// Returns whether the entity may be added: true when its node goes from Requested to
        /// Completed, or from Ready to Completed with force; false for a Completed node or an
        /// unforced Ready node. For example, node "a" Ready and force false logs "a is not
        /// requested or canceled!!!" and returns false.
        /// </summary>
        internal bool UpdateNode(Entity parent, Entity entity, bool force = false)
        {
            if (null == parent || null == entity)
            {
                FSLogger.ErrorC("parent or entity is null.");
                // Null input is logged but reported as true, so the caller goes on as if accepted.
                return true;
            }

            if (childMap.ContainsKey(parent))
            {
                Node node = childMap[parent].Find(x => x.Id.Equals(entity.ID));

                if (node != null)
                {
                    switch (node.State)
                    {
                        case Node.Type.Requested:
                            FSLogger.DebugC("[Completed] %s1 - %s2", entity.ID, parent.ID);
                            node.State = Node.Type.Completed;
                            return true;
                        case Node.Type.Ready:
                            if (force)
                            {
                                FSLogger.DebugC("[Completed] %s1 - %s2", entity.ID, parent.ID);
                                node.State = Node.Type.Completed;
                                return true;
                            }
                            FSLogger.Exception(new Exception(entity.ID + " is not requested or canceled!!!"));
                            return false;
                        case Node.Type.Completed:
                            FSLogger.Exception(new Exception(entity.ID + " is already Added!!!"));
                            return false;
                        default:
                            return false;
                    }
                }
            }

            // An id missing from the parent's list, or a parent with no list, is accepted only
            // with force; it is then appended as Completed, creating the list if needed.
            if (force)
            {
                if (!childMap.ContainsKey(parent))
                {
                    childMap[parent] = new List<Node>();
                }

                childMap[parent].Add(new Node(entity.ID, Node.Type.Completed));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Renames the node under parent when the id changed, then re-keys preEntity's own child
        /// list under newEntity so its children stay tracked.
        /// </summary>
        internal void UpdateItem(Entity parent, Entity preEntity, Entity newEntity)
        {
            FSLogger.DebugC("");
            if (preEntity.ID != newEntity.ID)
            {
                UpdateId(parent, preEntity.ID, newEntity.ID);
            }

            //childMap Info netEntity = preEntity
            if (childMap.ContainsKey(preEntity))
            {
                List<Node> childList = childMap[preEntity];
                childMap.Remove(preEntity);
                childMap[newEntity] = childList;
                if (childList == null)
                    FSLogger.DebugC("childList == null");
                else
                    FSLogger.DebugC($"child : count={childList.Count}, 0th={(childList != null && childList.Count > 0 ? childList[0].Id : "-")})");
            }
        }

        /// <summary>
        /// Renames in place, keeping the node's state and position; an unknown parent or id changes
        /// nothing.
        /// </summary>
        internal void UpdateId(Entity parent, string prevId, string newId)
        {
            if (null == parent)
            {
                return;
            }
            FSLogger.DebugC("change node id (%s1 -> %s2)", prevId, newId);
            if (childMap.ContainsKey(parent))
            {
                Node node = childMap[parent].Find(x => x.Id.Equals(prevId));

                if (node != null)
                {
                    node.Id = newId;
                }
            }
        }

        /// <summary>
        /// Removes before inserting, so to is an index into the shortened list: [a,b,c] with from 0
        /// and to 2 gives [b,c,a]. Indices outside the list make List throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal void MoveItem(Entity parent, int from, int to)
        {
            if (false == childMap.ContainsKey(parent))
            {
                FSLogger.ErrorC("parent is null");
                return;
            }

            Node temp = childMap[parent][from];

            childMap[parent].RemoveAt(from);
            childMap[parent].Insert(to, temp);
        }

        /// <summary>
        /// Replaces the parent's child list with the given ids, keeping the state of ids already
        /// present; old nodes whose ids are gone come back in deleteList for the caller to destroy.
        /// For example, old [a Completed, b Requested] and ids [b, c] give [b Requested, c Ready]
        /// and deleteList [a].
        /// </summary>
        internal void UpdateChildMap(Entity entity, List<string> childList, out List<Node> deleteList)
        {
            deleteList = null;

            if (null == entity)
            {
                FSLogger.ErrorC("entity is null.");
                return;
            }

            // A null or empty list drops the parent's entry; deleteList holds the old nodes only
            // if there were any, otherwise it stays null.
            if (childList == null || childList?.Count <= 0)
            {
                FSLogger.InfoC("%s1 has no child.", entity.ID);
                if (childMap.ContainsKey(entity) && (childMap[entity].Count > 0))
                {
                    deleteList = childMap[entity];

                    childMap[entity] = null;
                    childMap.Remove(entity);
                    FSLogger.DebugC("deleteList = [%s1]", string.Join("|", deleteList.Select(t => t?.Id)));
                }
            }
            else
            {
                List<Node> newList = childList.ConvertAll((a) =>
                {
                    return new Node(a, Node.Type.Ready);
                });
                FSLogger.DebugC($"{entity.ID} has newList count {newList.Count}");

                if (childMap.ContainsKey(entity))
                {
                    List<Node> oldList = childMap[entity];
                    FSLogger.DebugC("   oldList = [%s1]", string.Join(" | ", oldList.Select(t => t?.Id)));
                    // Each match removes the old node, so with duplicate ids only the first copy
                    // inherits the old state and later copies start Ready.
                    foreach (Node node in newList)
                    {
                        Node findNode = oldList.Find(x => x.Id.Equals(node.Id));
                        if (findNode != null)
                        {
                            node.State = findNode.State;
                            oldList.Remove(findNode);
                        }
                    }

                    if (oldList.Count > 0)
                    {
                        deleteList = oldList;
                        FSLogger.DebugC("deleteList = [%s1]", string.Join(" | ", deleteList.Select(t => t?.Id)));
                    }
                }

                FSLogger.DebugC("   newList = [%s1]", string.Join(" | ", newList?.Select(t => t?.Id)));
                childMap[entity] = newList;
            }
        }

        /// <summary>
        /// CREATE moves Ready to Requested; DESTROY moves Completed to Ready, or Requested to Ready
        /// while sending CANCEL in place of DESTROY; CANCEL moves Requested to Ready. Any other
        /// state and type pair does nothing. The state is set before the handler runs, so a handler
        /// that calls back into the manager sees the new state.
        /// </summary>
        internal void RequestNode(Entity parent, RequestType type, Node node, bool sync = false)
        {
            if (null == node)
            {
                FSLogger.InfoC("node is null.");
                return;
            }

            switch (type)
            {
                case RequestType.CREATE:
                case RequestType.CREATE_URGENT:
                    if (node.State == Node.Type.Ready)
                    {
                        FSLogger.DebugC("[Requested] %s1 - %s2 (%s3)", node.Id, parent.ID, (sync ? "TRUE" : "FALSE"));
                        node.State = Node.Type.Requested;
                        requestHandler?.Invoke(type, node.Id, parent, sync);
                    }
                    break;
                case RequestType.DESTROY:
                    if (node.State == Node.Type.Completed)
                    {
                        FSLogger.DebugC("[Ready by Destroy] %s1 - %s2 (%s3)", node.Id, parent.ID, (sync ? "TRUE" : "FALSE"));
                        node.State = Node.Type.Ready;
                        requestHandler?.Invoke(type, node.Id, parent, sync);
                    }
                    else if (node.State == Node.Type.Requested)
                    {
                        FSLogger.DebugC("[Ready by Cancel] %s1 - %s2 (%s3)", node.Id, parent.ID, (sync ? "TRUE" : "FALSE"));
                        node.State = Node.Type.Ready;
                        requestHandler?.Invoke(RequestType.CANCEL, node.Id, parent, sync);
                    }
                    break;
                case RequestType.CANCEL:
                    if (node.State == Node.Type.Requested)
                    {
                        FSLogger.DebugC("[Ready by Cancel] %s1 - %s2 (%s3)", node.Id, parent.ID, (sync ? "TRUE" : "FALSE"));
                        node.State = Node.Type.Ready;
                        requestHandler?.Invoke(type, node.Id, parent, sync);
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies the request to every child in list order; an unknown parent does nothing. The
        /// handler must not add or remove this parent's children meanwhile, since foreach over a
        /// List throws when it changes.
        /// </summary>
        public void RequestChild(Entity parent, RequestType type, bool sync = false)
        {
            if (childMap.ContainsKey(parent))
            {
                foreach (Node node in childMap[parent])
                {
                    RequestNode(parent, type, node, sync);
                }
            }
        }

        /// <summary>
        /// Count 0 means through the end of the list; otherwise at most count nodes, clipped to the
        /// list. With 5 children, startIndex 3 and count 4, indices 3 and 4 are requested. A
        /// startIndex at or past the end does nothing.
        /// </summary>
        public void RequestChild(Entity parent, RequestType type, int startIndex, int count, bool sync = false)
        {
            if (childMap.ContainsKey(parent))
            {
                List<Node> list = childMap[parent];
                if (startIndex < list.Count)
                {
                    if (count == 0)
                    {
                        for (int i = startIndex; i < list.Count; i++)
                        {
                            RequestNode(parent, type, list[i], sync);
                        }
                    }
                    else
                    {
                        for (int i = startIndex; i < startIndex + count && i < list.Count; i++)
                        {
                            RequestNode(parent, type, list[i], sync);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clearing first means anyone still holding the list from GetNodes now sees it empty.
        /// </summary>
        internal void DeleteMap(Entity parent)
        {
            if (childMap.ContainsKey(parent))
            {
                childMap[parent].Clear();
                childMap.Remove(parent);
            }
        }

        /// <summary>
        /// Returns where child belongs in list: the number of children ahead of it in the map order
        /// that also appear, in the same order, in list; -1 when the parent has no list or lacks
        /// child.
        /// </summary>
        internal int FindChildPosition(Entity parent, List<Entity> list, Entity child)
        {
            int count = 0;

            if (!childMap.ContainsKey(parent))
            {
                FSLogger.ErrorC("no exist %s1's child list!!", parent.ID);
                return -1;
            }
            int posInList = 0;
            for (; posInList < childMap[parent].Count; posInList++)
            {
                if (childMap[parent][posInList].Id == child.ID)
                {
                    break;
                }
            }

            if (posInList >= childMap[parent].Count)
            {
                FSLogger.ErrorC("%s1 doesn't have %s2", parent.ID, child.ID);
                return -1;
            }

            // Matches run through list in step, so an entry out of map order stops later matches.
            // With map [a,b,c,d], list [a,c] and child d: a matches list[0], b does not match c, c
            // matches list[1], so the result is 2.
            for (int i = 0; i < posInList; i++)
            {
                if (list.Count > count && childMap[parent][i].Id == list[count].ID)
                {
                    count++;
                }
            }

            return count;
        }
    }
} // namespace Tizen.TV.Service.ViewPlugin.Common
