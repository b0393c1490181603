/*
 * Keeps an in-memory tree of Tile objects that mirrors Entity data items. tileEntityMap pairs each
 * tile with its entity, tileChildrenMap holds each parent's ordered child list, and root is the
 * tile made for RootID. The add, remove, update and move methods change these maps and queue the
 * affected parent tiles in notifyChangedTiles. NotifyDataChanged sends the queued tiles as
 * ModelDataChanged events only while UI updates are enabled, so EnableUiUpdate must run before
 * changes reach the view. Tiles report unloaded image URLs to the image update manager, whose
 * callback refills tiles through UpdateItem; the focus methods pick a child by runtime focus,
 * default focus or priority.
 */
using Json = System.Text.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.System;
using System.Text.Json;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class NewPageModel : PageModelBase
    {
        public int SyncRange { get; set; } = 3;
        /// <summary>
        /// Created once when the type is first initialised, and GetInstance hands back this same
        /// object. The constructor is public, so any further instance also registers its own
        /// handlers with ResourceManager and JsonParser.
        /// </summary>
        private static readonly NewPageModel instance = new NewPageModel();
        public static NewPageModel GetInstance()
        {
            return instance;
        }
        /// <summary>
        /// Only an entity with this ID, added with a null parent, becomes root.
        /// </summary>
        private static readonly string RootID = "s/firstscreen";

        /// <summary>
        /// The order of each list is the children's display order; MoveItem reorders it and
        /// UpdateTileMap replaces it.
        /// </summary>
        private Dictionary<Tile, List<Tile>> tileChildrenMap = new Dictionary<Tile, List<Tile>>();
        /// <summary>
        /// Every tile created by AddItem or AddItems is stored here. Lookups by entity scan all
        /// values linearly.
        /// </summary>
        private Dictionary<Tile, Entity> tileEntityMap = new Dictionary<Tile, Entity>();
        /// <summary>
        /// A set, so a parent changed several times while updates are disabled yields a single
        /// event on the next flush.
        /// </summary>
        private readonly HashSet<Tile> notifyChangedTiles = new HashSet<Tile>();
        private Tile root = null;
        /// <summary>
        /// Starts false: notifications pile up in notifyChangedTiles until EnableUiUpdate is
        /// called.
        /// </summary>
        private bool uiUpdateEnabled = false;
        private ImageUpdateManager imageUpdateManager = null;
        private ImageDownloadManager imageManager = null;
        public NewPageModel()
        {
            // The update manager must exist before ResourceManager receives it. Likewise,
            // imageManager is created and given its download callback before its path methods are
            // handed out.
            imageUpdateManager = new ImageUpdateManager(OnTileUpdateNecessary);
            ResourceManager.GetInstance().SetImageUpdateManager(imageUpdateManager);
            imageManager = new ImageDownloadManager();
            imageManager.Create(NotifyDownloadDone);
            JsonParser.SetPathHandler(imageManager.NewGetPath);
            ResourceManager.GetInstance().SetPathHandler(imageManager.GetPath);
        }
        public void EnableUiUpdate()
        {
            // Enabling also flushes at once everything queued while updates were off.
            uiUpdateEnabled = true;
            NotifyDataChanged();
        }
        public void DisableUiUpdate()
        {
            // Tiles queued after this point stay in notifyChangedTiles and are not dropped.
            uiUpdateEnabled = false;
        }
        /// <summary>
        /// Finds a tile by its entity with two linear scans of tileEntityMap. If one entity is
        /// mapped to several tiles, the first in enumeration order wins.
        /// </summary>
        public Tile GetTile(Entity entity)
        {
            if (entity == null)
            {
                FSLogger.Exception(new Exception("entity is null"), nameof(GetTile));
                return null;
            }
            if (tileEntityMap.ContainsValue(entity))
            {
                return tileEntityMap.FirstOrDefault(x => x.Value == entity).Key;
            }
            return null;
        }

        public Entity GetEntity(Tile tile)
        {
            if (tile == null)
            {
                FSLogger.Exception(new Exception("entity is null"), nameof(GetEntity));
                return null;
            }
            if (tileEntityMap.ContainsKey(tile))
            {
                return tileEntityMap[tile];
            }
            return null;
        }

        /// <summary>
        /// Scans every tile for a matching ID. With a parentID, each candidate's parent is found
        /// through GetParent, which scans every child list, so the cost grows with tiles times
        /// parents. The found flag, set inside the predicate, tells a real match from
        /// FirstOrDefault's default pair. The root has no parent, so it matches only when parentID
        /// is blank.
        /// </summary>
        public Tile GetTile(string ID, string parentID = null)
        {
            if (string.IsNullOrWhiteSpace(ID))
            {
                FSLogger.Exception(new Exception("ID is null"), nameof(GetTile));
                return null;
            }


            bool found = false;
            if (string.IsNullOrWhiteSpace(parentID))
            {
                var result = tileEntityMap.FirstOrDefault(x => {
                    if (x.Key.ID == ID)
                        return found = true;
                    else return false;
                });
                if (found)
                {
                    return result.Key;
                }
            }
            else
            {
                var result = tileEntityMap.FirstOrDefault(x => {
                    if (x.Key.ID == ID)
                        if (GetParent(x.Key)?.ID == parentID)
                            return found = true;
                    return false;
                });
                if (found)
                {
                    return result.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// grandParentDepth is the number of steps up passed to GetParent(tile, depth): 1 is the
        /// parent, 2 the grandparent. For example, ID "a", no parentID, grandParentID "g" and depth
        /// 2 return the tile "a" whose parent's parent has ID "g".
        /// </summary>
        public Tile GetTile(string ID, string parentID, string grandParentID, int grandParentDepth)
        {
            if (string.IsNullOrWhiteSpace(grandParentID))
            {
                return GetTile(ID, parentID);
            }

            if (string.IsNullOrWhiteSpace(ID))
            {
                FSLogger.Exception(new Exception("ID is null"), nameof(GetTile));
                return null;
            }


            bool found = false;
            if (string.IsNullOrWhiteSpace(parentID))
            {
                var result = tileEntityMap.FirstOrDefault(x => {
                    if (x.Key.ID == ID)
                        if (GetParent(x.Key, grandParentDepth)?.ID == grandParentID)
                            return found = true;
                    return false;
                });
                if (found)
                {
                    return result.Key;
                }
            }
            else
            {
                var result = tileEntityMap.FirstOrDefault(x => {
                    if (x.Key.ID == ID)
                        if (GetParent(x.Key)?.ID == parentID)
                            if (GetParent(x.Key, grandParentDepth)?.ID == grandParentID)
                                return found = true;
                    return false;
                });
                if (found)
                {
                    return result.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// With a null parent, only the RootID entity is filled, mapped and made root. Any other
        /// entity still gets a new tile back, but that tile is neither filled nor stored.
        /// </summary>
        public override Tile AddItem(Entity parent, Entity entity, bool tryNotify = true)
        {
            if (entity == null)
            {
                FSLogger.ErrorC($"Error: parameter entity is null!");
                return null;
            }
            FSLogger.InfoC($"AddItem {entity.ID}, parent = {((parent == null) ? "parent is null" : parent.ID)}, force = {((tryNotify) ? "TRUE" : "FALSE")}");

            // The new tile gets OnTileImageExistError so it can ask for its own refill when an
            // image is missing.
            Tile tileObj = new Tile(OnTileImageExistError);
            if (parent == null)
            {
                if (entity.ID == RootID)
                {
                    Tile.FillTile(tileObj, entity, RegisterUnloadedUrl);
                    tileEntityMap[tileObj] = entity;
                    root = tileObj;
                }
                return tileObj;
            }

            // The parent must already have a tile, so parents have to be added before their
            // children.
            Tile parentTile = GetTile(parent);
            if (parentTile == null)
            {
                FSLogger.ErrorC($"parentTile is null");
                return null;
            }
            if (!tileChildrenMap.ContainsKey(parentTile))
            {
                tileChildrenMap[parentTile] = new List<Tile>();
            }

            Tile.FillTile(tileObj, entity, RegisterUnloadedUrl);
            // New children are appended, so they appear last under their parent.
            tileChildrenMap[parentTile].Add(tileObj);
            tileEntityMap[tileObj] = entity;
            if (tileEntityMap.ContainsKey(parentTile) && tryNotify)
            {
                FSLogger.DebugC("TryNotifyDataChanged AddItem");
                TryNotifyDataChanged(parentTile);
            }
            else if (tryNotify)
            {
                FSLogger.ErrorC($"Error: entityTileMap is not contains [{parent.ID}] / child : [{entity.ID}]");
            }
            return tileObj;
        }

        /// <summary>
        /// Batch form of AddItem that sends one notification for the whole batch. A null ChildList
        /// throws when its Count is read. An empty list logs and returns without creating a child
        /// list entry, and the children keep the list's order.
        /// </summary>
        public void AddItems(Entity parent, List<Entity> ChildList, bool tryNotify = true)
        {
            Tile parentTile = GetTile(parent);
            if (parentTile == null)
            {
                FSLogger.ErrorC($"parentTile is null");
                return;
            }
            if (ChildList.Count <= 0)
            {
                FSLogger.ErrorC($"child.Count[{ChildList.Count}]");
                return;
            }
            if (!tileChildrenMap.ContainsKey(parentTile))
            {
                tileChildrenMap[parentTile] = new List<Tile>();
            }
            for (int i = 0; i < ChildList.Count; ++i)
            {
                Tile tileObj = new Tile(OnTileImageExistError);
                Tile.FillTile(tileObj, ChildList[i], RegisterUnloadedUrl);
                tileChildrenMap[parentTile].Add(tileObj);
                tileEntityMap[tileObj] = ChildList[i];
            }
            if (tryNotify)
            {
                TryNotifyDataChanged(parentTile);
            }
        }

        /// <summary>
        /// The parent argument is used only for logging; the real parent is looked up in the tree.
        /// The subtree is cleared first, then the tile leaves its parent's list and the map. A root
        /// tile has no parent, so its descendants are removed but the root itself stays mapped, and
        /// the notification goes to root.
        /// </summary>
        public override void RemoveItem(Entity parent, Entity entity, bool tryNotify = true)
        {
            if (entity == null || !tileEntityMap.ContainsValue(entity))
            {
                FSLogger.ErrorC($"Error: parameter entity is null!");
                return;
            }
            FSLogger.DebugC($"RemoveItem {entity.ID}, parent = {((parent == null) ? "parent is null" : parent.ID)}, force = {((tryNotify) ? "TRUE" : "FALSE")}");

            Tile tileObj = GetTile(entity);
            if (tileObj != null)
            {
                Tile tile = GetParent(tileObj);
                // Drops only the descendants' mappings and this tile's own child list; the tile's
                // slot in its parent's list is handled below.
                RemoveChild(tileObj);
                if (tile is not null)
                {
                    // tile came from scanning tileChildrenMap, so the indexer finds the key.
                    var childrenLst = tileChildrenMap[tile];
                    if (childrenLst.Remove(tileObj))
                    {
                        imageUpdateManager.Remove(tileEntityMap[tileObj]);
                        tileEntityMap.Remove(tileObj);
                    }
                }
                if (tryNotify)
                {
                    TryNotifyDataChanged(tile ?? root);
                }
                // The parent's Remove callback runs after the model and the notification are
                // already updated.
                tile?.Remove?.Invoke(entity);
            }
        }

        /// <summary>
        /// Depth-first: each child's subtree is cleared before the child's own mapping and image
        /// registration are removed. The tile passed in keeps its own mapping; only its child list
        /// entry goes. Recursion removes other dictionary keys, but the list being iterated is
        /// never changed.
        /// </summary>
        public void RemoveChild(Tile parent)
        {
            if (parent != null && tileChildrenMap.ContainsKey(parent))
            {
                foreach (Tile child in tileChildrenMap[parent])
                {
                    if (child != null)
                    {
                        FSLogger.DebugC($"RemoveItem {child.ID}");
                        RemoveChild(child);
                        if (tileEntityMap.ContainsKey(child))
                        {
                            imageUpdateManager.Remove(tileEntityMap[child]);
                            tileEntityMap.Remove(child);
                        }
                    }
                }
                if (tileChildrenMap.ContainsKey(parent))
                {
                    tileChildrenMap.Remove(parent);
                }
            }
        }

        public void TryNotifyDataChanged(Tile parent)
        {
            FSLogger.DebugC($"TryNotifyDataChanged - {((parent == null) ? "parent is null" : parent.ID)}");
            // A null parent is allowed and is queued like any tile.
            notifyChangedTiles.Add(parent);
            NotifyDataChanged();
        }

        private void NotifyDataChanged()
        {
            using (new CheckTime("NotifyDataChanged"))
            {
                if (!uiUpdateEnabled)
                {
                    FSLogger.DebugC($"skip - uiUpdateEnabled is false.");
                    return;
                }
                // Copy and clear before notifying, so tiles queued by handlers during Notify wait
                // for the next flush instead of changing the set mid-loop.
                var changedTileArray = notifyChangedTiles.ToArray();
                notifyChangedTiles.Clear();
                foreach (var tile in changedTileArray)
                {
                    // One event per distinct queued tile; HashSet gives no ordering guarantee.
                    Notify(new PageModelEventArgs(PageEventArgs.PageEventType.ModelDataChanged, null, null, null, null, tile));
                }
            }
        }



        /// <summary>
        /// Refills the existing tile in place, so references to it stay valid; replace is used only
        /// in the log. curr came from tileEntityMap, so the branch below stores the same entity
        /// again. A root tile has no parent, so it is refilled but no notification is queued.
        /// </summary>
        public override Tile UpdateItem(Entity entity, Entity replace = null)
        {
            if (entity == null)
            {
                FSLogger.DebugC($"Error: parameter entity is null!");
                return null;
            }
            FSLogger.DebugC($"id = {entity.ID}, replace id = {((replace != null) ? replace.ID : "id is null")}");

            Tile curr = GetTile(entity);
            if (curr == null)
            {
                FSLogger.DebugC($"Error: parameter curr is null!");
                return null;
            }
            Tile.FillTile(curr, entity, RegisterUnloadedUrl);

            if (tileEntityMap.ContainsKey(curr))
            {
                tileEntityMap[curr] = entity;
            }
            else
            {
                FSLogger.ErrorC($"Error: entityTileMap is not contains [{entity.ID}]");
                return null;
            }

            Tile parent = GetParent(curr);
            if (parent is not null)
            {
                TryNotifyDataChanged(parent);
            }
            else
            {
                FSLogger.ErrorC($"Error: entityTileMap is not contains [{parent?.ID}] / child : [{entity?.ID}]");
            }

            FSLogger.DebugC($"return, type = {curr.CurrentElement?.Type}");
            return curr;
        }
        /// <summary>
        /// Same refill as the other overload, but the parent is looked up and notified only when
        /// tryNotify is true.
        /// </summary>
        public override Tile UpdateItem(Entity entity, bool tryNotify)
        {
            if (entity == null)
            {
                FSLogger.DebugC($"Error: parameter entity is null!");
                return null;
            }
            FSLogger.DebugC($"id = {entity.ID}, replace id = {(tryNotify ? "T" : "F")}");

            Tile curr = GetTile(entity);
            if (curr == null)
            {
                FSLogger.DebugC($"Error: parameter curr is null!");
                return null;
            }
            Tile.FillTile(curr, entity, RegisterUnloadedUrl);

            if (tileEntityMap.ContainsKey(curr))
            {
                tileEntityMap[curr] = entity;
            }
            else
            {
                FSLogger.ErrorC($"Error: entityTileMap is not contains [{entity.ID}]");
                return null;
            }

            if (tryNotify)
            {
                Tile parent = GetParent(curr);
                if (parent is null)
                {
                    FSLogger.ErrorC($"Error: entityTileMap is not contains [{parent?.ID}] / child : [{entity?.ID}]");
                }
                else
                {
                    TryNotifyDataChanged(parent);
                }
            }

            FSLogger.DebugC($"return, type = {curr.CurrentElement?.Type}");
            return curr;
        }

        /// <summary>
        /// previous is the sibling after which curr is placed; null means the front. Example:
        /// [A,B,C,D], move A after C: prevPos 0, position IndexOf(C)+1 = 3, lowered to 2 because
        /// removing A shifts later items, giving [B,C,A,D]. Moving D with null previous: prevPos 3,
        /// position 0, giving [D,A,B,C].
        /// </summary>
        public override bool MoveItem(Tile parent, Tile previous, Tile curr)
        {
            FSLogger.DebugC($"parent = {parent?.ID}, previous = {previous?.ID}, id = {curr?.ID}");
            if (parent == null || curr == null)
            {
                FSLogger.ErrorC($"parent & curr are NULL!");
                return false;
            }
            // Placing a tile after itself would leave the order unchanged.
            if (previous == curr)
            {
                FSLogger.ErrorC($"Skip move because same list even after move");
                return false;
            }

            if (parent != GetParent(curr) || (previous != null && parent != GetParent(previous)))
            {
                FSLogger.DebugC($"Moving between different groups is not supported.");
                return false;
            }
            int prevPos = tileChildrenMap[parent].IndexOf(curr);
            int position = previous == null ? 0 : tileChildrenMap[parent].IndexOf(previous) + 1;
            position = position > prevPos ? position - 1 : position;
            tileChildrenMap[parent].Remove(curr);
            tileChildrenMap[parent].Insert(position, curr);
            TryNotifyDataChanged(parent);
            // The parent's Move callback gets the old and new indices after the notification is
            // queued.
            parent.Move?.Invoke(prevPos, position);
            FSLogger.DebugC("Done  from:" + prevPos + " to:" + position);
            return true;
        }

        /// <summary>
        /// Walks up depth steps. A depth of 0 or less returns null, and running past the top of the
        /// tree also returns null. Example: depth 2 from a leaf goes leaf to parent to grandparent.
        /// </summary>
        public Tile GetParent(Tile tile, int depth)
        {
            Tile parentTile = null;
            while (0 <= --depth)
            {
                if (tile == null)
                {
                    return null;
                }
                parentTile = GetParent(tile);
                tile = parentTile;
            }
            return parentTile;
        }

        /// <summary>
        /// Scans every child list. A tile found in none (the root or a removed tile) gives null; if
        /// it is in several lists, the first found wins.
        /// </summary>
        private Tile GetParent(Tile tile)
        {
            foreach (var item in tileChildrenMap)
            {
                if (item.Value.Contains(tile))
                {
                    return item.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// A tile calls this when one of its images is missing. Still-mapped tiles are refilled
        /// through UpdateItem, and removed tiles are only logged.
        /// </summary>
        private void OnTileImageExistError(Tile tile)
        {
            FSLogger.DebugC($"Request deal with image exist error of tile {tile.ID}");
            if (tileEntityMap.ContainsKey(tile))
            {
                FSLogger.DebugC($"Some image resource used by this tile is not existed!");
                UpdateItem(tileEntityMap[tile]);
            }
            else
            {
                FSLogger.ErrorC($"This tile has been removed!");
            }
        }

        private void OnTileUpdateNecessary(Entity entity)
        {
            FSLogger.DebugC($"Request update of tile {entity?.ID}");
            // A null entity just makes UpdateItem log and return null.
            UpdateItem(entity);
        }

        public override void NotifyDownloadDone(string url)
        {
            FSLogger.DebugC($"NotifyDownloadDone {url}");
            // Forwards the URL to imageUpdateManager, the same object that receives unloaded URLs
            // from RegisterUnloadedUrl.
            imageUpdateManager.NotifyUrlUpdate(url);
        }

        /// <summary>
        /// Its property names match the JSON keys read by GetDefaultFocus and GetRuntimeFocus,
        /// which read them through JsonMap instead.
        /// </summary>
        class PriorityExtension
        {
            public string runtime_focus { get; set; }
            public string default_focus { get; set; }
        }

        /// <summary>
        /// GetDefaultFocus returns null when parent has no child list yet, such as a root with no
        /// children.
        /// </summary>
        private Tile GetDefaultFocus(Tile parent)
        {
            // Null also results when the UI extension is missing, the key is empty, or no child
            // has that ID.
            if (parent?.CurrentElement?.UiExtensionObject == null)
            {
                FSLogger.ErrorC($"UIJson is null");
                return null;
            }
            JsonMap jsonMap = new JsonMap();
            jsonMap.Parse(parent.CurrentElement.UiExtensionObject);
            string defaultFocus = jsonMap.GetValueStr(jsonMap.GetNode("default_focus"));
            Tile ret = null;
            if (!String.IsNullOrEmpty(defaultFocus) && tileChildrenMap.ContainsKey(parent))
            {
                ret = tileChildrenMap[parent].Find(e => e.ID == defaultFocus);
            }
            jsonMap.Dispose();
            return ret;
        }

        /// <summary>
        /// With a null parent the root is used, and checkDefault applies only on that path. Runtime
        /// focus is tried next, then the child with the highest Priority. The strict comparison
        /// keeps the first of tied children: priorities [2,5,5] pick the second child. maxPriority
        /// starts at -1, so a parent whose children all have negative priority gives null.
        /// </summary>
        public Tile FindFocusPriorityChild(Tile parent = null, bool checkDefault = false)
        {
            Tile ret = null;
            if (parent == null)
            {
                parent = root;
                if (parent == null)
                {
                    FSLogger.ErrorC($"root is null!");
                    return null;
                }
                if (checkDefault)
                {
                    ret = GetDefaultFocus(parent);
                    if (ret != null)
                    {
                        return ret;
                    }
                }
            }

            bool runtimMismatched;
            // The out flag is true whenever the file check inside GetRuntimeFocusPriority found
            // its file. Then that result is final, null included, and the priority fallback is
            // skipped.
            ret = GetRuntimeFocusPriority(parent, out runtimMismatched);
            if (ret != null || runtimMismatched)
            {
                return ret;
            }

            int maxPriority = -1;
            if (tileChildrenMap.ContainsKey(parent))
            {
                foreach (var child in tileChildrenMap[parent])
                {
                    int priority = GetDefaultFocusPriority(child);
                    if (maxPriority < priority)
                    {
                        maxPriority = priority;
                        ret = child;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns up to three children in descending priority. OrderByDescending is stable, so
        /// ties keep list order: priorities [1,4,4,2] give the second, third and fourth children.
        /// With no root or no child list, the result is an empty list.
        /// </summary>
        public List<Tile> FindFocusPriorityChildList(Tile parent = null)
        {
            List<Tile> ret = new List<Tile>();
            if (parent == null)
            {
                parent = root;
            }

            if (parent != null && tileChildrenMap.ContainsKey(parent))
            {
                ret = tileChildrenMap[parent]?.OrderByDescending(child => GetDefaultFocusPriority(child))
                    .Take(3).ToList();
            }
            return ret;
        }

        private int GetDefaultFocusPriority(Tile tile)
        {
            // A tile or element that is missing counts as priority 0.
            if (tile?.CurrentElement == null)
            {
                FSLogger.ErrorC($"UIJson is null");
                return 0;
            }

            int priority = tile.CurrentElement.Priority;
            FSLogger.InfoC($"{tile.ID}'s priority: {priority}");
            return priority;
        }

        /// <summary>
        /// Runtime focus comes from the file-and-socket path when its file exists, and otherwise
        /// from the parent's UI extension JSON. The out flag tells the caller the first path ran.
        /// If the socket call fails after storing an empty string, runtimeFocus is "" and not null,
        /// so the JSON fallback is skipped and null is returned.
        /// </summary>
        private Tile GetRuntimeFocusPriority(Tile parent, out bool socket)
        {
            socket = false;
            string runtimeFocus = null;

            if (File.Exists("/tmp/home_socket_category"))
            {
                FSLogger.DebugC($"Get runtimeFocus from Socket");
                socket = true;
                string home_socket_category = null;
                try
                {
                    using (Stream fileStream = File.Open("/tmp/home_socket_category", FileMode.Open))
                    using (BinaryReader binaryReader = new BinaryReader(fileStream))
                    {
                        // BinaryReader.ReadString reads a length prefix followed by UTF-8 bytes. A
                        // read failure is logged and leaves the value null.
                        home_socket_category = binaryReader.ReadString();
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC($"Message:{e.Message}");
                }
                FSLogger.DebugC($"home_socket_category. [{home_socket_category}]");
                if (home_socket_category != "1")
                {
                    // Without this second file the method returns null at once. Because socket is
                    // already true, the caller then gives up without a priority fallback.
                    if (!File.Exists("/tmp/firstscreen_done"))
                    {
                        FSLogger.ErrorC($"home-sidebar & /tmp/firstscreen_done are not ready (home_socket_category: {home_socket_category})");
                        return null;
                    }
                    FSLogger.ErrorC($"home-sidebar Category is not ready");
                }
                else if (!Singleton<SocketClient>.GetInstance().GetWantToFocusID("com.quavilor.tv.home.sidebar", out runtimeFocus) || string.IsNullOrEmpty(runtimeFocus))
                {
                    // The configuration value is only read for the log message.
                    Vconf.GetInt("memory/eden/share_firstscreen_done", out int result);
                    FSLogger.ErrorC($"Failed to get focus id by socket. (share_firstscreen_done: {result})");
                }
            }
            if (runtimeFocus == null)
            {
                runtimeFocus = GetRuntimeFocus(parent);
            }

            // A parent with no child list yields null even when a focus ID is known.
            if (!tileChildrenMap.ContainsKey(parent))
            {
                FSLogger.ErrorC($"entityMap is not contain {parent.ID}");
                return null;
            }
            else if (!string.IsNullOrEmpty(runtimeFocus))
            {
                FSLogger.InfoC($"runtimeFocus: {runtimeFocus}");
                Tile ret = null;
                // Find returns the first child with that ID, or null when the named child is
                // absent.
                ret = tileChildrenMap[parent].Find(e => e.ID == runtimeFocus);
                FSLogger.InfoC($"category priority: {ret?.ID}");
                return ret;
            }
            else
            {
                FSLogger.ErrorC($"There is no runtimeFocus  {parent.ID}");
                return null;
            }
        }

        private string GetRuntimeFocus(Tile tile)
        {
            FSLogger.DebugC($"Get runtimeFocus from DB");

            // Returns an empty string, not null, so the caller treats it as having no runtime
            // focus.
            if (tile?.CurrentElement?.UiExtensionObject == null)
            {
                FSLogger.ErrorC($"UIJson is null");
                return "";
            }
            var jsonMap = new JsonMap();
            jsonMap.Parse(tile.CurrentElement.UiExtensionObject);

            var runtimeFocus = jsonMap.GetValueStr(jsonMap.GetNode("runtime_focus"));
            jsonMap.Dispose();
            return runtimeFocus;
        }

        public virtual ListViewModel GetViewModel()
        {
            return null;
        }

        /// <summary>
        /// The stored list itself is returned, so later model changes show through it. A parent
        /// with no children gets a fresh empty list.
        /// </summary>
        public override IReadOnlyList<Tile> GetChildren(Tile parent)
        {
            List<Tile> tileList = tileChildrenMap.GetOrDefault(parent);
            FSLogger.DebugC($"tileList {tileList?.Count ?? 0}");
            return tileList ?? new List<Tile>();
        }

        public void OnItemClick(Tile tile)
        {
            if (tile == null) return;
            // A tile without a Selected handler is ignored.
            tile.Selected?.Invoke();
        }

        private void RegisterUnloadedUrl(Entity entity, List<string> unloadedUrls)
        {
            // The list is cleared after it is handed over, so the caller's list is empty on
            // return.
            imageUpdateManager.RegisterUrls(entity, unloadedUrls);
            unloadedUrls?.Clear();
        }


        /// <summary>
        /// Replaces the list only for a parent that already has one. The caller's list object is
        /// stored directly, so later AddItem or MoveItem edits change it too. tileEntityMap is left
        /// untouched, while GetParent follows the new list.
        /// </summary>
        public void UpdateTileMap(Tile tile, List<Tile> childList)
        {
            FSLogger.InfoC($"UpdateTileMap[{tile?.ID}] - [{childList?.Count ?? 0}]");
            if (tile is not null && tileChildrenMap.ContainsKey(tile))
            {
                tileChildrenMap[tile] = childList;
            }
        }

        /// <summary>
        /// Ignores its arguments and returns null; tiles are created only by the other AddItem
        /// overload and by AddItems.
        /// </summary>
        public override Tile AddItem(Entity parent, Entity entity, List<string> childList, bool force = false)
        {
            return null;
        }

        /// <summary>
        /// Does nothing in this model.
        /// </summary>
        public override void UpdateChild(Entity entity, List<string> childList)
        {
            return;
        }

        /// <summary>
        /// Returns null for any tile; use GetEntity to look up the mapped entity.
        /// </summary>
        public override Entity MapEntity(Tile tileObj)
        {
            return null;
        }
    }
}
