/*
 * Tests the rules EntityMgr applies to setting tiles. Tile builds an Entity with an optional
 * element parsed from UI JSON, and Shown lists the ids in the first data group that start with a
 * prefix. All tests share the EntityMgr and EventMgr singletons, so each test uses its own id
 * prefix. ListBound and the ExitEvent handler are put back in finally blocks.
 */
using System.Collections.Generic;
using System.Linq;
using Tizen.Tv.App.CoBA.QSView.NUI;
using Tizen.TV.Service.CoBA.BPI;
using Xunit;

namespace FrontEnd.Tests.QSView
{
    /// <summary>The presentation's rules over the setting tiles the core gives it: which tiles the list shows and
    /// where, how a move told by the core reorders them, and the launch's cmd.</summary>
    public class QSViewRulesTests
    {
        private static Entity Tile(string id, string json, bool visible = true)
        {
            // With null JSON the tile gets no elements, which keeps it off the list.
            var entity = new Entity { ClassID = id, Visible = visible };
            if (json != null)
            {
                entity.Elements = new[] { new Element(entity, json) };
                entity.CurrentElement = entity.Elements[0];
            }
            return entity;
        }

        private static string[] Shown(string prefix)
        {
            // Filters by prefix because the shared singleton also holds tiles started by other
            // tests.
            return EntityMgr.Instance.DataGroups[0].Select(d => d.entity.ID).Where(id => id.StartsWith(prefix)).ToArray();
        }

        [Fact]
        public void TileIsListedOnceVisibleWithAnElementAtItsPlaceInTheOrderItCame()
        {
            // Set to false so the tiles go into the manager's own groups; the move test turns it
            // on only inside its try block.
            EntityMgr.Instance.ListBound = false;
            const string p = "s/setting.layer.rule1.";
            Entity a = Tile(p + "a", "{\"title\":\"A\",\"subtitle\":\"On\",\"extension\":{\"dim\":true}}");
            Entity b = Tile(p + "b", null);
            Entity c = Tile(p + "c", "{\"title\":\"C\"}", visible: false);
            Entity edit = Tile("s/setting.layer.edit", "{\"title\":\"Edit\"}");
            EntityMgr.Instance.OnStart(a);
            EntityMgr.Instance.OnStart(b);
            EntityMgr.Instance.OnStart(c);
            EntityMgr.Instance.OnStart(edit);

            // Only a is listed: b has no element and c is hidden. The edit tile goes to group 1
            // instead of group 0.
            Assert.Equal(new[] { p + "a" }, Shown(p));
            EntityData shownA = EntityMgr.Instance.DataGroups[0].Single(d => d.entity == a);
            Assert.Equal("On", shownA.currentData.subtitle);
            Assert.True(shownA.currentData.extension.dim);
            // The edit tile has its own group, after the editable tiles.
            Assert.Contains(EntityMgr.Instance.DataGroups[1], d => d.entity == edit);

            // c shown, then b given its element: each goes where it came among the shown tiles.
            c.Visible = true;
            // c becomes visible before b gets its element, yet the list ends a, b, c, the order
            // the tiles were started in, not the order of the updates.
            EntityMgr.Instance.OnUpdate(c);
            b.Elements = new[] { new Element(b, "{\"title\":\"B\"}") };
            b.CurrentElement = b.Elements[0];
            EntityMgr.Instance.OnUpdate(b);
            Assert.Equal(new[] { p + "a", p + "b", p + "c" }, Shown(p));

            // Hidden again, or its UI JSON unreadable: off the list.
            a.Visible = false;
            EntityMgr.Instance.OnUpdate(a);
            // UI JSON that cannot be parsed takes c off the list on its next update, just as
            // hiding does for a.
            c.CurrentElement.UIJson = "{ not json";
            EntityMgr.Instance.OnUpdate(c);
            Assert.Equal(new[] { p + "b" }, Shown(p));
        }

        [Fact]
        public void MoveFromTheCorePutsTheTileAfterItsPreviousOneOrFirst()
        {
            const string p = "s/setting.layer.rule2.";
            // Two groups are built by hand and bound through SettingsListBridge.
            var groups = new List<List<EntityData>> { new List<EntityData>(), new List<EntityData>() };
            Entity[] tiles = new[] { "a", "b", "c", "d" }.Select(n => Tile(p + n, "{\"title\":\"" + n + "\"}")).ToArray();
            groups[0].AddRange(tiles.Select(t => new EntityData(t)));
            var bridge = new SettingsListBridge(groups);
            // With ListBound on, the moves reorder the bridged groups, and the finally block turns
            // it back off because the singleton outlives this test.
            EntityMgr.Instance.ListBound = true;
            try
            {
                // d after a (its previous one above it), then a after c (below it), then c first.
                EntityMgr.Instance.OnMoveItem(null, tiles[3], tiles[0]);
                Assert.Equal(new[] { "a", "d", "b", "c" }, groups[0].Select(d => d.entity.ID.Substring(p.Length)));
                EntityMgr.Instance.OnMoveItem(null, tiles[0], tiles[2]);
                Assert.Equal(new[] { "d", "b", "c", "a" }, groups[0].Select(d => d.entity.ID.Substring(p.Length)));
                EntityMgr.Instance.OnMoveItem(null, tiles[2], null);
                Assert.Equal(new[] { "c", "d", "b", "a" }, groups[0].Select(d => d.entity.ID.Substring(p.Length)));
                // Three moves reorder the tiles without adding or dropping any, so the total stays
                // 4.
                Assert.Equal(4, bridge.GetTotalCount());
            }
            finally
            {
                EntityMgr.Instance.ListBound = false;
            }
        }

        [Fact]
        public void LaunchCmdShowGoesOnAndAnUnknownCmdLeaves()
        {
            var exits = new List<(bool, bool)>();
            System.Action<bool, bool> onExit = (hide, hideSelf) => exits.Add((hide, hideSelf));
            EventMgr.Instance.ExitEvent += onExit;
            try
            {
                // A null cmd and "show" are both accepted without raising ExitEvent, while
                // "reboot" returns false and raises it once with (true, false).
                Assert.True(KeyPadCheck.CheckCmd(null));
                Assert.True(KeyPadCheck.CheckCmd("show"));
                Assert.Empty(exits);

                Assert.False(KeyPadCheck.CheckCmd("reboot"));
                Assert.Equal(new[] { (true, false) }, exits);
            }
            finally
            {
                // Unsubscribing keeps exits raised by later tests out of this list.
                EventMgr.Instance.ExitEvent -= onExit;
            }
        }
    }
}
