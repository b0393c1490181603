/*
 * Builds a page model holding a root and one row, and wires the home's PageModelManager and
 * EntityManager to it through their private fields. It then queues one tile at high priority and
 * checks that SyncHighPriorityViewModel makes the model report the row the tile was added to as
 * changed. ChangedGroups is the observer that records those reports.
 */
using System.Collections.Generic;
using System.Reflection;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Data;
using Tizen.TV.Service.ViewPlugin.Page;
using Xunit;

namespace FrontEnd.Tests.HomeUI
{
    public class EntityManagerTests
    {
        /// <summary>The groups the page model reports changed to its view models.</summary>
        private sealed class ChangedGroups : PageViewModelBase
        {
            /// <summary>
            /// Parent tiles of every ModelDataChanged notice, in arrival order; notices of other
            /// types are ignored.
            /// </summary>
            public readonly List<Tile> Groups = new List<Tile>();

            public ChangedGroups(PageModelBase model) : base(model)
            {
            }

            public override void OnNotify(PageModelEventArgs args)
            {
                if (args.Type == PageEventArgs.PageEventType.ModelDataChanged)
                {
                    Groups.Add(args.Parent);
                }
            }
        }

        [Fact]
        public void SyncDrainNotifiesTheLastRowItAddedTo()
        {
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            // The home's managers over a page model of this test alone.
            var model = new NewPageModel();
            model.EnableUiUpdate();
            var changed = new ChangedGroups(model);
            model.AddObserver(changed);
            var pages = new PageModelManager();
            typeof(PageModelManager).GetField("pageModel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pages, model);
            var entities = new EntityManager();
            // The manager is unsubscribed so focus changes raised elsewhere do not run
            // PageLoadingCompleted on it.
            CurrentState.FocusChanged -= entities.PageLoadingCompleted;
            typeof(EntityManager).GetField("pageModel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(entities, pages);

            var root = new CompCSFS(null, "s/firstscreen", null);
            var row = new CompCSFS(root, "d/row", "1");
            // The root is added with no parent. The tile returned for the row is the one the
            // change notice must carry.
            pages.AddItem(null, root, false);
            Tile rowTile = pages.AddItem(root, row, false);
            // A system tile queued at high priority, as the business data's sync load queues it.
            MethodInfo queue = typeof(EntityManager).GetMethod("AddViewModelDic", BindingFlags.NonPublic | BindingFlags.Instance);
            // VMPrioirty is private and nested, so its HIGH member is obtained through reflection.
            object high = System.Enum.Parse(typeof(EntityManager).GetNestedType("VMPrioirty", BindingFlags.NonPublic), "HIGH");
            // The row is passed as the tile's parent, so the queued entry belongs to the row added
            // above.
            queue.Invoke(entities, new object[] { row, new CompCSFS(row, "t/tile", "1"), high });

            entities.SyncHighPriorityViewModel();

            Assert.Contains(rowTile, changed.Groups);
        }
    }
}
