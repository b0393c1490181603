/*
 * Builds a view with a single group over the model's root: the constructor creates one dummy group
 * tile, and GenerateGroupsAndItems keeps only the root's visible children typed "HomeMenuView" and
 * hands them to GenerateItems under that group's ID. GetTotalChildCount then counts only the first
 * item list.
 */
using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    using Tizen.TV.Service.CoBA.Common;

    /// <summary>
    /// The view model of <see cref="SystemLauncherViewModel" />.
    /// </summary>
    internal class SystemLauncherViewModel : MultiLayerViewModel
    {
        private TileViewModel systemLauncherGroup = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemLauncherViewModel"/> class.
        /// </summary>
        /// <param name="model">The <see cref="NewPageModel" /> instance.</param>
        public SystemLauncherViewModel(NewPageModel model)
            : base(model)
        {
            this.KeepEmptyGroups = true;
            this.systemLauncherGroup = new TileViewModel(CreateDummyTile("systemLauncherGroup"));
        }

        private Tile CreateDummyTile(string id)
        {
            Tile dummyTile = new Tile()
            {
                Visible = true,
                LoadError = false,
                NoImage = false,
                ID = id,
                Dummy = true,
            };

            dummyTile.CurrentElement = new TileElement(null, null);

            return dummyTile;
        }

        /// <see cref="ListViewModel.GetTotalChildCount"/>
        public override int GetTotalChildCount()
        {
            // Counts only items[0]: with items [[a, b, c]] it returns 3, and with no lists or a
            // null first list it returns 0.
            return (this.items.Count > 0) ? this.items[0]?.Count ?? 0 : 0;
        }

        /// <see cref="MultiLayerViewModel.GenerateGroupsAndItems"/>
        protected override (List<TileViewModel>, List<List<TileViewModel>>) GenerateGroupsAndItems()
        {
            IReadOnlyList<TileViewModel> visibleTop = GetVisibleChildren(this.root, true);
            var newItems = new List<List<TileViewModel>>();
            var newGroups = new List<TileViewModel>();

            FSLogger.DebugC($"{LogTag} after = {TileUtils.Describe(groups)}");

            List<TileViewModel> visibleGroups = new List<TileViewModel>();
            for (int i = 0; i < visibleTop.Count; i++)
            {
                // The comparison is exact and case-sensitive, so visible children of any other
                // Type are dropped.
                if (visibleTop[i].Type == "HomeMenuView")
                {
                    visibleGroups.Add(visibleTop[i]);
                }
            }

            // newItems is passed by ref, so GenerateItems can fill or replace it.
            GenerateItems(systemLauncherGroup.Tile.ID, visibleGroups, ref newItems);

            // Exactly one group is returned, however many "HomeMenuView" children were found.
            newGroups.Add(this.systemLauncherGroup);

            FSLogger.DebugC($"{LogTag} after = {TileUtils.Describe(items)}");

            return (newGroups, newItems);
        }
    }
}
