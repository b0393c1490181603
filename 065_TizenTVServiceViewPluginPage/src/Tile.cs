/*
 * Mirrors an Entity as a view tile: the static FillTile copies the entity's ids, visibility and
 * parent, wraps its current element in a new TileElement, works out expiry, and subscribes to that
 * element's unloaded-URL notice. It then calls the instance FillTile, which binds the Show, Hide,
 * Focused, Unfocused, Selected and Move closures over that entity. Each closure takes one of two
 * routes. When the element does not support VP, it sends IPC or socket messages keyed by the
 * CompCSFS UID and BPID. Otherwise it calls the entity's own handlers, guarded by EntityObserver
 * pre- and post-conditions and often queued through FSEventManager. Clear, also run by the
 * finalizer, drops every handler and detaches from the element, so a refill must unsubscribe the
 * old element before replacing it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class Tile
    {
        /// <summary>
        /// Copied from the entity by the static FillTile and reset to null by Clear; ToString falls
        /// back to a fixed text while ID is null.
        /// </summary>
        public string ID { get; set; }
        public string ClassID { get; set; }
        public string InstanceID { get; set; }

        /// <summary>
        /// Starts at 0; each fill from an entity raises it.
        /// </summary>
        public long Version { get; set; } = 0;

        public bool Dummy { get; set; } = false;
        /// <summary>
        /// Visible, NoImage, LoadError and Expired together decide IsVisible; within this class
        /// only Visible and Expired are written, from the entity and from its element's expiry.
        /// </summary>
        public bool Visible { get; set; } = false;
        public bool NoImage { get; set; } = false;
        public bool LoadError { get; set; } = false;
        public bool Expired { get; set; } = false;

        public delegate void DelegateTileNoParam();
        public delegate void DelegateTileParamMoveInfo(int from, int to);
        public delegate void DelegateTileRemoveInfo(Entity child);

        public Entity ViewPluginEntity { get; set; } = null;

        public Entity Parent { get; set; } = null;
        /// <summary>
        /// Show and Hide are events, but FillTile assigns them with "=", so each fill replaces any
        /// handler added earlier instead of adding to it.
        /// </summary>
        public event DelegateTileNoParam Show = null;
        public event DelegateTileNoParam Hide = null;
        /// <summary>
        /// FillTile overwrites Focused, Unfocused, Selected and Move on every fill; Prepare and
        /// Remove are only reset by Clear here.
        /// </summary>
        public DelegateTileNoParam Focused = null;
        public DelegateTileNoParam Unfocused = null;
        public DelegateTileNoParam Selected = null;
        public DelegateTileNoParam Prepare = null;
        public DelegateTileParamMoveInfo Move = null;
        public DelegateTileRemoveInfo Remove = null;

        /// <summary>
        /// While set, the tile is subscribed to this element's NotifyUnloadedURL, so it must be
        /// unsubscribed before the element is replaced or cleared.
        /// </summary>
        public TileElement CurrentElement { get; set; } = null;

        /// <summary>
        /// Called by InvokeImageError with this tile; the parameterless constructor leaves it null.
        /// </summary>
        private Action<Tile> OnImageExistError = null;

        public Tile(Action<Tile> imageExistErrorHandler)
        {
            OnImageExistError = imageExistErrorHandler;
        }

        /// <summary>
        /// A tile without an image error handler (a placeholder).
        /// </summary>
        public Tile() : this(null)
        {
        }

        /// <summary>
        /// Fills the tile from the entity: its ids, visibility and parent, a new element from the entity's current
        /// element (with the entity's UID and BPID when it is a CompCSFS), its expiry, the handler that hears the
        /// element's unloaded image addresses, and the entity's event handlers.
        /// </summary>
        public static void FillTile(Tile tile, Entity entity, Action<Entity, List<string>> registerUnloadedUrl)
        {
            // Detach from the previous element first, so that it can no longer forward unloaded
            // URLs to this tile after the refill.
            if (tile.CurrentElement != null)
            {
                tile.CurrentElement.NotifyUnloadedURL -= tile.NotifyUnLoadedURL;
            }

            tile.ID = entity.ID;
            tile.ClassID = entity.ClassID;
            tile.InstanceID = entity.InstanceID;
            tile.Visible = entity.Visible;
            tile.Parent = entity.Parent;
            tile.ViewPluginEntity = entity;
            // Each fill adds one, e.g. 0 becomes 1 on the first fill and 2 on a refill, which lets
            // holders tell that the tile was refilled.
            tile.Version++;

            TileElement element = null;
            // With no current element on the entity, the tile gets a null element and Expired
            // keeps whatever value it had before.
            if (entity.CurrentElement != null)
            {
                CompCSFS csfs = entity as CompCSFS;
                // Only a CompCSFS entity passes its UID and BPID on to the element.
                element = (csfs != null)
                    ? new TileElement(entity.CurrentElement, entity.Elements, csfs.UID, csfs.BPID)
                    : new TileElement(entity.CurrentElement, entity.Elements);
                element.NotifyUnloadedURL += tile.NotifyUnLoadedURL;
                // Expired only when the element hides expired items and its expiry time lies
                // before the current UTC; an unparsable time also counts as expired.
                tile.Expired = element.HidesExpiredItem && IsExpiredItem(element.ExpireTime);
            }
            tile.CurrentElement = element;
            // Assigning replaces any earlier subscriber, so exactly this callback receives the
            // entity and the URLs forwarded by NotifyUnLoadedURL.
            tile.RegisterUnloadedUrl = registerUnloadedUrl;

            // Binds the event closures over this entity; it must run after CurrentElement is set,
            // because the focus, unfocus and select guards read tile.CurrentElement when they
            // fire.
            tile.FillTile(entity, element, FSLogger.CurrentUTC());
        }
        
        /// <summary>
        /// Runs Clear on finalization, releasing the closures that capture the entity and detaching
        /// from the element.
        /// </summary>
        ~Tile()
        {
            Clear();
        }

        /// \brief Whether this tile is displayable or not.
        ///
        /// \return true - displayable, otherwise false
        public bool IsVisible()
        {
            // A tile flagged Visible is still hidden if any of LoadError, NoImage or Expired is
            // true, e.g. Visible with Expired set returns false.
            return (Visible && !LoadError && !NoImage && !Expired);
        }

        /// \brief Clear member variables.
        public void Clear()
        {
            // Nulling the delegates drops the closures built by FillTile, and with them their
            // captured entity.
            Focused = null;
            Unfocused = null;
            Selected = null;
            Prepare = null;
            Show = null;
            Hide = null;
            Move = null;
            Remove = null;
            ID = null;
            ClassID = null;
            InstanceID = null;
            ViewPluginEntity = null;

            RegisterUnloadedUrl = null;
            // Unsubscribe before clearing, so the cleared element keeps no link back to this tile.
            if (CurrentElement != null)
            {
                CurrentElement.NotifyUnloadedURL -= NotifyUnLoadedURL;
            }

            CurrentElement?.Clear();
            CurrentElement = null;
        }

        /// \brief Invoke focused event of tile.
        public void InvokeFocused() 
        { 
            // The shared focused-tile record is updated before the handler runs, so the handler
            // already sees this tile as focused.
            CurrentState.FocusedTile = this;
            Focused?.Invoke(); 
        }

        /// \brief Invoke unfocused event of tile.
        public void InvokeUnfocused() { Unfocused?.Invoke(); }
        public void InvokeShow() { Show?.Invoke(); }
        public void InvokeHide() { Hide?.Invoke(); }
        /// <summary>
        /// The argument is ignored; the handler given to the constructor receives this tile.
        /// </summary>
        public void InvokeImageError(object obj) 
        { 
            OnImageExistError(this);
        }

        public override string ToString()
        {
            return (ID == null) ? "ID is null" : ID;
        }

        /// <summary>
        /// Matches any ID containing the lowercase substring "ad", e.g. "head" or "road".
        /// </summary>
        private bool IsAdTile(string tileID)
        {
            if (tileID != null && tileID.Contains("ad"))
            {
                return true;
            }

            return false;
        }

        internal event Action<Entity, List<string>> RegisterUnloadedUrl;
        /// <summary>
        /// Forwards only when an entity is bound and the list has at least one URL; a null list
        /// gives a null count, which fails the test.
        /// </summary>
        private void NotifyUnLoadedURL(List<string> unloadedURL)
        {
            if (ViewPluginEntity != null && unloadedURL?.Count > 0)
            {
                FSLogger.DebugC("[%s1] NotifyUnLoadedURL", ID);
                RegisterUnloadedUrl?.Invoke(ViewPluginEntity, unloadedURL);
            }
        }

        /// <summary>
        /// True when the ID contains any of the four fixed substrings; blank or null IDs return
        /// false before the list is built.
        /// </summary>
        private static bool IsAdTileID(string tileID)
        {
            if (string.IsNullOrWhiteSpace(tileID))
            {
                return false;
            }

            List<string> IDs = new List<string> { "s/ads", "d/topbanner.adlayer.preview", "d/sponsoredrow.layer.preview", "d/gamehome.adlayer.tile" };
            foreach (var item in IDs)
            {
                if (tileID.Contains(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Treats the text as whole seconds compared against FSLogger.CurrentUTC. For example,
        /// "100" against a current value of 200 is expired, and "300" is not. A parse or overflow
        /// failure is logged and reported as expired, while a blank value is reported as not
        /// expired.
        /// </summary>
        private static bool IsExpiredItem(string time)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(time))
                {
                    return false;
                }

                // NumberStyles.Any with the invariant culture also accepts forms such as
                // surrounding spaces or "1,000" (read as 1000).
                int expireTime = int.Parse(time, NumberStyles.Any, CultureInfo.InvariantCulture);
                int current = FSLogger.CurrentUTC();

                FSLogger.InfoC("expireTime = %d1, CurrentUTC = %d2", expireTime, current);
                if (expireTime < current)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return true;
            }

            return false;
        }

        /// \brief Fill tile data with items of data source
        ///
        /// \param item TileElement instance for set up tile with data
        /// \param startTime The time which tile is made.
        public void FillTile(Entity entity, TileElement item, int startTime)
        {
            // Decided once at fill time: the IPC route is taken when there is no entity, no
            // current element, or an element without VP support.
            bool usingBuisinessProcess = (entity == null || entity.CurrentElement == null || !entity.CurrentElement.SupportVP);
            // Captured by the closures below so they read the tile's current ID and element when
            // they fire, not at bind time.
            Tile tile = this;
            FSLogger.DebugC("RequestImage id [%s1] cid [%s2] iid [%s3]", ID, ClassID, InstanceID);

            // Ignored when the entity has lost its current element; otherwise the move is queued,
            // and the queued step sends it over IPC only for a CompCSFS entity.
            Move = delegate (int from, int to)
            {
                FSLogger.DebugC("RequestMove : %d1, %d2", from, to);
                if (entity.CurrentElement == null)
                    return;
                FSEventManager.Send(
                    delegate (FSEventManager.Object o)
                    {
                        CompCSFS viewPluginEntity = entity as CompCSFS;
                        if (viewPluginEntity != null)
                        {
                            Singleton<IPCManager>.GetInstance().SendOnMove(viewPluginEntity.UID, viewPluginEntity.BPID, from, to);
                        }
                    }
                );
            };

            // On the IPC route, SHOW is sent only when the tile has a non-blank ID and the entity
            // is a CompCSFS. On the other route, a true precondition skips the call. Otherwise
            // entity.OnShow is queued and the postcondition is set once Send returns.
            Show = delegate
            {
                if (entity.CurrentElement == null)
                    return;
                if (usingBuisinessProcess)
                {
                    if (!string.IsNullOrWhiteSpace(tile?.ID))
                    {
                        var viewPluginEntity = entity as CompCSFS;
                        if (viewPluginEntity != null)
                        {
                            Singleton<IPCManager>.GetInstance().SendEvent(IPCEvent.SHOW, viewPluginEntity.UID, viewPluginEntity.BPID);
                        }
                    }
                }
                else
                {
                    // A true result means the observer blocks this show, and nothing is sent or
                    // recorded.
                    if (Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnElementShow, entity.CurrentElement))
                    {
                        return;
                    }
                    FSEventManager.Send(
                        (FSEventManager.Object o) =>
                        {
                            if (entity == null)
                            {
                                FSLogger.ErrorC("Skip OnShow");
                                return;
                            }
                            entity.OnShow();
                        }
                    );
                    Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnElementShow, entity.CurrentElement);
                }
            };

            // Mirrors Show with HIDE, except that on the entity route OnHide is called directly
            // rather than queued through FSEventManager.
            Hide = delegate
            {
                if (entity.CurrentElement == null)
                    return;
                if (usingBuisinessProcess)
                {
                    if (!string.IsNullOrWhiteSpace(tile?.ID))
                    {
                        var viewPluginEntity = entity as CompCSFS;
                        if (viewPluginEntity != null)
                        {
                            Singleton<IPCManager>.GetInstance().SendEvent(IPCEvent.HIDE, viewPluginEntity.UID, viewPluginEntity.BPID);
                        }
                    }
                }
                else
                {
                    if (Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnElementHide, entity.CurrentElement))
                    {
                        return;
                    }
                    entity.OnHide();
                    Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnElementHide, entity.CurrentElement);
                }
            };

            // Returns at once when both the entity and the tile hold a current element and the
            // tile's element supports VP; only then is the focus acted on.
            Focused = delegate
            {
                if ((entity.CurrentElement != null && tile.CurrentElement != null && tile.CurrentElement.SupportVP))
                {
                    return;
                }
                FSLogger.DebugC("tile.Focused");
                if (usingBuisinessProcess)
                {
                    var entityCsfs = entity as CompCSFS;
                    if (entityCsfs != null)
                    {
                        string tileTitle = null;
                        // The title comes from the "title" node of the element's UI JSON and stays
                        // null when there is no UI JSON.
                        if (entity.CurrentElement?.UIJson != null)
                        {
                            JsonMap tileUiJson = new JsonMap();
                            tileUiJson.Parse(entity.CurrentElement.UIJson);
                            //"title":"Studio Release"
                            JsonMapNode titleNode = (JsonMapNode)tileUiJson.GetNode("title");
                            tileTitle = tileUiJson.GetValueStr(titleNode);
                            tileUiJson.Dispose();
                        }

                        // The payload holds the entity id, the title and a fixed position of "0";
                        // it is written to the vconf key before FOCUSED is sent and disposed
                        // afterwards.
                        JsonMapPair param = new JsonMapPair();
                        param.Add("id", entity.ID);
                        param.Add("title", tileTitle);
                        param.Add("position", "0");

                        //Set dynamic boost value
                        Tizen.TV.System.Vconf.SetStringAsync("memory/boot/dyboost/eden_onfocus", param.ToJsonString());
                        Singleton<IPCManager>.GetInstance().SendEvent(IPCEvent.FOCUSED, entityCsfs.UID, entityCsfs.BPID);
                        param.Dispose();
                    }
                }
                else
                {
                    // A true precondition blocks the focus; otherwise OnFocused is queued with the
                    // entity's element and the postcondition is set.
                    if (Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnElementFocused, entity.CurrentElement))
                    {
                        return;
                    }
                    FSEventManager.Send(
                        (FSEventManager.Object o) =>
                        {
                            if (entity == null)
                            {
                                FSLogger.ErrorC("Skip OnFocused");
                                return;
                            }
                            entity.OnFocused(entity.CurrentElement);
                        }
                    );
                    Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnElementFocused, entity.CurrentElement);
                }
            };

            // Uses the same VP guard as Focused, then sends UNFOCUSED over IPC or queues
            // entity.OnUnfocused behind the observer conditions.
            Unfocused = delegate
            {
                if ((entity.CurrentElement != null && tile.CurrentElement != null && tile.CurrentElement.SupportVP))
                {
                    return;
                }
                FSLogger.DebugC("tile.Unfocused");
                if (usingBuisinessProcess)
                {
                    var entityCsfs = entity as CompCSFS;
                    if (entityCsfs != null)
                    {
                        Singleton<IPCManager>.GetInstance().SendEvent(IPCEvent.UNFOCUSED, entityCsfs.UID, entityCsfs.BPID);
                    }
                }
                else
                {
                    if (Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnElementUnfocused, entity.CurrentElement))
                    {
                        return;
                    }
                    FSEventManager.Send(
                        (FSEventManager.Object o) =>
                        {
                            if (entity == null)
                            {
                                FSLogger.ErrorC("Skip OnUnfocused");
                                return;
                            }
                            entity.OnUnfocused(entity.CurrentElement);
                        }
                    );
                    Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnElementUnfocused, entity.CurrentElement);
                }
            };

            // On the IPC route the element's "select_loading_time" picks the channel. A positive
            // value, e.g. 3, tries the socket first and falls back to IPC if the send reports
            // failure. A missing, zero or negative value goes straight to IPC.
            Selected = delegate
            {
                if ((entity.CurrentElement != null && tile.CurrentElement != null && tile.CurrentElement.SupportVP))
                {
                    return;
                }
                FSLogger.DebugC("tile.Selected");
                if (usingBuisinessProcess)
                {
                    var entityCsfs = entity as CompCSFS;
                    if (entityCsfs != null)
                    {
                        JsonMap jsonMap = new JsonMap();
                        jsonMap.Parse(entity?.CurrentElement?.UIJson);
                        JsonMapNode select_loading_timeNode 
                            = (JsonMapNode)jsonMap.GetNode("select_loading_time");
                        int? time = jsonMap.GetValueInt(select_loading_timeNode);
                        if (time != null && time > 0)
                        {
                            if (!Singleton<SocketClient>.GetInstance()
                                .SendOnSelected(entityCsfs.UID, entityCsfs.BPID, tile.ID))
                            {
                                FSLogger.ErrorC("Failed to send event by socket. Try IPC (%s1, %s2)",
                                    entityCsfs.UID, entityCsfs.BPID);
                                //viewer restarter applicantion 이 종료되지 않은 상황에 대한 보완
                                Singleton<IPCManager>.GetInstance().SendOnSelected(entityCsfs.UID, entityCsfs.BPID, tile.ID);
                            }
                            else
                            {
                                FSLogger.DebugC("Succeeded to send event by socket. (%s1, %s2)",
                                    entityCsfs.UID, entityCsfs.BPID);
                            }
                        }
                        else
                        {
                            Singleton<IPCManager>.GetInstance().SendOnSelected(entityCsfs.UID, entityCsfs.BPID, tile.ID);
                        }
                        // Disposed after either branch, once the selection has been sent.
                        jsonMap.Dispose();
                    }
                }
                else
                {
                    if (Singleton<EntityObserver>.GetInstance().CheckPreCondition(EntityEventType.OnElementSelected, entity.CurrentElement))
                    {
                        return;
                    }

                    // Unlike Show and Focused, OnSelected is called directly rather than queued,
                    // and the postcondition is set after it returns.
                    entity.OnSelected(entity.CurrentElement);
                    Singleton<EntityObserver>.GetInstance().SetPostCondition(EntityEventType.OnElementSelected, entity.CurrentElement);
                }
            };
        }
    }
}
