/*
 * Keeps the tree of loaded entities for a page and the Tile shown for each, and keeps it in step
 * with RequestManager. AddItem, UpdateItem and UpdateChild receive entities and child-ID lists.
 * They store them in entityMap (parent to ordered children) and entityTileMap (entity to Tile),
 * and ask RequestManager to create or destroy children. Deletions walk entityMap depth first.
 * GetChildren turns a parent Tile into child Tiles and fills gaps with cached placeholder tiles
 * until real entities arrive. Changed parent tiles are queued in a set and sent as
 * ModelDataChanged events only while UI updates are enabled, so nothing is delivered before
 * EnableUiUpdate.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA2.BPI;
using Tizen.TV.NUI;
using System.Collections.Concurrent;
using System.Linq;
using Tizen.TV.Service.CoBA2.Core;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class PageModel : PageModelBase
    {
        /// <summary>
        /// Shared instance returned by GetInstance. It is built when the type is initialized, which
        /// also runs the constructor's ImageUpdateManager registration.
        /// </summary>
        private static readonly PageModel instance = new PageModel();
        /// <summary>
        /// Null until SetPriorityHandler is called; while it is null, every child gets priority 0
        /// in the focus lookups.
        /// </summary>
        PriorityHandler priorityHandler;

        /// <summary>
        /// Set only by AddItem, when an entity with no parent carries RootID. AddChild, UpdateItem,
        /// UpdateChild and the focus lookups compare against it.
        /// </summary>
        private Entity root = null;
        private ImageUpdateManager imageUpdateManager;
        private RequestManager rm = RequestManager.GetInstance();
        /// <summary>
        /// Parent to its loaded children, in display order. AddMap, UpdateEntityMap, UpdateItem and
        /// MoveItem keep that order. A parent gets an entry on its first added child.
        /// </summary>
        private Dictionary<Entity, List<Entity>> entityMap = new Dictionary<Entity, List<Entity>>();
        /// <summary>
        /// One Tile per loaded entity. Reverse lookups from Tile to entity (MapEntity, GetChildren)
        /// scan every entry.
        /// </summary>
        private Dictionary<Entity, Tile> entityTileMap = new Dictionary<Entity, Tile>();
        /// <summary>
        /// Placeholder tiles keyed by GenerateDummyID(parent ID, node ID). Entries are dropped when
        /// the real entity for that key is added, or all at once by ClearDummyTiles.
        /// </summary>
        private Dictionary<string, Tile> dummyTileMap = new Dictionary<string, Tile>();
        /// <summary>
        /// Parent tiles waiting for a ModelDataChanged event. Being a set, a tile queued several
        /// times before a flush yields one event.
        /// </summary>
        private readonly HashSet<Tile> notifyChangedTiles = new HashSet<Tile>();
        /// <summary>
        /// Starts false, so notifications queued before EnableUiUpdate are held and delivered
        /// together on that call.
        /// </summary>
        private bool uiUpdateEnabled = false;
        private PreloadingManager preloadingManager = null;
        private static readonly string RootID = "s/firstscreen";
        /// <summary>
        /// Split point for CreateChildSyncRange: the second number of its first request and the
        /// first number of its second. Defaults to 3.
        /// </summary>
        public int SyncRange { get; set; } = 3;
        /// <summary>
        /// Caps the placeholder tiles GetChildren adds in one call.
        /// </summary>
        private const int MAX_NUM_OF_DUMMY = 5;

        public static PageModel GetInstance()
        {
            return instance;
        }

        public PageModel()
        {
            // The manager calls OnTileUpdateNecessary back. RegisterUnloadedUrl feeds it URLs that
            // FillTile could not load, and NotifyDownloadDone forwards finished URLs to it.
            imageUpdateManager = new ImageUpdateManager(OnTileUpdateNecessary);
            ResourceManager.GetInstance().SetImageUpdateManager(imageUpdateManager);
        }

        /// <summary>
        /// Turns notifications on and at once flushes every tile queued while they were off.
        /// </summary>
        public void EnableUiUpdate()
        {
            uiUpdateEnabled = true;
            NotifyDataChanged();
        }

        /// <summary>
        /// Later TryNotifyDataChanged calls only queue tiles until EnableUiUpdate.
        /// </summary>
        public void DisableUiUpdate()
        {
            uiUpdateEnabled = false;
        }

        /// <summary>
        /// Requests entity's children in two steps. The first call starts at 0 with SyncRange and
        /// the final flag set, as SyncChild does. The second starts at SyncRange with 0 and the
        /// flag cleared, as AsyncChild does. With the default 3, the first call is (0, 3, true) and
        /// the second (3, 0, false).
        /// </summary>
        public void CreateChildSyncRange(Entity entity)
        {
            if (entity == null)
            {
                FSLogger.Exception(new Exception("entity is null"));
                return;
            }
            rm.RequestChild(entity, RequestType.CREATE, 0, SyncRange, true);
            rm.RequestChild(entity, RequestType.CREATE, SyncRange, 0, false);
        }

        /// <summary>
        /// Direct lookup in entityTileMap. An entity that was never added, or was deleted, gives
        /// null.
        /// </summary>
        public Tile GetTile(Entity entity)
        {
            if (entity == null)
            {
                FSLogger.Exception(new Exception("entity is null"));
                return null;
            }

            if (entityTileMap.ContainsKey(entity))
            {
                return entityTileMap[entity];
            }
            return null;
        }

        /// <summary>
        /// Finds a loaded tile by entity ID, optionally narrowed to a parent ID. It scans
        /// entityTileMap in enumeration order and returns the first match. A blank ID or no match
        /// gives null.
        /// </summary>
        public Tile GetTile(string ID, string parentID = null)
        {
            if (string.IsNullOrWhiteSpace(ID))
            {
                FSLogger.Exception(new Exception("ID is null"));
                return null;
            }

            var found = false;

            if (string.IsNullOrWhiteSpace(parentID))
            {
                // FirstOrDefault over KeyValuePair gives a pair with null key and value when
                // nothing matches. The lambda therefore sets found as a side effect to tell a miss
                // from a hit.
                var foundKV = entityTileMap.FirstOrDefault(x => { return x.Key.ID == ID ? found = true : false; });
                if (found)
                {
                    return foundKV.Value;
                }
            }
            else
            {
                // An ID match also needs the entity's parent ID to equal parentID. GetParent scans
                // all of entityMap for each entry whose ID matches, and an entity with no parent
                // never matches.
                var foundKV = entityTileMap.FirstOrDefault(x => { return x.Key.ID == ID && GetParent(x.Key)?.ID == parentID ? found = true : false; });
                if (found)
                {
                    return foundKV.Value;
                }
            }

            FSLogger.ErrorC("entityTileMap is not contains [%s1]", ID);
            return null;
        }

        /// <summary>
        /// Starts or stops preloading for the given parent tiles through a PreloadingManager that
        /// is created on first use and given entityMap.
        /// </summary>
        public void RequestPreloadingModel(List<Tile> parents, bool start)
        {
            if(preloadingManager == null)
            {
                preloadingManager = new PreloadingManager(entityMap);
            }

            FSLogger.DebugC("RequestPreloadingModel");
            if(parents?.Count > 0 && start)
            {
                // Tiles missing from entityTileMap map to null entries, which stay in the list
                // passed on.
                List<Entity> list = parents.Select(tile => MapEntity(tile)).ToList();
                FSLogger.DebugC("RequestPreloadingModel %d1", list?.Count ?? 0);
                preloadingManager.RequestPreloadingModel(list, true);
            }
            else
            {
                // A null or empty parents list, or start set to false, stops preloading with a
                // null list.
                preloadingManager.RequestPreloadingModel(null, false);
            }
        }

        /// <summary>
        /// Requests a sync of entity's children only when entity is a direct child of root, a
        /// grandchild of root, or root itself. Root alone is requested with the flag set to true.
        /// When root is not set or not yet in entityMap, only the root check is made.
        /// </summary>
        private void AddChild(Entity entity)
        {
            // The loop returns on the first match, checking each child of root before that child's
            // own list. The root check below is reached only when entity is neither a child nor a
            // grandchild of root.
            foreach(Entity child in (root != null && entityMap.ContainsKey(root)) ? entityMap[root] : new List<Entity>())
            {
                if(child == entity)
                {
                    rm.RequestChild(child, RequestType.CREATE, false);
                    return;
                }
                if (entityMap.ContainsKey(child))
                {
                    List<Entity> grandChildList = entityMap[child];
                    for(int i = 0; i < grandChildList.Count; i++)
                    {
                        if(grandChildList[i] == entity)
                        {
                            rm.RequestChild(entity, RequestType.CREATE, false);
                            return;
                        }
                    }
                }
            }
            if(entity == root)
            {
                rm.RequestChild(entity, RequestType.CREATE, true);
            }
        }

        /// <summary>
        /// Deletes every non-null descendant of parent, depth first through
        /// RemoveMapAndDeleteChild. It returns true when parent had at least one non-null child in
        /// entityMap. Parent's own list keeps its entries, so callers either remove it or replace
        /// it with an empty list.
        /// </summary>
        private bool DeleteChild(Entity parent)
        {
            FSLogger.DebugC("Enter - %s1", parent?.ID);
            bool ret = false;

            if (parent != null && entityMap.ContainsKey(parent))
            {
                // RemoveMapAndDeleteChild changes the entries of descendants, not this list, so
                // the walk over it stays valid.
                foreach (Entity ent in entityMap[parent])
                {
                    if (ent == null)
                    {
                        continue;
                    }
                    ret = true;
                    RemoveMapAndDeleteChild(ent);
                }
            }

            FSLogger.DebugC("End - %s1", parent?.ID);
            return ret;
        }

        /// <summary>
        /// Removes one entity and its subtree. Descendants go first. Then the entity's own
        /// entityMap entry goes, but only when it had a non-null child. Then come RequestManager's
        /// destroy request and DeleteMap, and last the Tile. Taking the entity out of its parent's
        /// list is left to the caller.
        /// </summary>
        private void RemoveMapAndDeleteChild(Entity entity)
        {
            if (DeleteChild(entity))
            {
                //Item cannot be removed directly from a hashtable inside a foreach loop
                FSLogger.DebugC("Delete entityMap - %s1", entity.ID);
                entityMap.GetOrDefault(entity)?.Clear();
                entityMap.Remove(entity);
            }
            FSLogger.DebugC("Delete Request - %s1", entity.ID);
            rm.RequestChild(entity, RequestType.DESTROY, false);
            rm.DeleteMap(entity);

            if (entityTileMap.ContainsKey(entity))
            {
                FSLogger.DebugC("Delete entityTileMap - %s1", entity.ID);
                entityTileMap[entity] = null;
                entityTileMap.Remove(entity);
            }
            else
            {
                FSLogger.ErrorC("Error: entityTileMap is not contains [%s1]", entity.ID);
            }
        }

        /// <summary>
        /// Drops every cached placeholder, so the next GetChildren builds new ones.
        /// </summary>
        public void ClearDummyTiles()
        {
            FSLogger.DebugC("Clear dummytiles");
            dummyTileMap.Clear();
        }

        /// <summary>
        /// Removes tile's entity from parent's list, deletes its subtree and Tile, and asks
        /// RequestManager to destroy the node with the same ID under parent. Both tiles are then
        /// queued. Parent is queued even when tile maps to no entity. When parent maps to nothing,
        /// only the subtree deletion runs.
        /// </summary>
        public void DeleteAll(Tile parent, Tile tile)
        {
            FSLogger.DebugC("Enter - %s1", tile?.ID);
            Entity entity = MapEntity(tile);   //item
            if (entity != null)
            {
                Entity ent = MapEntity(parent);     //parent of item
                if (ent != null)
                {
                    //Item cannot be removed directly from a hashtable inside a foreach loop
                    entityMap[ent].Remove(entity);
                }
                // Runs after the removal from the parent list, so parent's list no longer holds
                // the entity while its subtree is torn down.
                RemoveMapAndDeleteChild(entity);
                if (ent != null)
                {
                    //node request!!
                    Node node = rm.GetNodes(ent)?.Find(x => x.Id.Equals(entity.ID));
                    node = node == null ? null : node;
                    rm.RequestNode(ent, RequestType.DESTROY, node, false);
                }

                TryNotifyDataChanged(tile);
            }

            TryNotifyDataChanged(parent);

            FSLogger.DebugC("End - %s1", tile?.ID);
        }

        /// <summary>
        /// Clears items below a row whose entity tree is row, layers, sections, items. Layers
        /// before maintainedLayerCount are untouched. In each later layer, the first
        /// maintainedItemCount items, counted across its sections in order, are kept and the rest
        /// deleted. A count of 0 or less empties every section. Layers and sections themselves
        /// stay. No notification is queued here.
        /// </summary>
        public bool ClearModel(Tile parent, int maintainedLayerCount, int maintainedItemCount)
        {
            FSLogger.CheckTimeC("Enter - %s1", parent?.ID);
            try
            {
                Entity ent = MapEntity(parent);    //row entity
                if (ent != null)
                {
                    var layerList = entityMap.GetOrDefault(ent);
                    FSLogger.DebugC("maintainedLayerCount = %d1, parent = %s1, layerList = %d2", maintainedLayerCount, parent.ID, layerList != null ? layerList.Count : -1);
                    // Layer indexes run from maintainedLayerCount up. A missing layer list makes
                    // the bound 0, so the loop does not run.
                    for (int i = maintainedLayerCount; i < (layerList?.Count ?? 0); i++)
                    {
                        var list = entityMap.GetOrDefault(layerList[i]);
                        // The kept-item count is per layer, not per section. With
                        // maintainedItemCount 4 and two sections of 3 items, the first section
                        // keeps all 3 and the second keeps 1 and loses 2.
                        int j = 0;
                        FSLogger.InfoC("layerList = %s1, ItemCount = %d1", layerList[i].ID, list != null ? list.Count : -1);
                        for (int k = 0; k < (list?.Count ?? 0); k++)
                        {
                            var itemList = entityMap.GetOrDefault(list[k]);
                            FSLogger.DebugC("Section = %s1, ItemCount = %d1", list[k].ID, itemList != null ? itemList.Count : -1);
                            if (maintainedItemCount > 0)
                            {
                                var removedItems = new List<Entity>();
                                for (int l = 0; l < (itemList?.Count ?? 0); l++)
                                {
                                    //item. delete!
                                    if (j > maintainedItemCount - 1)
                                    {
                                        RemoveMapAndDeleteChild(itemList[l]);

                                        // The node to destroy is found by item ID among the
                                        // section's RequestManager nodes and may be null if none
                                        // matches.
                                        Node node = rm.GetNodes(list[k])?.Find(x => x.Id.Equals(itemList[l].ID));
                                        node = node == null ? null : node;
                                        rm.RequestNode(list[k], RequestType.DESTROY, node, false);

                                        // Removal is put off to removedItems because itemList is the live
                                        // list being walked by index.
                                        removedItems.Add(itemList[l]);
                                    }
                                    else
                                    {
                                        j++;
                                    }
                                }

                                for (int m = 0; m < removedItems?.Count; m++)
                                {
                                    entityMap.GetOrDefault(list[k])?.Remove(removedItems[m]);
                                }
                                removedItems.Clear();
                            }
                            else
                            {
                                // Every item in the section is deleted, then the section's
                                // children are destroyed and its list is replaced by an empty one.
                                for (int l = 0; l < (itemList?.Count ?? 0); l++)
                                {
                                    RemoveMapAndDeleteChild(itemList[l]);
                                }
                                //for requested case that not has node. It clears model of screen until top screen 
                                rm.RequestChild(list[k], RequestType.DESTROY, false);

                                //Section should be cleared all
                                if (itemList != null)
                                {
                                    entityMap[list[k]] = new List<Entity>();
                                }
                            }
                        }
                    }

                    FSLogger.InfoC("ClearCategoryModel Request - %s1", ent.ID);
                    // True whenever the row entity is found, even if no layer lay past
                    // maintainedLayerCount. The End timing entry is written only on the false
                    // path.
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any exception stops the clearing where it happened and makes the method return
                // false. Deletions already done stay done.
                FSLogger.Exception(e);
            }
            FSLogger.CheckTimeC("End - %s1", parent?.ID);
            return false;
        }

        /// <summary>
        /// Deletes every descendant of tile's entity. The entity's list is emptied only when it had
        /// a non-null child. Its children are destroyed through RequestManager and the tile is
        /// queued. An unmapped tile does nothing.
        /// </summary>
        public void DeleteChild(Tile tile)
        {
            FSLogger.DebugC("Enter - %s1", tile?.ID);
            Entity ent = MapEntity(tile);   //row entity
            if (ent != null)
            {
                if (DeleteChild(ent))
                {
                    entityMap[ent] = new List<Entity>();
                }

                FSLogger.DebugC("Delete Request - %s1", ent.ID);
                rm.RequestChild(ent, RequestType.DESTROY, false);

                TryNotifyDataChanged(tile);
            }

            FSLogger.DebugC("End - %s1", tile?.ID);
        }

        /// <summary>
        /// Adds entity under parent once RequestManager accepts the node. It builds and fills a
        /// Tile, places the entity in parent's ordered list, drops any placeholder with its ID, may
        /// request its children, and queues parent's tile. The new Tile is returned.
        /// </summary>
        public override Tile AddItem(Entity parent, Entity entity, List<string> childList, bool force = false)
        {
            if (entity == null)
            {
                FSLogger.DebugC("Error: parameter entity is null!");
                return null;
            }

            FSLogger.DebugC("AddItem %s1, parent = %s2, force = %s3", entity.ID, parent?.ID, force ? "TRUE" : "FALSE");

            // When RequestManager refuses the node update, nothing is stored and null is returned.
            if (rm.UpdateNode(parent, entity, force) == false)
            {
                return null;
            }
            rm.UpdateChildMap(entity, childList, out _);

            Tile tile = new Tile(OnTileImageExistError);
            // Only the RootID entity is stored when there is no parent. Any other parentless
            // entity returns a Tile that was neither filled nor recorded.
            if(parent == null)
            {
                if (entity.ID == RootID)
                {
                    root = entity;

                    Tile.FillTile(tile, entity, RegisterUnloadedUrl);
                    entityTileMap[entity] = tile;
                    // With a null parent the placeholder key is "." followed by the root ID.
                    RemoveDummyTile(parent, tile.ID);

                    rm.RequestChild(entity, RequestType.CREATE, true);
                }
                return tile;
            }
            
            // The first child of a parent creates that parent's list, which AddMap needs to exist.
            if (!entityMap.ContainsKey(parent))
            {
                entityMap[parent] = new List<Entity>();
            }
            AddMap(parent, entity);

            Tile.FillTile(tile, entity, RegisterUnloadedUrl);
            entityTileMap[entity] = tile;
            RemoveDummyTile(parent, tile.ID);

            // Children of root are not passed on here. So only grandchildren of root get a child
            // request from AddChild, and deeper entities match nothing there.
            if(parent.ID != RootID)
            {
                AddChild(entity);
            }

            //preloading procedure
            if(preloadingManager?.CheckPreloadingStatus(parent) ?? false)
            {
                preloadingManager.PreloadingModel(false);
            }

            // Parent's Tile is what gets the ModelDataChanged event. A parent without a Tile is
            // only logged.
            if (entityTileMap.ContainsKey(parent))
            {
                TryNotifyDataChanged(entityTileMap[parent]);
            }
            else
            {
                FSLogger.ErrorC("Error: entityTileMap is not contains [%s1] / child : [%s2]", parent.ID, entity.ID);
            }
            return tile;
        }

        /// <summary>
        /// Recursively syncs entity's subtree. Returns false for null, or when RequestManager lists
        /// no nodes for entity.
        /// </summary>
        public bool SyncAll(Entity entity, bool all = true)
        {
            if (entity == null)
            {
                return false;
            }

            FSLogger.DebugC("SyncData : %s1, all : %s2", entity.ID, all ? "TRUE" : "FALSE");
            return SyncAllChild(entity, all);
        }

        /// <summary>
        /// A call with one argument binds to this overload, since C# prefers a candidate with no
        /// omitted optional parameters. Both overloads end in SyncAllChild with all set to true.
        /// </summary>
        public bool SyncAll(Entity entity)
        {
            if (entity == null)
            {
                return false;
            }
            FSLogger.DebugC("SyncData : %s1", entity.ID);
            return SyncAllChild(entity);
        }

        /// <summary>
        /// Depth first over loaded children. A level is re-requested when it is short of entities,
        /// and then each loaded child is walked. Returns true when entity has at least one
        /// RequestManager node.
        /// </summary>
        private bool SyncAllChild(Entity entity, bool all = true)
        {
            int childCount = rm.GetNodes(entity)?.Count ?? 0;
            if (entity != null && childCount > 0)
            {
                List<Entity> entityList = entityMap.GetOrDefault(entity);
                int entityCount = entityList?.Count ?? 0;

                FSLogger.DebugC("entitiyCount = %d1, childCount = %d2", entityCount, childCount);
                // With all, a level with 10 nodes but 4 entities is re-requested. Without all,
                // only a level with no entities is. There the second number is 3 instead of 0, so
                // 4 loaded entities with 10 nodes are left as they are.
                if ((all && childCount > entityCount) || (!all && entityCount == 0))
                {
                    // Pending requests are cancelled before the new create request.
                    rm.RequestChild(entity, RequestType.CANCEL, 0, 0, true);
                    rm.RequestChild(entity, RequestType.CREATE, 0, all ? 0 : 3, true);
                    // Read again after the request so that entities added to entityMap by then,
                    // including a list made for a parent that had none, are walked below.
                    entityList = entityMap.GetOrDefault(entity);
                    entityCount = entityList?.Count ?? 0;
                }

                for(int i = 0; i < entityCount; i++)
                {
                    FSLogger.DebugC("SyncData : %s1", entityList[i].ID);
                    SyncAllChild(entityList[i], all);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cancels and then re-requests children of a loaded entity with the final flag set. The
        /// entity is found through GetTile, so an ID that is not loaded, or not under parentID,
        /// returns false.
        /// </summary>
        public bool SyncChild(string id, string parentID = null, int syncRange = 0)
        {
            FSLogger.DebugC("Sync Child");
            if (string.IsNullOrWhiteSpace(id))
            {
                FSLogger.ErrorC("id is null");
                return false;
            }

            Entity entity = GetEntity(id, parentID);
            if (entity != null)
            {
                rm.RequestChild(entity, RequestType.CANCEL, 0, syncRange, true);
                rm.RequestChild(entity, RequestType.CREATE, 0, syncRange, true);
                return true;
            }
            FSLogger.ErrorC("Entity of %s1 is null", id);
            return false;
        }

        /// <summary>
        /// Same as SyncChild with the final flag cleared. urgent picks CREATE_URGENT instead of
        /// CREATE for the second request only.
        /// </summary>
        public bool AsyncChild(string id, string parentID = null, int syncRange = 0, bool urgent = false)
        {
            FSLogger.DebugC("Async Child");
            if (string.IsNullOrWhiteSpace(id))
            {
                FSLogger.ErrorC("id is null");
                return false;
            }

            Entity entity = GetEntity(id, parentID);
            if (entity != null)
            {
                rm.RequestChild(entity, RequestType.CANCEL, 0, syncRange, false);
                rm.RequestChild(entity, urgent ? RequestType.CREATE_URGENT : RequestType.CREATE, 0, syncRange, false);
                return true;
            }
            FSLogger.ErrorC("Entity of %s1 is null", id);
            return false;
        }

        /// <summary>
        /// Resolves an ID to an entity through its Tile, so only entities with a Tile in
        /// entityTileMap can be found.
        /// </summary>
        public Entity GetEntity(string id, string parentID = null)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return null;
            }

            Tile tile = GetTile(id, parentID);
            Entity entity = MapEntity(tile);

            return entity;
        }

        /// <summary>
        /// Placeholder key: parent "row1" and node "sec2" give "row1.sec2". A null parent gives
        /// ".sec2".
        /// </summary>
        private string GenerateDummyID(string parent, string id)
        {
            return parent + "." + id;
        }

        /// <summary>
        /// Drops the placeholder for id under parent once the real entity exists. It goes only when
        /// its Parent is that same parent entity, which GetDummyTile sets on every call.
        /// </summary>
        private void RemoveDummyTile(Entity parent, string id)
        {
            string dummyId = GenerateDummyID(parent?.ID, id);
            if (dummyTileMap.ContainsKey(dummyId))
            {
                var tile = dummyTileMap.GetOrDefault(dummyId);
                if (tile?.Parent == parent)
                {
                    dummyTileMap[dummyId].Clear();
                    dummyTileMap[dummyId] = null;
                    dummyTileMap.Remove(dummyId);

                    FSLogger.DebugC("Remove dummytile %s1", dummyId);
                }
            }
        }

        /// <summary>
        /// RequestManager decides where the child belongs among the loaded siblings. A negative
        /// index leaves the child out of the list, though AddItem still stores its Tile.
        /// </summary>
        private void AddMap(Entity parent, Entity child)
        {
            int index = rm.FindChildPosition(parent, entityMap[parent], child);
            if (index >= 0)
                entityMap[parent].Insert(index, child);
        }

        /// <summary>
        /// Queues the tile and tries to flush at once. While UI updates are off, the tile stays
        /// queued.
        /// </summary>
        private void TryNotifyDataChanged(Tile parent)
        {
            FSLogger.DebugC("TryNotifyDataChanged - %s1", parent?.ID);
            notifyChangedTiles.Add(parent);
            NotifyDataChanged();
        }

        /// <summary>
        /// The set is copied and cleared before any event is raised, so a handler that queues
        /// another tile does not change the collection being walked.
        /// </summary>
        private void NotifyDataChanged()
        {
            using (new CheckTime("NotifyDataChanged"))
            {
                if (uiUpdateEnabled == false)
                {
                    FSLogger.DebugC("skip - uiUpdateEnabled is false.");
                    return;
                }

                Tile[] list = notifyChangedTiles.ToArray();
                notifyChangedTiles.Clear();

                foreach (Tile item in list)
                {
                    Notify(new PageModelEventArgs(PageEventArgs.PageEventType.ModelDataChanged, null, null, null, null, item));
                }
            }
        }

        /// <summary>
        /// Without replace, refills the entity's Tile and tells RequestManager when the Tile's ID
        /// differs from the entity's. With replace, moves the entity's Tile, child list and place
        /// in its parent's list to replace. In both cases the parent's Tile is queued.
        /// </summary>
        public override Tile UpdateItem(Entity entity, Entity replace = null)
        {
            if (entity == null)
            {
                FSLogger.DebugC("Error: parameter entity is null!");
                return null;
            }

            FSLogger.DebugC("id = %s1 replace id = %s2", entity.ID, replace != null ? replace.ID : "replace ID is null");

            Tile tile = null;
            // Parent lookup scans entityMap. When nothing holds entity, the whole map is logged
            // and the update still goes ahead without a parent.
            Entity ent = GetParent(entity);
            if (ent == null)
            {
                FSLogger.ErrorC("Error: Parent is null. Entity: [%s1]", entity.ID);
                foreach (KeyValuePair<Entity, List<Entity>> kv in entityMap)
                {
                    FSLogger.ErrorC("Parent: [%s1], Child count: %d1", kv.Key.ID, kv.Value.Count);
                    foreach (Entity temp in kv.Value)
                    {
                        FSLogger.ErrorC("Child: [%s1]", temp.ID);
                    }
                }
            }
            if (replace != null)    // ID change events
            {
                if (entityTileMap.ContainsKey(entity))
                {
                    // The Tile keeps its identity and is refilled from replace, so views that hold
                    // it stay valid.
                    rm.UpdateItem(ent, entity, replace);

                    tile = entityTileMap[entity];
                    entityTileMap.Remove(entity);
                    Tile.FillTile(tile, replace, RegisterUnloadedUrl);
                    entityTileMap[replace] = tile;
                }
                if (entityMap.ContainsKey(entity))
                {
                    List<Entity> list = entityMap[entity];
                    entityMap[replace] = list;
                    entityMap.Remove(entity);
                }
                if (ent != null && entityMap.ContainsKey(ent))
                {
                    // Replace takes entity's position: with siblings [A, E, C] and E replaced by
                    // R, the list becomes [A, R, C].
                    int nIndex = entityMap[ent].IndexOf(entity);
                    entityMap[ent].Remove(entity);
                    entityMap[ent].Insert(nIndex, replace);
                }

                // Only root's direct children are reported to PreloadingManager.
                if(preloadingManager != null && GetParent(replace) == root)
                {
                    preloadingManager.UpdateCompletedRoot(entity, replace, false);
                }
            }
            else
            {
                if (entityTileMap.ContainsKey(entity))
                {
                    // A Tile whose ID no longer equals the entity's means the ID changed in place,
                    // and RequestManager is told the old and new IDs.
                    if (entityTileMap[entity].ID != entity.ID)
                    {
                        rm.UpdateId(ent, entityTileMap[entity].ID, entity.ID);
                    }
                    Tile.FillTile(entityTileMap[entity], entity, RegisterUnloadedUrl);
                    tile = entityTileMap[entity];
                }
                else
                {
                    // Entity has no Tile: every mapping is logged and null is returned before any
                    // notification.
                    FSLogger.ErrorC("Error: entityTileMap is not contains [%s1]", entity.ID);
                    foreach (KeyValuePair<Entity, Tile> item in entityTileMap)
                    {
                        FSLogger.ErrorC("Entity ID: [%s1], Value: [%s2][%s3]", item.Key.ID, item.Value.ID, item.Value.Dummy ? "T" : "F");
                    }
                    return null;
                }
            }

            // Reached on the replace path too, so parent's Tile is queued even when entity had no
            // Tile and null is returned.
            if (ent != null && entityTileMap.ContainsKey(ent))
            {
                TryNotifyDataChanged(entityTileMap[ent]);
            }
            else
            {
                FSLogger.ErrorC("Error: entityTileMap is not contains [%s1] / child : [%s2]", ent?.ID, entity?.ID);
            }

            FSLogger.DebugC("return, type = %s1", tile?.CurrentElement?.Type);
            return tile;
        }

        /// <summary>
        /// Applies a new child-ID list for entity. Children that RequestManager reports as deleted
        /// are removed, loaded children are reordered to the list, child requests follow as
        /// AddChild decides, and entity's Tile is queued.
        /// </summary>
        public override void UpdateChild(Entity entity, List<string> childList)
        {
            if (entity == null)
            {
                FSLogger.DebugC("Error: parameter entity is null!");
                return;
            }

            FSLogger.DebugC("id = %s1", entity.ID);

            // RequestManager compares the new list with its own child map and reports removed
            // nodes through deletes.
            rm.UpdateChildMap(entity, childList, out var deletes);
            if (deletes != null && deletes.Count > 0)
            {
                foreach (Node node in deletes)
                {
                    FSLogger.DebugC("[Delete] %s1 - %s2", node.Id, entity.ID);
                    // When entity has no loaded list, deleted nodes get no destroy request here.
                    if (entityMap.ContainsKey(entity))
                    {
                        Entity ent = entityMap[entity].Find(x => x.ID.Equals(node.Id));
                        if (ent != null)
                        {
                            // The child's own children are destroyed only when it had any in
                            // entityMap. The node itself is always destroyed.
                            if (DeleteChild(ent))
                            {
                                rm.RequestChild(ent, RequestType.DESTROY, false);
                            }
                            rm.RequestNode(entity, RequestType.DESTROY, node, false);
                            entityMap[entity].Remove(ent);
                            entityTileMap.Remove(ent);
                        }
                        else
                        {
                            //If the node only exists in child map 
                            rm.RequestNode(entity, RequestType.DESTROY, node, false);
                        }
                    }
                }
            }

            // Reordering runs after the deletions, so removed children are already gone from the
            // list.
            UpdateEntityMap(entity, childList);
            AddChild(entity);

            if (preloadingManager != null && GetParent(entity) == root)
            {
                preloadingManager.UpdateCompletedRoot(entity, null, false);
            }

            if (entityTileMap.ContainsKey(entity))
            {
                TryNotifyDataChanged(entityTileMap[entity]);
            }
            else
            {
                FSLogger.ErrorC("Error: entityTileMap is not contains [%s1]", entity.ID);
            }
        }

        /// <summary>
        /// Reorders entity's loaded children in place to follow childList. IDs with no loaded
        /// entity are skipped, and loaded entities whose IDs are not in the list end up after the
        /// placed ones. Example: loaded [B, A] with childList [A, C, B]. A moves to 0, giving [A,
        /// B]. C is not found and notFound becomes 1. B's target is then 2 - 1 = 1, where it
        /// already is.
        /// </summary>
        private void UpdateEntityMap(Entity entity, List<string> childList)
        {
            var notFound = 0;
            try
            {
                if (entityMap.ContainsKey(entity) && entityMap[entity].Count > 0)
                {
                    int orgIdx = 0;
                    for (; orgIdx < childList.Count; orgIdx++)
                    {
                        int newIdx = -1;
                        // orgIdx - notFound is the next slot to fill. Entries before it are
                        // already in order, so the search starts there.
                        if (orgIdx - notFound < entityMap[entity].Count)
                        {
                            newIdx = entityMap[entity].FindIndex(orgIdx - notFound, x => x.ID.Equals(childList[orgIdx]));
                        }
                        if (newIdx == -1)
                        {
                            notFound++;
                            continue;
                        }

                        // Same as newIdx differing from the target slot orgIdx - notFound. Only
                        // then is the entity moved.
                        if (orgIdx != newIdx + notFound)
                        {
                            var item = entityMap[entity][newIdx];
                            entityMap[entity].RemoveAt(newIdx);
                            entityMap[entity].Insert(orgIdx-notFound, item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.DebugC("entityMap = [%s1], notFound=%d1", string.Join("|", entityMap[entity].Select(t => t.ID)), notFound);
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Moves curr to just after previous within the same parent, or to the front when previous
        /// maps to no entity. The moved tile, the parent Tile's Move callback and RequestManager
        /// all get the same from and to indexes. Returns false for null arguments, the same tile
        /// twice, or tiles under different parents.
        /// </summary>
        public override bool MoveItem(Tile parent, Tile previous, Tile curr)
        {
            FSLogger.DebugC("parent = %s1, previous = %s2, id = %s3", parent?.ID, previous?.ID, curr?.ID);
            if (parent == null || curr == null)
            {
                FSLogger.ErrorC("parent & curr are NULL!");
                return false;
            }

            if (previous == curr)
            {
                FSLogger.ErrorC("Skip move because same list even after move");
                return false;
            }

            Entity entParent = MapEntity(parent);
            Entity entPrev = MapEntity(previous);
            Entity entCurr = MapEntity(curr);

            if (entParent != GetParent(entCurr) || (entPrev != null && entParent != GetParent(entPrev)))
            {
                FSLogger.DebugC("Moving between different groups is not supported.");
                return false;
            }

            int nIndexCurr = entityMap[entParent].IndexOf(entCurr);
            // Target is the slot after previous. It drops by one when curr sits before it, because
            // removing curr shifts later items. In [A, B, C, D], moving B after D gives 4, then 3,
            // and the list becomes [A, C, D, B]. Moving D after A gives 1, and the list becomes
            // [A, D, B, C].
            int nIndexPrev = (entPrev == null ? 0 : entityMap[entParent].IndexOf(entPrev) + 1);

            nIndexPrev = (nIndexPrev > nIndexCurr ? nIndexPrev - 1 : nIndexPrev);
            entityMap[entParent].Remove(entCurr);
            entityMap[entParent].Insert(nIndexPrev, entCurr);

            TryNotifyDataChanged(entityTileMap[entParent]);
            entityTileMap[entParent].Move?.Invoke(nIndexCurr, nIndexPrev);
            rm.MoveItem(entParent, nIndexCurr, nIndexPrev);

            FSLogger.DebugC("Done  from:%d1 to:%d2", nIndexCurr, nIndexPrev);
            return true;
        }

        /// <summary>
        /// Walks up depth levels from tile's entity and returns that ancestor's Tile. Depth 2 gives
        /// the grandparent. Depth 0 or less, or running out of parents, gives null.
        /// </summary>
        public Tile GetParent(Tile tile, int depth)
        {
            Entity cur = null;
            Entity tileEntity = MapEntity(tile);

            while ((depth -= 1) >= 0)
            {
                if (tileEntity == null)
                {
                    return null;
                }
                cur = GetParent(tileEntity);
                tileEntity = cur;
            }

            if (cur != null)
            {
                return GetTile(cur);
            }
            return null;
        }

        /// <summary>
        /// Linear scan: the first list in entityMap that contains entity gives its parent. Null
        /// when none does.
        /// </summary>
        private Entity GetParent(Entity entity)
        {
            foreach (KeyValuePair<Entity, List<Entity>> pair in entityMap)
            {
                if (pair.Value.Contains(entity))
                {
                    return pair.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// Callback handed to every Tile AddItem creates. A tile still recorded is refilled through
        /// UpdateItem with no replace, and a removed tile is only logged.
        /// </summary>
        private void OnTileImageExistError(Tile tile)
        {
            FSLogger.DebugC("Request deal with image exist error of tile %s1", tile.ID);
            if (entityTileMap.ContainsValue(tile))
            {
                FSLogger.DebugC("Some image resource used by this tile is not existed!");
                UpdateItem(entityTileMap.FirstOrDefault(x => x.Value == tile).Key);
            }
            else
            {
                FSLogger.ErrorC("This tile has been removed!");
            }
        }

        /// <summary>
        /// Callback of ImageUpdateManager. It refills the entity's Tile and queues its parent
        /// through UpdateItem.
        /// </summary>
        private void OnTileUpdateNecessary(Entity entity)
        {
            FSLogger.DebugC("Request update of tile %s1", entity?.ID);
            UpdateItem(entity);
        }

        public override void NotifyDownloadDone(string url)
        {
            FSLogger.DebugC("NotifyDownloadDone %s1", url);
            imageUpdateManager.NotifyUrlUpdate(url);
        }

        /// <summary>
        /// Reverse lookup over entityTileMap, scanning for the value twice. A tile not recorded,
        /// such as a placeholder, gives null.
        /// </summary>
        public override Entity MapEntity(Tile tile)
        {
            if (tile != null && entityTileMap.ContainsValue(tile))
            {
                return entityTileMap.FirstOrDefault(x => x.Value == tile).Key;
            }
            return null;
        }

        /// <summary>
        /// Returns the child of parent, or of root when parent is null, with the highest priority
        /// from priorityHandler. Ties keep the earlier child: priorities 2, 5, 5 pick the first 5.
        /// Because the best score starts at -1, a list whose priorities are all -1 or lower gives
        /// null.
        /// </summary>
        public Entity FindFocusPriorityChild(Entity parent = null)
        {
            if (parent == null)
            {
                parent = root;
                if (parent == null)
                {
                    FSLogger.ErrorC("root is null!");
                    return null;
                }
            }

            Entity ent = null;
            int maxPriority = -1;
            if (entityMap.ContainsKey(parent))
            {
                foreach (Entity child in entityMap[parent])
                {
                    int priority = priorityHandler?.Invoke(child) ?? 0;
                    FSLogger.DebugC("%s1's priority = %d1", child?.ID, priority);
                    if (maxPriority < priority)
                    {
                        maxPriority = priority;
                        ent = child;
                    }
                }
            }
            return ent;
        }

        /// <summary>
        /// Up to three children of parent, or of root, by descending priority. The LINQ sort is
        /// stable, so equal priorities keep list order. A missing parent gives an empty list.
        /// </summary>
        public List<Entity> FindFocusPriorityChildList(Entity parent = null)
        {
            List<Entity> entList = new List<Entity>();
            if (parent == null)
            {
                parent = root;
            }
            if (parent != null && entityMap.ContainsKey(parent))
            {
                entList = entityMap[parent]?                    
                    .OrderByDescending(child => priorityHandler?.Invoke(child) ?? 0)
                    .Take(3)
                    .ToList();
            }
            return entList;
        }

        public virtual ListViewModel GetViewModel()
        {
            return null;        // need to override
        }

        /// <summary>
        /// Returns the cached placeholder for node under parentEntity, or builds and caches one.
        /// Parent is set again on every call, which RemoveDummyTile checks.
        /// </summary>
        private Tile GetDummyTile(Node node, Entity parentEntity)
        {
            string dummyId = GenerateDummyID(parentEntity?.ID, node.Id);   // row.section
            Tile tile = dummyTileMap.GetOrDefault(dummyId);
            if (tile == null)
            {
                tile = new Tile()
                {
                    Visible = true,
                    LoadError = false,
                    NoImage = false,
                    ID = node.Id,
                    Dummy = true,
                };
                tile.CurrentElement = new TileElement();
                dummyTileMap[dummyId] = tile;
            }
            tile.Parent = parentEntity;
            return tile; // Must use this tile only once. For duplicated use of DALi View, it needs to be cloned!
        }

        /// <summary>
        /// Counts RequestManager nodes for the entity the tile carries in ViewPluginEntity, not the
        /// one mapped in entityTileMap.
        /// </summary>
        internal int GetChildCount(Tile tile)
        {
            if (tile != null)
            {
                Entity entity = tile.ViewPluginEntity;
                var childList = rm.GetNodes(entity);
                return childList?.Count ?? 0;
            }
            return 0;
        }

        /// <summary>
        /// Builds the child tiles for parent. When at least as many entities are loaded as
        /// RequestManager lists nodes, it returns their tiles in entityMap order. When fewer are
        /// loaded, it follows node order with placeholders for missing ones. When none are loaded,
        /// it returns placeholders for the first nodes. A null node list makes both count
        /// comparisons false, so a loaded parent then gets an empty result.
        /// </summary>
        public override IReadOnlyList<Tile> GetChildren(Tile parent)
        {
            Entity entity = entityTileMap.FirstOrDefault(x => x.Value == parent).Key;
            List<Entity> entityList = entityMap.GetOrDefault(entity);

            List<Node> nodeList = rm.GetNodes(entity);
            List<Tile> tileList = new List<Tile>();

            FSLogger.DebugC("parent = %s1 : list=%d1, childList=%d2", parent?.ID, entityList?.Count ?? 0, nodeList?.Count ?? 0);
            if (entityList != null && entityList.Count >= nodeList?.Count)
            {
                foreach (Entity ent in entityList)
                {
                    tileList.Add(entityTileMap[ent]);
                }
            }
            else if (entityList != null && entityList.Count < nodeList?.Count)
            {
                // Placeholders count down from the cap, and the walk stops once it hits 0. With
                // nodes n1 to n8 and only n2 and n5 loaded, the result is n1 dummy, n2, n3, n4,
                // n5, n6, n7 dummies, and n8 is left out.
                int limit = MAX_NUM_OF_DUMMY;
                for (int i = 0; i < nodeList.Count; i++)
                {
                    bool notFound = true;
                    foreach (Entity ent in entityList)
                    {
                        if (ent.ID == nodeList[i].Id)
                        {
                            tileList.Add(entityTileMap[ent]);
                            notFound = false;
                            break;
                        }
                    }
                    if (notFound)
                    {
                        limit--;
                        tileList.Add(GetDummyTile(nodeList[i], entity));
                    }
                    if (limit == 0)
                    {
                        break;
                    }
                }
            }
            else if (entityList == null && nodeList != null)
            {
                // Nothing loaded: one placeholder for each of the first min(node count, 5) nodes.
                for (int i = 0; i < (nodeList.Count < MAX_NUM_OF_DUMMY ? nodeList.Count : MAX_NUM_OF_DUMMY); i++)
                {
                    tileList.Add(GetDummyTile(nodeList[i], entity));
                }
            }
            FSLogger.DebugC("tileList %d1", tileList.Count);
            return tileList;
        }

        public void SetPriorityHandler(PriorityHandler handler)
        {
            priorityHandler = handler;
        }
        
        /// <summary>
        /// JsonParser and ResourceManager get the same path handler.
        /// </summary>
        public void SetGetURLHandler(GetPathHandler pathHandler)
        {
            JsonParser.SetPathHandler(pathHandler);
            ResourceManager.GetInstance().SetPathHandler(pathHandler);
        }
        
        public void SetUseDoneHandler(UseDoneImageHandler handler)
        {
            ResourceManager.GetInstance().UseDoneHandler = handler;
        }

        public void OnItemClick(Tile tile)
        {
            if (tile == null) return;
            tile.Selected?.Invoke();
        }

        /// <summary>
        /// Passed to Tile.FillTile. The URLs it could not load are handed to the ImageUpdateManager
        /// together with their entity.
        /// </summary>
        private void RegisterUnloadedUrl(Entity entity, List<string> unloadedUrls)
        {
            imageUpdateManager.RegisterUrls(entity, unloadedUrls);
        }

        #region BACKUP_already implemented
        /// <summary>
        /// These overloads satisfy the base class. The AddItem and UpdateItem overloads return
        /// null, and RemoveItem has no effect.
        /// </summary>
        public override Tile AddItem(Entity parent, Entity entity, bool tryNotify = false)
        {
            return null;
        }
        public override void RemoveItem(Entity parent, Entity entity, bool tryNotify = false)
        {
        }
        public override Tile UpdateItem(Entity parent, bool tryNotify)
        {
            return null;
        }
        private enum MemoryState
        {
            NORMAL = 1 << 0,
            SOFT_WARNING = 1 << 1,
            HARD_WARNING = 1 << 2,
        }
        #endregion
    }
}
