using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// The setting tiles the core gives the presentation: each setting layer entity added (<see cref="OnStart"/>),
    /// updated and moved, kept in the order it came (the original list) and in the list's groups (the editable
    /// tiles, then the edit tile), which the settings list shows once the tile has an element to show. While the
    /// quick settings are shown, the layers holding the tiles are told so (their tiles make their elements on that
    /// show, as 006's cached tiles do). While a list shows the groups
    /// (<see cref="ListBound"/>), a tile shown, hidden or moved goes to it through EventMgr (its bridge changes the
    /// groups); otherwise the groups are changed here. The list's focus, selection and moves go back to the entities.
    /// </summary>
    internal class EntityMgr
    {
        private static readonly EntityMgr instance = new EntityMgr();
        public static EntityMgr Instance => instance;

        private readonly List<EntityData> originalList = new List<EntityData>();
        private readonly Dictionary<string, Entity> dictionary = new Dictionary<string, Entity>();
        /// <summary>The parent (the node the core added it under) of every entity, by its id.</summary>
        private readonly Dictionary<string, Entity> parents = new Dictionary<string, Entity>();
        private readonly List<Entity> shownLayers = new List<Entity>();
        private bool uiShown = false;

        /// <summary>The list's groups: the editable tiles (<see cref="ResourceDef.EditableGroup"/>) and the edit tile.</summary>
        public List<List<EntityData>> DataGroups { get; } = new List<List<EntityData>> { new List<EntityData>(), new List<EntityData>() };

        /// <summary>A settings list shows the groups.</summary>
        public bool ListBound { get; set; }

        /// <summary>The entity whose tile has the focus.</summary>
        public Entity FocusedEntityId { get; private set; }

        private EntityMgr()
        {
            EventMgr.Instance.EntityFocusedEvent += OnEntityFocused;
            EventMgr.Instance.EntityUnFocusedEvent += entity => entity?.OnUnfocused(entity.CurrentElement);
            EventMgr.Instance.EntitySelectedEvent += entity => entity?.OnSelected(entity.CurrentElement);
            EventMgr.Instance.EntityMoveEvent += (entity, from, to) => { if (entity?.ID != null && parents.TryGetValue(entity.ID, out Entity layer) && layer is Component c) OnMove(c, entity, to); };
            EventMgr.Instance.UIShowEvent += OnUIShow;
            EventMgr.Instance.UIHideEvent += OnUIHide;
        }

        /// <summary>Every entity the core adds, by its id, with its parent (a tile's layer is shown while the UI is).</summary>
        public void OnCreateDictionary(Entity entity, object parent)
        {
            if (entity?.ID != null)
            {
                dictionary[entity.ID] = entity;
                parents[entity.ID] = parent as Entity;
                if (uiShown && Find(entity.ID) != null)
                {
                    // On the main loop's next turn: the core is still loading the layer's tree, and its
                    // components hear a show only once their load has returned.
                    SynchronizationContext.Current.Post(_ =>
                    {
                        if (uiShown)
                        {
                            ShowLayer(parent as Entity);
                        }
                    }, null);
                }
            }
        }

        /// <summary>A setting tile added: shown in its group if visible.</summary>
        public void OnStart(Entity entity)
        {
            if (entity == null || Find(entity.ID) != null)
            {
                return;
            }
            EntityData data = new EntityData(entity);
            originalList.Add(data);
            if (IsShowable(data))
            {
                Show(data);
            }
        }

        /// <summary>A setting tile updated: it takes new data of its own (the list's bridge copies it into the shown
        /// tile's data), shown or hidden as it now is; a tile that stays shown is updated.</summary>
        public void OnUpdate(Entity entity)
        {
            EntityData old = Find(entity?.ID);
            if (old == null)
            {
                return;
            }
            EntityData data = new EntityData(entity);
            originalList[originalList.IndexOf(old)] = data;
            List<EntityData> group = DataGroups[GroupOf(data)];
            int index = group.IndexOf(old);
            if (index >= 0)
            {
                group[index] = data;
            }
            if (index >= 0 && !IsShowable(data))
            {
                Hide(data);
            }
            else if (index < 0 && IsShowable(data))
            {
                Show(data);
            }
            else if (index >= 0)
            {
                EventMgr.Instance.OnEntityUpdateHandlerEvent(data);
            }
        }

        /// <summary>The core moved a tile after another (to the front when <paramref name="previous"/> is null); a hidden
        /// previous tile stands for the nearest shown tile before it among the layer's children.</summary>
        public void OnMoveItem(Entity parent, Entity current, Entity previous)
        {
            if (previous != null && parent is Component layer)
            {
                List<Component> children = layer.ChildAll();
                int at = children.FindIndex(child => child.ID == previous.ID);
                while (at >= 0 && !DataGroups[ResourceDef.EditableGroup].Exists(d => d.entity?.ID == children[at].ID))
                {
                    at--;
                }
                previous = at >= 0 ? children[at] : null;
            }
            if (ListBound)
            {
                EventMgr.Instance.OnMoveEntityEvent(current, previous);
                return;
            }
            EntityData data = Find(current?.ID);
            if (data == null)
            {
                return;
            }
            List<EntityData> group = DataGroups[GroupOf(data)];
            if (!group.Remove(data))
            {
                return;
            }
            int index = previous == null ? 0 : group.FindIndex(d => d.entity?.ID == previous.ID) + 1;
            group.Insert(index, data);
        }

        /// <summary>Where a tile goes among the shown editable tiles: after those before it in the original order; -1 for an entity not added.</summary>
        public int GetIndexFromOriginalList(Entity entity)
        {
            int index = 0;
            foreach (EntityData data in originalList)
            {
                if (data.entity?.ID == entity?.ID)
                {
                    return index;
                }
                if (DataGroups[ResourceDef.EditableGroup].Contains(data))
                {
                    index++;
                }
            }
            return -1;
        }

        /// <summary>A tile moved to place <paramref name="to"/> of the shown tiles goes to its layer's <c>OnMove</c> with
        /// the places among all the layer's children (the hidden ones too): from its own, to before the shown tile
        /// that then follows it (after the last).</summary>
        private void OnMove(Component layer, Entity entity, int to)
        {
            List<string> children = layer.ChildAll().Select(child => child.ID).ToList();
            int from = children.IndexOf(entity.ID);
            children.RemoveAt(from);
            List<EntityData> shown = DataGroups[ResourceDef.EditableGroup].FindAll(d => d.entity?.ID != entity.ID);
            layer.OnMove(from, to < shown.Count ? children.IndexOf(shown[to].entity.ID) : children.IndexOf(shown[shown.Count - 1].entity.ID) + 1);
        }

        /// <summary>The quick settings are shown: so are the layers holding the tiles.</summary>
        private void OnUIShow()
        {
            uiShown = true;
            foreach (EntityData data in originalList)
            {
                if (data.entity?.ID != null && parents.TryGetValue(data.entity.ID, out Entity layer))
                {
                    ShowLayer(layer);
                }
            }
        }

        private void OnUIHide()
        {
            uiShown = false;
            foreach (Entity layer in shownLayers)
            {
                layer.OnHide();
            }
            shownLayers.Clear();
        }

        private void ShowLayer(Entity layer)
        {
            if (layer != null && !shownLayers.Contains(layer))
            {
                shownLayers.Add(layer);
                layer.OnShow();
            }
        }

        /// <summary>A tile is shown while its entity is visible and has an element (its UI JSON) to show that is no
        /// separator (a layer such as the edit layer, not a tile).</summary>
        private static bool IsShowable(EntityData data)
        {
            return data.entity != null && data.entity.Visible && data.currentData != null && !data.currentData.item_separator;
        }

        private void OnEntityFocused(Entity entity)
        {
            FocusedEntityId = entity;
            entity?.OnFocused(entity.CurrentElement);
        }

        private void Show(EntityData data)
        {
            if (ListBound && GroupOf(data) == ResourceDef.EditableGroup)
            {
                EventMgr.Instance.OnEntityUpdateVisibleHandlerEvent(data, false);
                return;
            }
            List<EntityData> group = DataGroups[GroupOf(data)];
            int index = GroupOf(data) == ResourceDef.EditableGroup ? GetIndexFromOriginalList(data.entity) : group.Count;
            group.Insert(index, data);
        }

        private void Hide(EntityData data)
        {
            if (ListBound && GroupOf(data) == ResourceDef.EditableGroup)
            {
                EventMgr.Instance.OnEntityUpdateVisibleHandlerEvent(data, true);
                return;
            }
            DataGroups[GroupOf(data)].Remove(data);
        }

        private static int GroupOf(EntityData data)
        {
            return data.entity?.ID == ResourceDef.ListEditEntityId ? ResourceDef.ListEditGroup : ResourceDef.EditableGroup;
        }

        private EntityData Find(string id)
        {
            return id == null ? null : originalList.Find(d => d.entity?.ID == id);
        }
    }
}
