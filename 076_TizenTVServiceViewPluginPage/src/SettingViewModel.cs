using System;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    using Tizen.TV.Service.CoBA.Common;

    /// <summary>
    /// The view model of SettingViewModel.
    /// </summary>
    internal class SettingViewModel : ListViewModel
    {
        private readonly NewPageModel edenModel;
        private MultiLayerViewModel listVM;
        private Tile currentTile = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingViewModel"/> class.
        /// </summary>
        /// <param name="model">The <see cref="NewPageModel" /> instance.</param>
        public SettingViewModel(NewPageModel model)
            : base(model)
        {
            this.edenModel = model;
            this.listVM = new MultiLayerViewModel(model);
            // The inner list view model observes the same page model, so it gets model events
            // directly rather than through this view model.
            this.edenModel.AddObserver(this.listVM);
        }

        /// <see cref="ListViewModel.SetCurrentTile" />
        public void SetCurrentTile(Tile tile)
        {
            if (tile == null)
            {
                FSLogger.ErrorC("current tile is null");
                return;
            }

            FSLogger.DebugC($"currentTile = {tile?.ID}");

            // The root is reset only when a different tile arrives, so repeated calls with the
            // same tile keep the list view model's current state.
            if (currentTile != tile)
            {
                currentTile = tile;
                listVM.SetRoot(tile);
            }

            FSLogger.DebugC("done");
        }

        /// <summary>
        /// Gets current tile.
        /// </summary>
        /// <returns>Current tile.</returns>
        public Tile GetCurrentTile()
        {
            // The first group's tile stands for the current tile; an empty group list yields null.
            var groupList = this.GetGroupList();

            if (groupList.Count > 0)
            {
                return groupList[0]?.Tile;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Syncs view model.
        /// </summary>
        public void SyncViewModel()
        {
        }

        /// <summary>
        /// Gets setting list view model.
        /// </summary>
        /// <param name="parentTile">The parent tile.</param>
        /// <returns>The parent tile view model.</returns>
        public MultiLayerViewModel GetSettingListViewModel(Tile parentTile)
        {
            return listVM;
        }

        /// <see cref="ListViewModel.OnNotify" />
        public override void OnNotify(PageModelEventArgs args)
        {
            FSLogger.DebugC($"{LogTag}.OnNotify {args}");

            // The base handler runs first, so scroll-stack observers see this view model's state
            // after the base has processed the event.
            base.OnNotify(args);

            if (args.Type == PageEventArgs.PageEventType.OnScrollStack)
            {
                this.Notify(new PageViewModelEventArgs(PageEventArgs.PageEventType.OnScrollStack));
            }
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
