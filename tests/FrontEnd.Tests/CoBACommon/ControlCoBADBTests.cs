/*
 * Runs batches of inserts, updates and deletes through the ControlCoBADB singleton, each test
 * against a fresh table. The constructor initialises DB for a test app and then creates a table
 * named from a new Guid. This keeps the shared singleton from seeing rows left by another test.
 * ExecuteMulti takes one dictionary per row, whose COMMAND entry selects the operation, and a
 * failing row undoes its whole batch.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Xunit;

namespace FrontEnd.Tests.CoBACommon
{
    public class ControlCoBADBTests
    {
        private readonly ControlCoBADB db;
        private readonly string table = "t" + Guid.NewGuid().ToString("N");

        public ControlCoBADBTests()
        {
            DB.Initialize("org.test.coba-db", new ServiceApplication().DirectoryInfo);
            db = Singleton<ControlCoBADB>.GetInstance();
            // Id is TEXT UNIQUE and is passed as the key column; Data holds the payload text.
            db.CreateDBTable(table, new Dictionary<string, string> { { FieldNameBase.Id, "TEXT UNIQUE" }, { "Data", "TEXT" } }, FieldNameBase.Id);
        }

        /// <summary>
        /// Data is added only when given, so a row without it leaves that column out.
        /// </summary>
        private static Dictionary<string, string> Row(string command, string id, string data = null)
        {
            var row = new Dictionary<string, string> { { ControlCoBADB.MultiParam.COMMAND, command }, { FieldNameBase.Id, id } };
            if (data != null)
            {
                row.Add("Data", data);
            }
            return row;
        }

        [Fact]
        public void BatchIsStoredAndReadBack()
        {
            // An update names the column in KEY and carries the new text in VALUE.
            var update = Row(ControlCoBADB.Command.UPDATE, "a");
            update.Add(ControlCoBADB.MultiParam.KEY, "Data");
            update.Add(ControlCoBADB.MultiParam.VALUE, "{\"v\":2}");

            // Rows run in order: insert a and b (b's text holds a single quote), change a's Data,
            // delete b; one row with {"v":2} should remain.
            db.ExecuteMulti(table, new List<Dictionary<string, string>>
            {
                Row(ControlCoBADB.Command.INSERT, "a", "{\"v\":1}"),
                Row(ControlCoBADB.Command.INSERT, "b", "O'Brien"),
                update,
                Row(ControlCoBADB.Command.DELETE, "b"),
            });

            Assert.True(db.CheckTable(table));
            var rows = db.GetAllData(table);
            Assert.Single(rows);
            Assert.Equal("{\"v\":2}", db.GetData(table, "a")[0]["Data"]);
        }

        [Fact]
        public void FailedRowRollsBackItsBatch()
        {
            // The update has no KEY or VALUE and fails, so the insert of a before it is rolled
            // back too and the table ends empty.
            db.ExecuteMulti(table, new List<Dictionary<string, string>>
            {
                Row(ControlCoBADB.Command.INSERT, "a", "{}"),
                Row(ControlCoBADB.Command.UPDATE, "a"),
            });

            Assert.Empty(db.GetAllData(table));
        }

        [Fact]
        public void MissingTableIsReported()
        {
            // For an unknown table, CheckTable returns false and GetData returns null rather than
            // an empty list.
            Assert.False(db.CheckTable(table + "x"));
            Assert.Null(db.GetData(table + "x", "a"));
        }

        [Fact]
        public void ColumnLeftOutOfAnInsertIsReadAsEmpty()
        {
            // Only Id is inserted; the omitted Data column is expected to read back as "", not
            // null.
            db.InsertDB(table, new Dictionary<string, string> { { FieldNameBase.Id, "a" } });

            var rows = db.GetData(table, "a");
            Assert.NotNull(rows);
            Assert.Equal("", Assert.Single(rows)["Data"]);
        }
    }
}
