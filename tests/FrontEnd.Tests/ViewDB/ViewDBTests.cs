/*
 * Loads the view database plugin once through BPIFactory and checks what it writes to the SQLite
 * business database as a tree of entities is added, updated, cleared and removed. It also covers
 * the plugin's blob serialization, its relay of app lifecycle calls to a host, and its handling of
 * null items. Load sets up process-wide state (the packages variable, the DB, the CCDB path and
 * the file-event manager) and then restores the variable. Child rows are written asynchronously,
 * so tests poll the DB with SpinWait for up to five seconds.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BusinessData;
using Tizen.TV.Service.CoBA.Common;
using Xunit;

namespace FrontEnd.Tests.ViewDB
{
    /// <summary>
    /// Tests in this collection never run alongside other collections, because they share
    /// environment variables, the database path and standard input.
    /// </summary>
    [CollectionDefinition("ViewDB", DisableParallelization = true)]
    public class ViewDBCollection
    {
    }

    /// <summary>036's presentation as its hosts join it, loaded by BPIFactory from the package folder the build fills; it reads
    /// the process's TV_PACKAGES_DIR, CCDB.PATH and standard input, so these tests run alone.</summary>
    [Collection("ViewDB")]
    public class ViewDBTests
    {
        /// <summary>
        /// sync guards the one-time load; bpi caches the plugin instance for every test in the
        /// class.
        /// </summary>
        private static readonly object sync = new object();
        private static BPIBase bpi;

        /// <summary>
        /// Loads the plugin under the lock on first use and returns the cached instance afterwards,
        /// so all tests share one instance and one database file.
        /// </summary>
        internal static BPIBase Load()
        {
            lock (sync)
            {
                if (bpi == null)
                {
                    string root = AppContext.BaseDirectory;
                    // Walks up from the output folder to the one holding FrontEnd.sln; the
                    // trailing slash is trimmed so GetDirectoryName drops a whole level, e.g.
                    // "/repo/tests/bin/" becomes "/repo/tests".
                    while (!File.Exists(Path.Combine(root, "FrontEnd.sln")))
                    {
                        root = Path.GetDirectoryName(root.TrimEnd('/'));
                    }
                    // The previous value is kept and put back after the plugin is allocated, so
                    // the override lasts only for the load.
                    string packages = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
                    Environment.SetEnvironmentVariable("TV_PACKAGES_DIR", Path.Combine(root, "out", "packages"));
                    DB.Initialize("com.quavilor.tv.home.sidebar", new ServiceApplication().DirectoryInfo);
                    // Each run gets a fresh database file named from a new GUID, so rows from
                    // earlier runs never match.
                    CCDB.PATH = Path.Combine(Path.GetTempPath(), "viewdb-" + Guid.NewGuid().ToString("N") + ".db");
                    // The host's event queue (its main loop here is the thread pool).
                    SynchronizationContext current = SynchronizationContext.Current;
                    // The previous context is put back right after initialization, so later code
                    // on this thread is unaffected.
                    SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
                    FSEventManager.Initialize();
                    SynchronizationContext.SetSynchronizationContext(current);
                    // Loads the named assembly from the packages folder set above; the first test
                    // expects the instance type to be ImplDB.
                    bpi = BPIFactory.AllocInstance("ImplViewDB.dll", "com.quavilor.tv.coba.viewdb");
                    Environment.SetEnvironmentVariable("TV_PACKAGES_DIR", packages);
                }
                return bpi;
            }
        }

        /// <summary>
        /// Builds an entity with one element, made current, whose UIJson carries the element id;
        /// the caller picks the class and element ids.
        /// </summary>
        private static Entity NewEntity(string classId, string elementId)
        {
            Entity entity = new Entity { ClassID = classId };
            entity.Elements = new[] { new Element(entity) { ElementID = elementId, UIJson = "{\"id\":\"" + elementId + "\"}" } };
            entity.CurrentElement = entity.Elements[0];
            return entity;
        }

        /// <summary>
        /// Reads the rows stored for a class id through a fresh handler, disposed after each read
        /// so polling loops do not hold one open.
        /// </summary>
        private static TableEntity[] Rows(string classId)
        {
            using (ControlDBHandler handler = new ControlDBHandler())
            {
                return new SQLiteBusinessDB().GetEntityList(handler, classId).ToArray();
            }
        }

        [Fact]
        public void ScreenTreeAddedUpdatedAndRemovedIsWrittenToTheDB()
        {
            BPIBase viewDB = Load();
            Assert.Equal("ImplDB", viewDB.GetType().Name);

            // A GUID suffix keeps class ids unique, since every test writes to the same shared
            // database.
            string id = Guid.NewGuid().ToString("N");
            object root = viewDB.AddItem(null, NewEntity("s/root" + id, "page"));
            // A child of a root not yet written writes the root at once.
            object tile = viewDB.AddItem(root, NewEntity("s/tile" + id, "small"));
            Assert.NotNull(tile);
            // The root row is already there when AddItem returns, while the tile row is polled for
            // below.
            Assert.Single(Rows("s/root" + id));

            // SpinUntil returns false after 5000 ms without a match, which fails the assert.
            Assert.True(SpinWait.SpinUntil(() => Rows("s/tile" + id).Length == 1, 5000));
            // Update and remove of the tile are expected to succeed; its row count is then polled
            // back down to zero.
            Assert.True(viewDB.UpdateItem(tile, NewEntity("s/tile" + id, "large")));
            Assert.True(viewDB.RemoveItem(tile));
            Assert.True(SpinWait.SpinUntil(() => Rows("s/tile" + id).Length == 0, 5000));
        }

        [Fact]
        public void ClearOfAParentWhoseStoredChildListIsEmptyLetsTheRestOfItsBatchBeWritten()
        {
            BPIBase viewDB = Load();
            // The extension type is created by its full name from the plugin's own assembly;
            // ClearChild is reached through its IExtBPIInstance interface.
            var ext = (IExtBPIInstance)Activator.CreateInstance(viewDB.GetType().Assembly.GetType("Tizen.Tv.App.CoBA.ViewDB.BPIBaseExt"));

            string id = Guid.NewGuid().ToString("N");
            object root = viewDB.AddItem(null, NewEntity("s/root" + id, "page"));
            object tile = viewDB.AddItem(root, NewEntity("s/tile" + id, "small"));
            Assert.True(SpinWait.SpinUntil(() => Rows("s/tile" + id).Length == 1, 5000));
            Assert.True(viewDB.RemoveItem(tile));
            Assert.True(SpinWait.SpinUntil(() => Rows("s/tile" + id).Length == 0, 5000));
            // The root, now without children, has an empty child list in its row.
            using (ControlDBHandler handler = new ControlDBHandler())
            {
                // Single throws unless exactly one row exists for the root.
                TableEntity row = new SQLiteBusinessDB().GetEntityList(handler, "s/root" + id).Single();
                // The child list is blanked and saved directly, committing with an OK status, to
                // create the stored state the test name describes.
                row.childEntityList = "";
                new SQLiteBusinessDB().UpdateEntity(handler, row);
                handler.UpdateTransactionStatus(ControlDBHandler.Result.OK);
            }

            // Its clear and a new child go in one batch.
            ext.ClearChild(root);
            viewDB.AddItem(root, NewEntity("s/next" + id, "small"));
            // The new child's row appearing shows that the rest of the batch after the clear was
            // written.
            Assert.True(SpinWait.SpinUntil(() => Rows("s/next" + id).Length == 1, 5000));
        }

        [Fact]
        public void DBChangedEntityListIsABinaryFormatterBlob()
        {
            Load();
            var list = new System.Collections.Generic.List<EntityData>
            {
                new EntityData { entityData = new TableEntity { UID = 7, parentUID = 3, componentID = "s/tile" }, elementDataList = new System.Collections.Generic.List<ElementData>() }
            };
            // The proxy's output is checked by reading it back with BinaryFormatter; SYSLIB0011
            // marks that formatter obsolete, so the warning is silenced around the one call.
            byte[] blob = Singleton<Tizen.Tv.App.CoBA.ViewDB.IPCProxy>.GetInstance().SerializeEntityList(list);
#pragma warning disable SYSLIB0011
            var back = (System.Collections.Generic.List<EntityData>)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(new MemoryStream(blob));
#pragma warning restore SYSLIB0011
            Assert.Equal(7, back.Single().entityData.UID);
            Assert.Equal("s/tile", back.Single().entityData.componentID);
            // An empty list is expected to give null rather than an empty blob.
            Assert.Null(Singleton<Tizen.Tv.App.CoBA.ViewDB.IPCProxy>.GetInstance().SerializeEntityList(new System.Collections.Generic.List<EntityData>()));
        }

        /// <summary>
        /// A host that records lifecycle calls in order; show, hide, low-memory and locale calls
        /// are ignored. App-control calls are recorded with their key=value pairs joined by commas.
        /// </summary>
        private class HostApp : BPIMain
        {
            public readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();
            public string Title => "host";
            public void OnCreate() => Calls.Add("create");
            public void OnTerminate() => Calls.Add("terminate");
            public void OnPause() => Calls.Add("pause");
            public void OnResume() => Calls.Add("resume");
            public void OnShow() { }
            public void OnHide() { }
            public void OnLowMemory() { }
            public void OnLocaleChanged(string changedLocale) { }
            public void OnAppControlReceived(AppControlEventArgs e) => Calls.Add("appcontrol " + string.Join(",", e.control.Select(kv => kv.Key + "=" + kv.Value)));
        }

        [Fact]
        public void ServiceAppRelaysItsLifecycleToTheHost()
        {
            BPIBase viewDB = Load();
            HostApp host = new HostApp();
            viewDB.RegisterApp(host);
            // Standard input is replaced with an empty reader before the run.
            Console.SetIn(new StringReader(""));
            // The argument page=home is expected to come back as an app-control call listing
            // page=home, between create first and terminate last.
            viewDB.RunApplication(new[] { "page=home" });
            Assert.Equal("create", host.Calls.First());
            Assert.Contains("appcontrol page=home", host.Calls);
            Assert.Equal("terminate", host.Calls.Last());
        }

        [Fact]
        public void ItemCallsWithoutAnItemFail()
        {
            BPIBase viewDB = Load();
            // Null items are expected to give false rather than throw.
            Assert.False(viewDB.RemoveItem(null));
            Assert.False(viewDB.UpdateItem(null, NewEntity("s/none", "x")));
        }
    }
}
