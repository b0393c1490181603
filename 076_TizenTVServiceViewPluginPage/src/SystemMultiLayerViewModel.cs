using System.Collections.Generic;
using System.Linq;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    using Tizen.TV.Service.CoBA.Common;


    /// <summary>
    /// View mediator of top menu.
    /// </summary>
    internal class SystemMultiLayerViewModel : ListViewModel
    {
        /// <summary>
        /// Value written to the page model's SyncRange by CreateViewModel.
        /// </summary>
        private static readonly int syncRange = 1;
        private readonly NewPageModel edenModel;
        private MultiLayerViewModel topMenuViewModel;
        private MultiLayerViewModel currentPreivewModel;
        private Tile currentPreviewTile = null;
        private Tile currentTopMenuTile = null;
        /// <summary>
        /// Preview view models cached per parent tile; each entry is also registered as an observer
        /// on the page model and must be removed from both together.
        /// </summary>
        private readonly Dictionary<Tile, MultiLayerViewModel> layerDic = new Dictionary<Tile, MultiLayerViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemMultiLayerViewModel"/> class.
        /// </summary>
        /// <param name="model">The <see cref="NewPageModel" /> instance.</param>
        public SystemMultiLayerViewModel(NewPageModel model)
            : base(model)
        {
            this.edenModel = model;
            this.topMenuViewModel = new MultiLayerViewModel(this.edenModel);
            this.edenModel.AddObserver(this.topMenuViewModel);
        }

        /// <summary>
        /// Preloads inner view model for the parent tile.
        /// </summary>
        /// <param name="parentTile">The parent tile to preload.</param>
        /// <param name="showInterval">The <c>true</c> if it should be displayed intervals before a focused storyboard. or <c>false</c>.</param>
        /// <returns>Preloaded view model.</returns>
        public MultiLayerViewModel PreloadParentTile(Tile parentTile, bool showInterval)
        {
            FSLogger.DebugC($"Preloading {parentTile?.ID}");

            // A cached view model is returned as is, so showInterval only takes effect when the
            // entry is first created.
            MultiLayerViewModel preloadedViewModel = layerDic.GetOrDefault(parentTile);

            // If parentTile has no preloaded view model in dictionary
            if (preloadedViewModel == null)
            {
                FSLogger.DebugC($"Preloading {parentTile?.ID} reinitializing");

                // If SetRoot or Add throws InvalidOperationException, the exception is logged and
                // the new view model may be returned uncached or partly set up.
                try
                {
                    preloadedViewModel = new MultiLayerViewModel(this.edenModel);
                    preloadedViewModel.SetShowInterval(showInterval);
                    preloadedViewModel.SetRoot(parentTile);
                    // The observer is added before caching so a cached entry is always observing;
                    // a failing Add can leave an observer with no dictionary entry.
                    this.edenModel.AddObserver(preloadedViewModel);
                    layerDic.Add(parentTile, preloadedViewModel);
                }
                catch (global::System.InvalidOperationException e)
                {
                    FSLogger.Exception(e);
                }
            }

            FSLogger.DebugC($"Preloading {parentTile?.ID} done");

            return preloadedViewModel;
        }

        /// <summary>
        /// Sets left/right 1 depth tile.
        /// </summary>
        /// <param name="tile">The tile.</param>
        public void SetPreviewTile(Tile tile, bool showInterval = false)
        {
            if (tile == null)
            {
                FSLogger.ErrorC("current tile is null");
                return;
            }

            FSLogger.DebugC($"currentTile = {tile.ID}");

            // Passing the same tile again keeps the current preview model without a lookup.
            if (currentPreviewTile != tile)
            {
                currentPreviewTile = tile;
                currentPreivewModel = PreloadParentTile(currentPreviewTile, showInterval); // => This tile is preloaded view for Left/Right
            }

            FSLogger.DebugC("done");
        }

        /// <summary>
        /// Sets top level menu tile in GetGroupList(view tile group).
        /// </summary>
        /// <returns>Whether a top menu tile was found.</returns>
        public bool SetTopMenuTile()
        {
            // The first group whose ClassID contains "topmenu" wins; later matches are ignored.
            for (int i = 0; i < groups.Count; i++)
            {
                if (groups[i].Tile?.ClassID?.Contains("topmenu") == true)
                {
                    FSLogger.DebugC($"ClassID  = {groups[i].Tile.ClassID}");

                    // The top menu is re-rooted only when its tile changes, avoiding a rebuild on
                    // every call.
                    if (currentTopMenuTile != groups[i].Tile)
                    {
                        currentTopMenuTile = groups[i].Tile;
                        topMenuViewModel.SetRoot(currentTopMenuTile); // Renewal GroupList with Data from Root
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the <see cref="ListViewModel"/> with its <see cref="SystemLayerType"/>.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The view mdoel.</returns>
        public ListViewModel GetViewModel(SystemLayerType type)
        {
            switch (type)
            {
                case SystemLayerType.preview:
                    return currentPreivewModel;
                case SystemLayerType.topmenu:
                    return topMenuViewModel;
            }

            return null;
        }

        /// <summary>
        /// With withCurrent false, the entry for currentPreviewTile survives so the displayed
        /// preview is not destroyed.
        /// </summary>
        private void DestroyPreviewModels(bool withCurrent = true)
        {
            if (withCurrent)
            {
                foreach (var preview in layerDic)
                {
                    edenModel.RemoveObserver(preview.Value);
                    preview.Value.Destroy();
                }

                layerDic.Clear();
            }
            else
            {
                // Keys are collected first and removed after the loop because a Dictionary cannot
                // be changed while it is enumerated.
                List<Tile> removeKeys = new List<Tile>();
                foreach (var preview in layerDic)
                {
                    if (preview.Key != currentPreviewTile)
                    {
                        removeKeys.Add(preview.Key);
                        edenModel.RemoveObserver(preview.Value);
                        preview.Value.Destroy();
                    }
                }

                foreach (Tile key in removeKeys)
                {
                    layerDic.Remove(key);
                }
            }
        }

        /// <summary>
        /// Called when it is destroyed.
        /// </summary>
        public void OnDestroy()
        {
            // The top menu is cleared and detached from the page model before it is destroyed, so
            // no event reaches a destroyed view model.
            topMenuViewModel.Clear();
            edenModel.RemoveObserver(topMenuViewModel);
            topMenuViewModel.Destroy();
            DestroyPreviewModels();
        }

        /// <summary>
        /// Clears the preview model data of TV viewing tile.
        /// </summary>
        /// <param name="withCurrent">The boolean value whether or not the current preview tile is included .</param>
        public void ClearPreviewModelData(bool withCurrent = true)
        {
            if (withCurrent)
            {
                // The current references are dropped only when everything is destroyed; otherwise
                // they still point at the kept cache entry.
                currentPreviewTile = null;
                currentPreivewModel = null;
            }

            DestroyPreviewModels(withCurrent);
        }

        /// <summary>
        /// Gets the <see cref="Tile"/> with its <see cref="SystemLayerType"/>.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The tile.</returns>
        public Tile GetTile(SystemLayerType type)
        {
            switch (type)
            {
                case SystemLayerType.preview:
                    return currentPreviewTile;
                case SystemLayerType.topmenu:
                    return currentTopMenuTile;
            }

            return null;
        }

        /// <summary>
        /// Gets the current tile of tiles.
        /// </summary>
        /// <returns>Current tile.</returns>
        public Tile GetCurrentTile()
        {
            return null;
        }

        /// <summary>
        /// Syncs the viewmodel.
        /// </summary>
        public void SyncViewModel()
        {
        }

        /// <summary>
        /// Removes the current view model.
        /// </summary>
        public void RemoveViewModel()
        {
        }

        /// <summary>
        /// Finds current tile group count.
        /// </summary>
        /// <param name="tile">The <see cref="Tile"/> to find in all of TileViewModel.</param>
        /// <returns>The tile group count(items index).</returns>
        public int FindTileGroupCount(Tile tile)
        {
            // Returns the index of the first group whose items have the tile as a visible child,
            // or -1 when none does.
            for (int i = 0; i < items.Count; i++)
            {
                for (int j = 0; j < items[i].Count; j++)
                {
                    IReadOnlyList<Tile> refItem = refModel.GetChildren(items[i][j].Tile);

                    // A null child list makes the comparison false, so that item is skipped.
                    for (int k = 0; k < refItem?.Count; k++)
                    {
                        if (refItem[k] == tile && refItem[k].IsVisible() == true)
                        {
                            FSLogger.DebugC($"ref Item : {groups[i].Tile.ClassID} == FocusTile: {tile.ID}, GroupCount : {i}");
                            return i;
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Creates the view model.
        /// </summary>
        public void CreateViewModel()
        {
            this.edenModel.SyncRange = syncRange;
        }

        /// <summary>
        /// Does checking to reload itself.
        /// </summary>
        public void Reset()
        {
            this.OnDataChanged();
        }
    }
}
