/*
 * Tests SQLiteBusinessDB, which stores screen trees of entities, their elements and the elements'
 * menu items. Each test points the process-wide CCDB.PATH at a new temp file before building a
 * database, so no test sees another test's rows. Writes go through a ControlDBHandler in a using
 * block. Where rows are read back through a second handler, the first one marks its transaction OK
 * before it is disposed. Child order is kept in underscore-joined UID lists such as "3_17_42", and
 * the reads are expected to follow those lists, not the order of creation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BusinessData;
using Tizen.TV.Service.CoBA.Common;
using Xunit;

namespace FrontEnd.Tests.CoBABusinessData
{
    /// <summary>The business database over CCDB.PATH (one path for the process, so these tests run one by one).</summary>
    [Collection("CCDB.PATH")]
    public class BusinessDataTests
    {
        /// <summary>
        /// The GUID in "N" format gives a fresh file name for every call. CCDB.PATH must be set
        /// before the constructor runs, so the new database opens that file.
        /// </summary>
        private static SQLiteBusinessDB NewDB()
        {
            CCDB.PATH = Path.Combine(Path.GetTempPath(), "businessdata-" + Guid.NewGuid().ToString("N") + ".db");
            return new SQLiteBusinessDB();
        }

        /// <summary>
        /// Builds an Entity whose elements all point back to it, with a small JSON body naming each
        /// id. The last element becomes the current one, so "small", "large" gives an element index
        /// of 1.
        /// </summary>
        private static Entity NewEntity(string classId, params string[] elementIds)
        {
            Entity entity = new Entity { ClassID = classId };
            entity.Elements = elementIds.Select(id => new Element(entity) { ElementID = id, UIJson = "{\"id\":\"" + id + "\"}" }).ToArray();
            entity.CurrentElement = entity.Elements.LastOrDefault();
            return entity;
        }

        [Fact]
        public void ScreenTreeIsStoredAndReadBackInListOrder()
        {
            SQLiteBusinessDB db = NewDB();
            using (ControlDBHandler handler = new ControlDBHandler())
            {
                // The root is created under parent UID 0. Its UID is then the parent of the next
                // two entities.
                TableEntity root = db.CreateEntityData(handler, 0, NewEntity("s/root"));
                int first = db.CreateEntity(handler, root.UID, NewEntity("s/row", "poster"));
                TableEntity tile = db.CreateEntityData(handler, root.UID, NewEntity("s/tile", "small", "large"));
                // The list names the tile before the row, the reverse of how they were created.
                // The read below expects s/tile first, so the list order decides.
                root.childEntityList = tile.UID + "_" + first;
                db.UpdateEntity(handler, root);

                Entity source = NewEntity("s/tile", "small", "large");
                TableElement small = db.CreateElementData(handler, tile, source.Elements[0]);
                TableElement large = db.CreateElementData(handler, tile, source.Elements[1]);
                tile.elementCount = 2;
                // Only "large" is listed here, yet the read below expects both elements.
                // elementCount is 2, and "small" is expected with UID 0.
                tile.childElementList = large.UID.ToString();
                db.UpdateEntity(handler, tile);

                int play = db.CreateMenuItem(handler, tile.UID, large.UID, new MenuItem { ID = "play", Title = "Play" });
                int info = db.CreateMenuItem(handler, tile.UID, large.UID, new MenuItem { ID = "info", Title = "Info", Enable = false });
                large.menuItemCount = 2;
                // "info" is listed before "play", although "play" was created first. The read
                // expects info, play.
                large.childMenuItemList = info + "_" + play;
                db.UpdateElement(handler, tile, large);
                // Marks the work OK before the handler is disposed; the second block expects to
                // read back every row written here.
                handler.UpdateTransactionStatus(ControlDBHandler.Result.OK);
            }

            using (ControlDBHandler handler = new ControlDBHandler())
            {
                TableEntity root = db.GetEntityList(handler, "s/root").Single();
                List<TableEntity> children = db.GetSortedChildEntityList(handler, root.UID);
                Assert.Equal(new[] { "s/tile", "s/row" }, children.Select(x => x.componentID));
                // The tile's current element is "large", the last one built by NewEntity, so its
                // index is 1.
                Assert.Equal(1, children[0].elementIndex);

                List<TableElement> elements = db.GetSortedChildElementList(handler, children[0]);
                Assert.Equal(new[] { "small", "large" }, elements.Select(x => x.elementID));
                Assert.Equal(0, elements[0].UID);
                Assert.Equal("{\"id\":\"large\"}", elements[1].UIJson);

                List<TableMenuItem> menu = db.GetSortedChildMenuItemList(handler, children[0], elements[1].UID);
                Assert.Equal(new[] { "info", "play" }, menu.Select(x => x.menuItemID));
                Assert.False(menu[0].enable);
                Assert.Equal("Play", menu[1].Title);
            }
        }

        [Fact]
        public void ElementsOfAUidListAreReadWithoutACache()
        {
            SQLiteBusinessDB db = NewDB();
            using (ControlDBHandler handler = new ControlDBHandler())
            {
                TableEntity root = db.CreateEntityData(handler, 0, NewEntity("s/root"));
                TableEntity tile = db.CreateEntityData(handler, root.UID, NewEntity("s/tile"));
                Entity source = NewEntity("s/tile", "small", "large");
                db.CreateElementData(handler, tile, source.Elements[0]);
                db.CreateElementData(handler, tile, source.Elements[1]);

                // The list names the root and the tile, and the tile has two stored elements. Only
                // "large" is expected back.
                List<TableElement> elements = new ControlDB<TableElement>().JoinList(handler, root.UID + "_" + tile.UID);
                Assert.Equal(new[] { "large" }, elements.Select(x => x.elementID));
            }
        }

        [Fact]
        public void TheJoinedElementListOfAParentHoldsItsChildsDefaultElementToo()
        {
            SQLiteBusinessDB db = NewDB();
            using (ControlDBHandler handler = new ControlDBHandler())
            {
                TableEntity root = db.CreateEntityData(handler, 0, NewEntity("s/root"));
                TableEntity tile = db.CreateEntityData(handler, root.UID, NewEntity("s/tile"));
                Entity source = NewEntity("s/tile", "small", "large");
                db.CreateElementData(handler, tile, source.Elements[0]);
                db.CreateElementData(handler, tile, source.Elements[1]);

                // The root has no elements of its own. The joined list is expected to hold its
                // child tile's "small" and "large".
                List<TableElement> elements = db.GetElementListJoinedByTable(handler, root.UID);
                Assert.Equal(new[] { "small", "large" }, elements.Select(x => x.elementID));
            }
        }

        [Fact]
        public void IntegrityCheckPassesOnTheStoredDatabase()
        {
            SQLiteBusinessDB db = NewDB();
            using (ControlDBHandler handler = new ControlDBHandler())
            {
                db.CreateEntity(handler, 0, NewEntity("s/root", "main"));
                handler.UpdateTransactionStatus(ControlDBHandler.Result.OK);
            }

            // The check runs against the file that CCDB.PATH names, the database just written.
            Assert.True(new SQLitePragmaCommand().IsIntegrityCheckOK());
        }

        [Fact]
        public void IntegrityCheckFailsOnAFileThatIsNoDatabase()
        {
            // The path is set directly, with no database object, so the text file written next
            // stays plain text.
            CCDB.PATH = Path.Combine(Path.GetTempPath(), "businessdata-" + Guid.NewGuid().ToString("N") + ".db");
            File.WriteAllText(CCDB.PATH, "this is a plain text file, not a database");

            Assert.False(new SQLitePragmaCommand().IsIntegrityCheckOK());
        }

        [Fact]
        public void CompareTellsAChangedEntityOrMenuItemFromAnUnchangedOne()
        {
            SQLiteBusinessDB db = NewDB();
            using (ControlDBHandler handler = new ControlDBHandler())
            {
                Entity entity = NewEntity("s/tile", "small", "large");
                TableEntity row = db.CreateEntityData(handler, 0, entity);
                // A row made from an entity compares equal to it. Changing only the current
                // element from "large" to "small" makes the comparison false.
                Assert.True(db.CompareEntity(entity, row));

                entity.CurrentElement = entity.Elements[0];
                Assert.False(db.CompareEntity(entity, row));

                MenuItem item = new MenuItem { ID = "play", Title = "Play" };
                TableMenuItem itemRow = db.CreateMenuItemData(handler, row.UID, 0, item);
                Assert.True(db.CompareMenuItem(item, itemRow));
                item.Title = "Pause";
                Assert.False(db.CompareMenuItem(item, itemRow));
                // A null menu item never matches a stored row.
                Assert.False(db.CompareMenuItem(null, itemRow));
            }
        }

        [Fact]
        public void UIDListEditsMatchWholeUIDsOnly()
        {
            SQLiteBusinessDB db = NewDB();

            // "11_12" does not contain UID 1, even though both 11 and 12 start with 1.
            Assert.False(db.IsUIDExist("11_12", 1));
            // The value is a character offset: "3_17_" is five characters, so "42" starts at 5.
            // "4" gives -1 because only a whole UID counts, not the front of 42.
            Assert.Equal(5, db.GetIndex("3_17_42", "42"));
            Assert.Equal(-1, db.GetIndex("3_17_42", "4"));
            // The position counts UIDs: position 1 puts 9 after 3, and position 0 puts it first.
            Assert.Equal("3_9_17", db.InsertUIDToList("3_17", 1, 9));
            Assert.Equal("9_3_17", db.InsertUIDToList("3_17", 0, 9));
            Assert.Equal("3_42", db.RemoveUIDFromList("3_17_42", 17));
            // Removing the first UID drops its separator as well. An absent UID (4) leaves the
            // list as it was, and a null list stays null.
            Assert.Equal("17", db.RemoveUIDFromList("3_17", 3));
            Assert.Equal("3_17", db.RemoveUIDFromList("3_17", 4));
            Assert.Null(db.InsertUIDToList(null, 0, 9));
        }

        [Fact]
        public void DeletingTheDefaultElementsMenuKeepsOtherEntitiesMenus()
        {
            SQLiteBusinessDB db = NewDB();
            using (ControlDBHandler handler = new ControlDBHandler())
            {
                TableEntity[] rows = new TableEntity[2];
                for (int i = 0; i < 2; i++)
                {
                    Entity entity = NewEntity("s/tile" + i, "main");
                    rows[i] = db.CreateEntityData(handler, 0, entity);
                    TableElement element = db.CreateElementData(handler, rows[i], entity.Elements[0]);
                    element.menuItemCount = 1;
                    // Both entities' elements get UID 0, and each menu item is tied to its
                    // entity's UID and element 0. The delete below must therefore tell the two
                    // apart by entity.
                    element.childMenuItemList = db.CreateMenuItem(handler, rows[i].UID, 0, new MenuItem { ID = "m" + i }).ToString();
                    db.UpdateElement(handler, rows[i], element);
                }

                db.DeleteAllMenuItemsOfElement(handler, db.GetElement(handler, rows[0].UID, 0));

                Assert.Empty(db.GetMenuItemListOfElement(handler, rows[0].UID, 0));
                Assert.Equal("m1", db.GetMenuItemListOfElement(handler, rows[1].UID, 0).Single().menuItemID);
                // After the delete, the first entity's stored menu list is expected to be null.
                Assert.Null(db.GetEntity(handler, rows[0].UID).childMenuItemList);
            }
        }
    }
}
