/*
 * Turns the model's tile tree into the groups and items of a list view and tracks which page tile
 * is current and which is focused. GenerateGroupsAndItems overrides the ListViewModel method: it
 * sorts the root's visible children into a category group and a menu group. It also pulls out the
 * vendor logo, Tizen logo and partial-UI tiles, raising change events for the vendor logo and the
 * partial-UI tile. Lookup helpers search the base class's groups and items lists. The focus
 * helpers walk the model's priority children three levels deep to choose a default focus page.
 */
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    using global::System;
    using global::System.Collections.Generic;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.ViewPlugin.Page;
	using Tizen.TV.Service.CNMedia;
    using global::System.Linq;
    using Tizen.TV.Service.CoBA.BusinessData;
    using Tizen.TV.Service.ViewPlugin.Common;
    using JsonMap = Tizen.TV.Service.ViewPlugin.Common.JsonMap;

    public class FullViewModel : ListViewModel
    {
        /// <summary>
        /// Kept from the constructor so the focus helpers can call model-specific queries such as
        /// FindFocusPriorityChildList and GetParent.
        /// </summary>
        private readonly NewPageModel edenModel;
        /// <summary>
        /// Carries the change kind and the affected view model; both the vendor-logo event and the
        /// partial-UI event use it, despite the field's name.
        /// </summary>
        public class SpecialTVMChangedEventArgs : EventArgs
        {
            public ChangedEventType EventType;
            public TileViewModel VendorLogoTileViewModel;

            public SpecialTVMChangedEventArgs(ChangedEventType eventType, TileViewModel model)
            {
                EventType = eventType;
                VendorLogoTileViewModel = model;
            }
        }

        public enum ChangedEventType
        {
            Added,
            Changed,
            Deleted,
        }
        /// <summary>
        /// Raised from UpdateVendorLogo while groups are generated; the call there has no null
        /// check.
        /// </summary>
        public event EventHandler<SpecialTVMChangedEventArgs> VendorLogoChangedEventHandler;
        public event EventHandler<SpecialTVMChangedEventArgs> PartialUIChangedEventHandler;

        private Tile currentTile = null;
        private Tile focusedTile = null;
        private Tile systemTile = null;
        /// <summary>
        /// Placeholder headers for the two groups; their dummy tile IDs are the keys passed to
        /// GenerateItems.
        /// </summary>
        private TileViewModel categoryGroup = null;
        private TileViewModel menuGroup = null;

        /// <summary>
        /// Last seen special tiles, compared by reference on each generation to decide whether an
        /// event is due.
        /// </summary>
        private TileViewModel vendorLogo = null;
        private TileViewModel partialUITVM = null;
        private TileViewModel tizenLogo = null;


        public FullViewModel(NewPageModel model) : base(model)
        {
            edenModel = model;
            // Each group header is backed by a dummy tile, so no real tile from the tree is needed
            // to label a group.
            categoryGroup = new TileViewModel(CreateDummyTile("categoryGroup"));
            menuGroup = new TileViewModel(CreateDummyTile("menuGroup"));
        }

        ~FullViewModel()
        {
        }

        /// <summary>
        /// Marks the tile Dummy and gives it an empty TileElement, so code that reads
        /// CurrentElement finds an element instead of null.
        /// </summary>
        private Tile CreateDummyTile(string id)
        {
            Tile tile = new Tile()
            {
                Visible = true,
                LoadError = false,
                NoImage = false,
                ID = id,
                Dummy = true
            };

            tile.CurrentElement = new TileElement(null, null);
            return tile;
        }

        public Tile GetCurrentTile()
        {
            return currentTile;
        }

        public void SetCurrentTile(Tile tile)
        {
            currentTile = tile;
            // Also published to CurrentStateManager; a null tile clears the selection there and
            // stores an empty page ID below.
            CurrentStateManager.SelectedPageTile = currentTile;
            // The business processes read the shown page (the core's add-to-home and KPI) from it.
            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.CurrentPage, tile?.ID ?? string.Empty);
            FSLogger.DebugC($"{tile?.ID}");
        }

        public Tile GetFocusedTile()
        {
            return focusedTile;
        }

        public void RequestPreloading(bool start, bool forced)
        {
        }

        public void SetFocusedTile(Tile tile)
        {
            focusedTile = tile;

            // Mirrored into CurrentStateManager.FocusedPageTile, as SetCurrentTile does for the
            // selected page.
            CurrentStateManager.FocusedPageTile = focusedTile;

            FSLogger.DebugC(focusedTile.ID);
        }

        public bool FocusOnSystemTile() {
            // A tile counts as a system tile when its UI extension JSON sets composition_item to
            // true.
            return IsCompositionItem(focusedTile);
        }

        public bool FocusOnCategory()
        {
            // Null-safe: with no focused tile or no element, both comparisons are false. A focused
            // "TabMediaLayer" tile returns true.
            return focusedTile?.CurrentElement?.Type == "MultiMediaLayer" ||
            focusedTile?.CurrentElement?.Type == "TabMediaLayer";
        }

        public bool FocusOnFloatingPage()
        {
            return focusedTile?.CurrentElement?.Type == GUIDef.FLOATING_PAGE_TYPE;
        }

        /// <summary>
        /// Returns false when the extension object is null, fails to parse, or lacks a boolean
        /// composition_item node, because GetValueOrDefault turns a missing value into false.
        /// </summary>
        private bool IsCompositionItem(Tile tile)
        {
            bool isCompositionItem = false;

            if (tile?.CurrentElement?.UiExtensionObject != null)
            {
                JsonMap jsonMap = new JsonMap();

                if (jsonMap.Parse(tile.CurrentElement.UiExtensionObject))
                {
                    isCompositionItem = jsonMap.GetValueBool(jsonMap.GetNode("composition_item")).GetValueOrDefault();
                }

                // JsonMap is disposable, so it is disposed once the single value has been read.
                jsonMap.Dispose();
            }

            return isCompositionItem;
        }

		protected override (List<TileViewModel>, List<List<TileViewModel>>) GenerateGroupsAndItems()
		{
			// Each visible root child is routed by Type. For example, root children [Media
			// (category type), SysMultiLayer X with composition children a and b, VendorIcon V]
			// give a category group [Media], a menu group [X, a, b] and vendor logo V.
			IReadOnlyList<TileViewModel> items = GetVisibleChildren(root, true);

            List<List<TileViewModel>> allItems = new List<List<TileViewModel>>();
            List<TileViewModel> allGroup = new List<TileViewModel>();

            // For management on screen
            List<TileViewModel> menuChildren = new List<TileViewModel>();
            List<TileViewModel> extUIChildren = new List<TileViewModel>();
            List<TileViewModel> trendyTVChildren = new List<TileViewModel>();

            TileViewModel tmpVendorLogo = null;
            TileViewModel tmpTizenLogo = null;
            TileViewModel partialUITileVM = null;
            TileViewModel privacyPage = null;

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Type == "SysMultiLayer")
                {
                    // With several SysMultiLayer children, each is added, but systemTile ends up
                    // holding the last one.
                    systemTile = items[i].Tile;
                    trendyTVChildren.Add(items[i]);

                    IReadOnlyList<TileViewModel> trendyTVItems = GetVisibleChildren(items[i].Tile, true);

                    foreach (var item in trendyTVItems)
                    {
                        // Only composition items among the system layer's children go into the
                        // menu group. The "s/exit" item is shown only in maintenance mode.
                        if (IsCompositionItem(item?.Tile))
                        {
                            if (!GUIDef.MAINTENANCE_MODE && item?.Tile?.ID == "s/exit") continue;

                            trendyTVChildren.Add(item);
                        }
                    }
                }
                else if (items[i].Type == "VendorIcon")
                {
                    // Logo and partial-UI tiles stay out of both groups; if more than one of a
                    // type appears, the last one wins.
                    tmpVendorLogo = items[i];
                }
                else if (items[i].Type == "SysSingleLayer")
                {
                    partialUITileVM = items[i];
                }
                else if (items[i].Type == "TizenLogoView")
                {
                    tmpTizenLogo = items[i];
                }
                else
                {
                    if (items[i].Tile.ID == "s/privacy_app")
                    {
                        privacyPage = items[i];
                    }
                    else
                    {
                        extUIChildren.Add(items[i]);
                    }
                }
            }

            // The privacy page goes after all system entries, wherever it sat among the root
            // children.
            if(privacyPage != null)
            {
                trendyTVChildren.Add(privacyPage);
            }

            UpdateVendorLogo(tmpVendorLogo);
            UpdateTizenLogo(tmpTizenLogo);
            UpdateMultiScreenLauncher(partialUITileVM);

            // Empty groups are left out entirely. When both exist, the category group is index 0
            // and the menu group is index 1.
            if (extUIChildren?.Count > 0)
            {
                GenerateItems(categoryGroup.Tile.ID, extUIChildren, ref allItems);
                allGroup.Add(categoryGroup);
            }
            if (trendyTVChildren?.Count > 0)
            {
                GenerateItems(menuGroup.Tile.ID, trendyTVChildren, ref allItems);
                allGroup.Add(menuGroup);
            }

            FSLogger.DebugC($"{LogTag}.after = {allGroup?.Describe()}, {allItems?.Describe()}");

            return (allGroup, allItems);
        }

        private void UpdateVendorLogo(TileViewModel tileViewmodel)
        {

            // Reference comparison: the same instance raises nothing, a first value raises Added,
            // and any other difference raises Changed.
            if (vendorLogo == tileViewmodel)
            {
            }
            else if (vendorLogo == null)
            {
                vendorLogo = tileViewmodel;
                VendorLogoChangedEventHandler(this, new SpecialTVMChangedEventArgs(ChangedEventType.Added, tileViewmodel));
            }
            else if (vendorLogo != tileViewmodel)
            {
                vendorLogo = tileViewmodel;
                VendorLogoChangedEventHandler(this, new SpecialTVMChangedEventArgs(ChangedEventType.Changed, tileViewmodel));
            }
            else
            {
                vendorLogo = null;
                VendorLogoChangedEventHandler(this, new SpecialTVMChangedEventArgs(ChangedEventType.Deleted, null));
            }
        }

        private void UpdateTizenLogo(TileViewModel tileViewmodel)
        {

            // Only cached for GetTizenLogo; unlike the other two special tiles, no event is
            // raised.
            if (tizenLogo == tileViewmodel)
            {
            }
            else
                tizenLogo = tileViewmodel;
        }

        private void UpdateMultiScreenLauncher(TileViewModel tileViewmodel)
        {
            // When the tile disappears (null argument while one is stored), the Changed branch is
            // reached, so subscribers get Changed with a null model.
            if (partialUITVM == tileViewmodel)
            {
            }
            else if (partialUITVM == null)
            {
                partialUITVM = tileViewmodel;
                PartialUIChangedEventHandler?.Invoke(this, new SpecialTVMChangedEventArgs(ChangedEventType.Added, tileViewmodel));
            }
            else if (partialUITVM != tileViewmodel)
            {
                partialUITVM = tileViewmodel;
                PartialUIChangedEventHandler?.Invoke(this, new SpecialTVMChangedEventArgs(ChangedEventType.Changed, tileViewmodel));
            }
            else
            {
                partialUITVM = null;
                PartialUIChangedEventHandler?.Invoke(this, new SpecialTVMChangedEventArgs(ChangedEventType.Deleted, null));
            }
        }

        internal TileViewModel GetTileViewModel(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
                return null;

            // groups[i] pairs with items[i], so the outer loop bound also bounds the item lists.
            // The first item whose tile ID matches is returned; a blank ID returns null at once.
            for (int i = 0; i < groups.Count; i++)
            {
                for (int j = 0; j < items[i].Count; j++)
                {
                    if (items[i][j].Tile.ID == id)
                        return items[i][j];
                }
            }

            return null;
        }

        internal Tile GetSystemTile()
        {
            return systemTile;
        }

        /// <summary>
        /// Returns the ID of the first item whose current element type matches exactly, searching
        /// the category group before the menu group.
        /// </summary>
        internal string GetTileIdByType(string type)
        {
            for (int i = 0; i < groups.Count; i++)
            {
                for (int j = 0; j < items[i].Count; j++)
                {
                    if (items[i][j].CurrentElement?.Type == type)
                        return items[i][j].Tile.ID;
                }
            }

            return null;
        }

        internal Tile DefaultFocusTile(bool sidebar = false)
        {
            // The sidebar path refreshes the root through ViewPluginDataController first. It then
            // takes the model's focus-priority child of the current page and falls back to the
            // media tile.
            if (sidebar)
            {
                Singleton<ViewPluginDataController>.GetInstance().UpdateRoot();
                Tile entity = edenModel.FindFocusPriorityChild(currentTile);
                if (entity != null) return entity;

                return edenModel.GetTile(GUIDef.MEDIA_TILE_ID);
            }
            else
            {
                using (new CheckTime("SyncData", "DefaultFocusTile"))
                {
                    // Picks the first visible priority entity that has a visible child with at
                    // least one visible grandchild. This skips entities whose content is all
                    // hidden; null means none qualified.
                    List<Tile> entityList = edenModel.FindFocusPriorityChildList(currentTile);

                    if (entityList != null && entityList.Count > 0)
                    {
                        foreach (var entity in entityList)
                        {
                            // Built per entity only to log the current power state next to the
                            // entity ID.
                            FSPowerManager powerManager = new FSPowerManager();
                            FSLogger.DebugC($"-{entity?.ID}, power={FSLogger.GetEnumName(powerManager.PowerState())}");

                            if (entity == null || entity.IsVisible() == false) continue;
                            var children = edenModel.GetChildren(entity);
                            if (children == null) continue;

                            foreach (var child in children)
                            {
                                FSLogger.DebugC($"--{child.ID}");
                                if (child.IsVisible() == false) continue;
                                var childrenChild = edenModel.GetChildren(child);
                                if (childrenChild == null) continue;

                                foreach (var grandchild in childrenChild)
                                {
                                    FSLogger.DebugC($"---{grandchild.ID}");
                                    if (grandchild.IsVisible())
                                    {
                                        return entity;
                                    }
                                }
                            }
                        }
                    }
                }
                FSLogger.ErrorC("Entity is null");
                return null;
            }
        }

        internal Tile CurrentTabTile()
        {
            // Element types containing "Tab" (for example "TabMediaLayer") mean the page has tabs.
            if (currentTile?.CurrentElement?.Type != null &&
                currentTile.CurrentElement.Type.Contains("Tab"))
            {
                if (CurrentState.CurrentTabTile != null)
                {
                    // The stored tab tile is returned only while focus is elsewhere; otherwise the
                    // default focus page is recomputed.
                    if (CurrentState.FocusedTile != CurrentState.CurrentTabTile)
                    {
                        return CurrentState.CurrentTabTile;
                    }
                }

                return DefaultFocusTile();
            }
            else
            {
                return DefaultFocusTile();
            }
        }

        internal Tile CurrentTabDefaultFocusTile()
        {
            if (currentTile?.CurrentElement?.Type != null &&
              currentTile.CurrentElement.Type.Contains("Tab"))
            {
                    // Runs the same three-level visibility walk as DefaultFocusTile, but from the
                    // current tab tile instead of the current page. It falls back to
                    // DefaultFocusTile when nothing qualifies or the page has no tabs.
                    List<Tile> tileL1List = edenModel.FindFocusPriorityChildList(CurrentState.CurrentTabTile);
                    if (tileL1List != null && tileL1List.Count > 0)
                    {
                        foreach (var tileL1 in tileL1List)
                        {
                            if (tileL1 == null || tileL1.IsVisible() == false) continue;
                            var tileL2List = edenModel.GetChildren(tileL1);
                            if (tileL2List == null) continue;

                            foreach (var tileL2 in tileL2List)
                            {
                                FSLogger.DebugC($"--{tileL2.ID}");
                                if (tileL2.IsVisible() == false) continue;
                                var tileL3List = edenModel.GetChildren(tileL2);
                                if (tileL3List == null) continue;

                                foreach (var tileL3 in tileL3List)
                                {
                                    FSLogger.DebugC($"---{tileL3.ID}");
                                    if (tileL3.IsVisible())
                                    {
                                        return tileL1;
                                    }
                                }
                            }
                        }
                    }
            }
            return DefaultFocusTile();
        }

        internal Tile GetTile(string ID)
        {
            if (string.IsNullOrWhiteSpace(ID))
                return null;

            return edenModel.GetTile(ID);
        }

        internal Tile GetPageByLeaf(Tile tile)
        {
            // Delegates to the model's GetParent with a level argument of 3.
            return edenModel.GetParent(tile, 3);
        }

        internal TileViewModel GetVendorLogo()
        {
            return vendorLogo;
        }
        internal TileViewModel GetTizenLogo()
        {
            return tizenLogo;
        }
        internal TileViewModel GetPartialUITVM()
        {
            return partialUITVM;
        }
    }
}
