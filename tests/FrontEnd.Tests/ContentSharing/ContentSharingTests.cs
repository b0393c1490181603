/*
 * Tests the content sharing resolvers made by ContentResolverFactory. One kind runs requests in
 * this process (Standalone), the other goes through CoSSServiceHost over RPC (Service). The tests
 * also cover the Auto choice between them and the cache manager. Each test builds a provider
 * folder under CoSS.ProviderPath, holding a content.db and a poster file, then sends insert,
 * update, query, copy, delete, refresh or cancel requests. Requests are asynchronous: each call
 * returns a Request, and its outcome arrives later as RequestDoneEventArgs on the listener, which
 * the tests take from blocking queues with a timeout. Tests that start the service stop it in a
 * finally block, so the next test starts with no service running.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoSSService;
using Microsoft.Data.Sqlite;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ContentSharing;
using Tizen.TV.Service.ContentSharing.Cache;
using Tizen.TV.Service.ContentSharing.Common;
using Tizen.TV.Service.ContentSharing.Resolver;
using Xunit;

namespace FrontEnd.Tests.ContentSharing
{
    /// <summary>
    /// DisableParallelization keeps this collection from running at the same time as other test
    /// collections.
    /// </summary>
    [CollectionDefinition("ContentSharing", DisableParallelization = true)]
    public class ContentSharingCollection
    {
    }

    /// <summary>061's resolvers as their users make them (ContentResolverFactory), against CoSS in this process
    /// (Standalone) or the CoSS service stand-in over 059's IPC (Service). The run mode, the service's flag file and
    /// the cache are process-wide, so these tests run alone.</summary>
    [Collection("ContentSharing")]
    public class ContentSharingTests
    {
        /// <summary>
        /// Turns each callback into an item in a blocking queue, so the test thread can wait for
        /// callbacks that arrive on other threads.
        /// </summary>
        private class Listener : IContentResolverListener
        {
            public readonly BlockingCollection<RequestDoneEventArgs> Done = new BlockingCollection<RequestDoneEventArgs>();
            public readonly BlockingCollection<ContentProviderEventType> Link = new BlockingCollection<ContentProviderEventType>();
            public readonly BlockingCollection<bool> FrameworkChanged = new BlockingCollection<bool>();
            public void OnRequestDone(RequestDoneEventArgs args) => Done.Add(args);
            public void OnContentProviderChanged(ContentProviderEventArgs args) => Link.Add(args.EventType);
            public void OnContentSharingFrameworkChanged() => FrameworkChanged.Add(true);

            /// <summary>
            /// Waits up to 60 seconds for the next completed request and checks that it is the one
            /// given. Because it takes the next notice, whichever request that belongs to, tests
            /// wait for each request before sending the next.
            /// </summary>
            public RequestDoneEventArgs Wait(Request request)
            {
                Assert.True(Done.TryTake(out RequestDoneEventArgs args, 60000));
                Assert.Equal(request.RequestID, args.RequestID);
                return args;
            }
        }

        /// <summary>
        /// Creates a ServiceApplication when none is current, so that Application.Current can
        /// supply the id this app uses as its own provider id.
        /// </summary>
        private static string AppId
        {
            get
            {
                if (Application.Current == null)
                {
                    new ServiceApplication();
                }
                return Application.Current.ApplicationInfo.ApplicationId;
            }
        }

        /// <summary>A content provider: its folder under CoSS's providers, its database with a table of contents.</summary>
        private static string NewProvider(string id)
        {
            // Starts the worker threads that run requests before any provider is used.
            WorkerThreads.Start();
            string dir = Path.Combine(CoSS.ProviderPath, id);
            // The unique id supplied by each caller keeps each test's provider folder apart from
            // the others.
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "poster.jpg"), "jpeg");
            using (var conn = new SqliteConnection("Data Source=" + Path.Combine(dir, "content.db")))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    // Dropping the table first leaves it empty even if the folder survived from an
                    // earlier run.
                    cmd.CommandText = "DROP TABLE IF EXISTS content; CREATE TABLE content (id TEXT, title TEXT, path TEXT)";
                    cmd.ExecuteNonQuery();
                }
            }
            return id;
        }

        private static Dictionary<string, string> Map(params string[] kv)
        {
            var map = new Dictionary<string, string>();
            // Arguments are read in key, value pairs: ("id","1","title","News") gives id=1 and
            // title=News. A repeated key overwrites the earlier value, and an odd count throws at
            // kv[i + 1].
            for (int i = 0; i < kv.Length; i += 2)
            {
                map[kv[i]] = kv[i + 1];
            }
            return map;
        }

        private static (IContentResolver, Listener) ServiceResolver()
        {
            var listener = new Listener();
            // No configuration is given, and the first link event must be Connected before the
            // resolver is used.
            var resolver = ContentResolverFactory.CreateContentResolver(listener, null, RuntimeMode.Service);
            Assert.True(listener.Link.TryTake(out ContentProviderEventType link, 60000));
            Assert.Equal(ContentProviderEventType.Connected, link);
            return (resolver, listener);
        }

        private static void StartService()
        {
            // The OS's mark that its app manager is ready, which 059's Stub waits for.
            File.WriteAllText("/run/.amd_ready", "");
            // The ready-mark file is written before Start, because the host waits for it.
            CoSSServiceHost.Start();
        }

        [Fact]
        public void ServiceResolverRunsTheTableRequestsInTheService()
        {
            // The Guid suffix keeps provider ids apart across tests and runs.
            string cp = NewProvider("cp.service." + Guid.NewGuid().ToString("N"));
            StartService();
            try
            {
                var (resolver, listener) = ServiceResolver();
                using (resolver)
                {
                    Assert.IsType<ContentResolverService>(resolver);
                    Assert.True(listener.Wait(resolver.Insert(new SqlInsert { ContentProviderID = cp, Table = "content", Values = Map("id", "1", "title", "News", "path", "poster.jpg") })).Result);
                    // This title is SQL text that tries to end the statement. It must be stored as
                    // a literal value, which the query below checks by reading it back unchanged.
                    Assert.True(listener.Wait(resolver.Insert(new SqlInsert { ContentProviderID = cp, Table = "content", Values = Map("id", "2", "title", "x'); DROP TABLE content;--") })).Result);
                    // ResponseInfo.Count is the number of rows touched; exactly one row has id 1.
                    Assert.Equal(1, listener.Wait(resolver.Update(new SqlUpdate { ContentProviderID = cp, Table = "content", Values = Map("title", "Sport"), Where = Map("id", "1") })).ResponseInfo.Count);

                    Request query = resolver.Query(new SqlQuery { ContentProviderID = cp, Table = "content", Columns = new List<string> { "id", "title" } });
                    listener.Wait(query);
                    // Query rows are not part of the done notice; they are fetched separately
                    // through GetResponseInfo.
                    resolver.GetResponseInfo(query, out ResponseInfo rows);
                    // Rows are sorted before comparing, so the order the service returns them in
                    // does not matter.
                    Assert.Equal(new[] { "1:Sport", "2:x'); DROP TABLE content;--" }, rows.Rows.Select(r => r["id"] + ":" + r["title"]).OrderBy(s => s));

                    string destination = Path.Combine(Path.GetTempPath(), "coss-copy-" + Guid.NewGuid().ToString("N"));
                    // Copies the file named in row 1's path column, resolved inside the provider
                    // folder, into a new temp folder.
                    var copied = listener.Wait(resolver.CopyTo(new SqlCopyTo { ContentProviderID = cp, Table = "content", Column = "path", Where = Map("id", "1"), Destination = destination }));
                    Assert.Equal(1, copied.ResponseInfo.Count);
                    Assert.Equal("jpeg", File.ReadAllText(Path.Combine(destination, "poster.jpg")));

                    // Deleting row 2 touches exactly one row.
                    Assert.Equal(1, listener.Wait(resolver.Delete(new SqlDelete { ContentProviderID = cp, Table = "content", Where = Map("id", "2") })).ResponseInfo.Count);
                }
            }
            finally
            {
                CoSSServiceHost.Stop();
            }
        }

        [Fact]
        public void CancelledRequestEndsWithoutRunning()
        {
            string cp = NewProvider("cp.cancel." + Guid.NewGuid().ToString("N"));
            StartService();
            // The gate keeps every worker thread busy until it is released.
            var gate = new System.Threading.ManualResetEventSlim();
            try
            {
                var (resolver, listener) = ServiceResolver();
                using (resolver)
                {
                    // Both worker threads held, so the request waits in the queue.
                    for (int i = 0; i < WorkerThreads.Count; i++)
                    {
                        // Each task waits at most 5 seconds, so the workers are freed even if the
                        // gate is never set.
                        FSParallelThread.Task(o => { gate.Wait(5000); return null; });
                    }
                    Request insert = resolver.Insert(new SqlInsert { ContentProviderID = cp, Table = "content", Values = Map("id", "1") });
                    // The insert is cancelled while still queued: it completes with Result false
                    // and the message Cancelled, and the query of 0 rows confirms it never ran.
                    resolver.CancelRequest(new List<Request> { insert });
                    gate.Set();

                    var done = listener.Wait(insert);
                    Assert.False(done.Result);
                    Assert.Equal("Cancelled", done.ResponseInfo.Message);
                    Assert.Equal(0, listener.Wait(resolver.Query(new SqlQuery { ContentProviderID = cp, Table = "content" })).ResponseInfo.Count);
                }
            }
            finally
            {
                // Setting the gate again here frees the workers if an assertion failed before the
                // earlier Set.
                gate.Set();
                CoSSServiceHost.Stop();
            }
        }

        [Fact]
        public void ServiceTellsItsProvidersAndTheirChangesAndRefusesAPrivateCache()
        {
            string cp = NewProvider("cp.refresh." + Guid.NewGuid().ToString("N"));
            // A provider under this app's own id, so that GetContentProviderInfo has something to
            // report.
            NewProvider(AppId);
            StartService();
            try
            {
                var (resolver, listener) = ServiceResolver();
                using (resolver)
                {
                    resolver.GetContentSharingFrameworkInfo(out ContentSharingFrameworkInfo info);
                    Assert.Equal(CoSS.Version, info.Version);
                    // Every provider folder is listed, with its base path under CoSS.ProviderPath.
                    Assert.Contains(info.AllContentProviders, p => p.ID == cp && p.BasePath == Path.Combine(CoSS.ProviderPath, cp));

                    resolver.GetContentProviderInfo(out ContentProviderInfo own);
                    Assert.Equal(AppId, own.ID);

                    Assert.True(listener.Wait(resolver.Refresh(new SqlRefresh { ContentProviderID = cp })).Result);
                    // A refresh also raises a framework-changed notice, which the test waits up to
                    // 5 seconds for.
                    Assert.True(listener.FrameworkChanged.TryTake(out _, 5000));

                    // The service keeps the shared cache of the drive's share (or the cache already set): its refusal
                    // comes back as an exception.
                    var refused = Assert.ThrowsAny<Exception>(() => resolver.SetUserConfigurationInfo(new UserConfigurationInfo { CacheMode = CacheMode.Share, CacheSize = 10 }));
                    // Either message is accepted, because which refusal comes depends on the cache
                    // state left in the process.
                    Assert.Matches("Cannot change CacheSize \\(10\\)|already set", refused.Message);
                }
            }
            finally
            {
                CoSSServiceHost.Stop();
            }
        }

        [Fact]
        public void StandaloneResolverRunsTheRequestsInThisProcess()
        {
            string cp = NewProvider("cp.standalone." + Guid.NewGuid().ToString("N"));
            var listener = new Listener();
            // Standalone needs no running service; requests are served in this process.
            using (var resolver = ContentResolverFactory.CreateContentResolver(listener, null, RuntimeMode.Standalone))
            {
                Assert.IsType<ContentResolverStandalone>(resolver);
                Assert.True(listener.Wait(resolver.Insert(new SqlInsert { ContentProviderID = cp, Table = "content", Values = Map("id", "7", "title", "Film") })).Result);
                // Where matches on the title, and exactly one row is expected.
                var found = listener.Wait(resolver.Query(new SqlQuery { ContentProviderID = cp, Table = "content", Where = Map("title", "Film") }));
                Assert.Equal("7", found.ResponseInfo.Rows.Single()["id"]);
            }
        }

        [Fact]
        public void AutoModeUsesTheServiceWhileItsFlagFileIsThereElseStandaloneOnASmallSet()
        {
            StartService();
            try
            {
                var listener = new Listener();
                using (var resolver = ContentResolverFactory.CreateContentResolver(listener, null, RuntimeMode.Auto))
                {
                    // While the service's flag file is present, Auto picks the service resolver.
                    Assert.IsType<ContentResolverService>(resolver);
                }
            }
            finally
            {
                CoSSServiceHost.Stop();
            }
            // No flag: the DDR size read is 0 (the 256M set), under D250MB.
            using (var resolver = ContentResolverFactory.CreateContentResolver(new Listener(), null, RuntimeMode.Auto))
            {
                Assert.IsType<ContentResolverStandalone>(resolver);
            }
            // RuntimeMode.Test is refused by the factory with an ArgumentException, even when a
            // configuration is given.
            Assert.Throws<ArgumentException>(() => ContentResolverFactory.CreateContentResolver(new Listener(), new UserConfigurationInfo(), RuntimeMode.Test));
        }

        [Fact]
        public void WithoutTheServiceTheResolverIsNotConnectedAndItsCallsFail()
        {
            // The service is not started here, so the link event is NotConnected and a request
            // throws at once instead of being queued.
            WorkerThreads.Start();
            var listener = new Listener();
            using (var resolver = ContentResolverFactory.CreateContentResolver(listener, null, RuntimeMode.Service))
            {
                Assert.True(listener.Link.TryTake(out ContentProviderEventType link, 60000));
                Assert.Equal(ContentProviderEventType.NotConnected, link);
                Assert.Throws<Tizen.Applications.RPCPort.NotConnectedSocketException>(() => resolver.Insert(new SqlInsert()));
            }
        }

        [Fact]
        public void BadRequestsFailIntoTheResponsePoolAndPathsStayInTheProvider()
        {
            string cp = NewProvider("cp.rules." + Guid.NewGuid().ToString("N"));
            var listener = new Listener();
            using (var resolver = ContentResolverFactory.CreateContentResolver(listener, null, RuntimeMode.Standalone))
            {
                // The where key is an expression, not a column name, so the query fails as an
                // unknown column. Its response is still kept in the shared ResponsePool under the
                // request id.
                var badColumn = listener.Wait(resolver.Query(new SqlQuery { ContentProviderID = cp, Table = "content", Where = Map("title = title OR 1", "x") }));
                Assert.False(badColumn.Result);
                Assert.True(Singleton<ResponsePool>.GetInstance().TryGet(badColumn.RequestID, out ResponseInfo info));
                Assert.Contains("Unknown column", info.Message);

                // A provider id with no folder makes the insert fail.
                Assert.False(listener.Wait(resolver.Insert(new SqlInsert { ContentProviderID = "cp.none", Table = "content", Values = Map("id", "1") })).Result);

                // A stored path that climbs out of the provider folder is accepted on insert but
                // refused on copy.
                listener.Wait(resolver.Insert(new SqlInsert { ContentProviderID = cp, Table = "content", Values = Map("id", "9", "path", "../../../../etc/hostname") }));
                var escape = listener.Wait(resolver.CopyTo(new SqlCopyTo { ContentProviderID = cp, Table = "content", Column = "path", Where = Map("id", "9"), Destination = Path.GetTempPath() }));
                Assert.False(escape.Result);
                Assert.Contains("Not in the provider's folder", escape.ResponseInfo.Message);
            }
        }

        [Fact]
        public void CacheKeepsTheMostRecentlyUsedFilesWithinItsSize()
        {
            WorkerThreads.Start();
            AppId.ToString();
            // CoSS is initialised in Standalone mode before the cache manager is fetched.
            CoSS.Initialize(RuntimeMode.Standalone);
            // A private cache of 1 MB.
            CacheManager cache = CacheManager.GetInstance(true, CacheMode.Private, 1);
            Assert.True(CacheManager.GetPathInfo(out string basePath, out long avail));
            Assert.Equal(Application.Current.DirectoryInfo.Data, basePath);

            string id = Guid.NewGuid().ToString("N");
            string a = Path.Combine(basePath, id + "a.bin"), b = Path.Combine(basePath, id + "b.bin");
            // Each file is 600 KB. After the second one the total, 1200 KB, exceeds 1024 KB, so
            // the older entry a is evicted and its file deleted, while b, the most recent, stays.
            File.WriteAllBytes(a, new byte[600 * 1024]);
            Assert.True(cache.Set(id + "a", a, "image"));
            File.WriteAllBytes(b, new byte[600 * 1024]);
            Assert.True(cache.Set(id + "b", b, "image"));

            Assert.False(cache.Get(id + "a", out _, "image"));
            Assert.False(File.Exists(a));
            Assert.True(cache.Get(id + "b", out string value, "image"));
            Assert.Equal(b, value);
            // Setting an entry for a file that does not exist fails.
            Assert.False(cache.Set(id + "c", Path.Combine(basePath, id + "missing.bin"), "image"));
        }
    }
}
