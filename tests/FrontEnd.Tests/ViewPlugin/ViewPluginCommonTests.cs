/*
 * Checks the view plugin's shared helpers: the IPC stub that passes incoming calls on to
 * registered listeners, the manager that waits for another app's database path, the JSON map
 * reader and writer, and the helper that disposes a view and clears its reference. The IPC test is
 * itself the listener: it registers with the stub, sends a call through a proxy and looks for that
 * call in its own record.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.Applications;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common.CustomIPC.Proxy;
using Tizen.TV.Service.ViewPlugin.Common;
using Xunit;

namespace FrontEnd.Tests.ViewPluginCommon
{
    public class IPCStubTests : IReceived
    {
        private readonly List<string> calls = new List<string>();

        /// <summary>
        /// Records each call as its function name and the bundle's page item; the list is locked so
        /// records made from other threads do not collide.
        /// </summary>
        public void Received(string process, string funcName, Bundle data)
        {
            lock (calls)
            {
                calls.Add(funcName + " " + data.GetItem<string>("page"));
            }
        }

        [Fact]
        public void CallOnTheDGPPortReachesTheStubsListeners()
        {
            // The OS's mark that its app manager is ready, which 059's Stub waits for before it listens.
            System.IO.File.WriteAllText("/run/.amd_ready", "");
            WorkerThreads.Start();
            IPC_Stub.GetInstance().Initialize();
            // Polls up to 100 times, 20 ms apart, so the stub has about two seconds to start
            // listening before the listener is registered.
            for (int i = 0; i < 100 && (IPC_Stub.stub == null || !IPC_Stub.stub.IsListening()); i++)
            {
                Thread.Sleep(20);
            }
            IPC_Stub.GetInstance().RegisterListener(this);

            var proxy = new Proxy("com.quavilor.tv.csfs", "DGP_STUB");
            proxy.Connect();
            var data = new Bundle();
            data.AddItem("page", "home");
            proxy.SendSync("UpdateAll", data);

            IPC_Stub.GetInstance().UnregisterListener(this);
            // The listener is unregistered before the assert, so a failing assert leaves no
            // listener behind on the shared stub.
            Assert.Contains("UpdateAll home", calls);
        }
    }

    public class IPCManagerTests
    {
        [Fact]
        public void DBPathGivesUpWhenTheStubAppNeverWritesItsDatabase()
        {
            // Starts as an empty string, so a null read afterwards shows DBPath really returned
            // null.
            string path = "";
            IPCManager.GetInstance().ProxyInit("com.quavilor.tv.home.absent");
            // Runs on a background thread so Join can bound the wait at 60 seconds, and a thread
            // still waiting cannot keep the test process alive.
            var wait = new Thread(() => path = IPCManager.GetInstance().DBPath()) { IsBackground = true };
            wait.Start();

            Assert.True(wait.Join(60000));
            Assert.Null(path);
        }
    }

    public class JsonMapTests
    {
        [Fact]
        public void ParsedTreeIsReadByPath()
        {
            using (var map = new JsonMap())
            {
                Assert.True(map.Parse("{\"type\":\"tile\",\"size\":{\"w\":12,\"list\":[1,2.5]},\"show\":true}"));
                Assert.Equal("tile", map.GetValueStr(map.GetNode("type")));
                Assert.Equal(12, map.GetValueInt(map.GetNode("size.w")));
                // Array elements are addressed by their index in the dotted path: list.1 is the
                // second element, 2.5.
                Assert.Equal(2.5, map.GetValueDbl(map.GetNode("size.list.1")));
                Assert.True(map.GetValueBool(map.GetNode("show")));
                // The root has three children, type, size and show; the children of size do not
                // count.
                Assert.Equal(3, map.GetChildNodeCount(map.GetRootNode()));
            }
        }

        [Fact]
        public void TextThatIsNotJsonIsRefused()
        {
            using (var map = new JsonMap())
            {
                Assert.False(map.Parse("type=tile"));
            }
        }

        [Fact]
        public void TwoThreadsParsingOneTilesMapBothSucceed()
        {
            // A tile re-parses its one map on every property read, from whichever thread reads it.
            using (var map = new JsonMap())
            {
                string json = "{\"title\":\"a\",\"subtitle\":\"b\",\"list\":[1,2,3],\"size\":{\"w\":1,\"h\":2}}";
                Exception fault = null;
                int refused = 0;
                // Both threads run this same loop on one map, 20000 parses each; a refused parse
                // is counted with Interlocked and an exception is kept for the asserts.
                ThreadStart parse = () =>
                {
                    try
                    {
                        for (int i = 0; i < 20000; i++)
                        {
                            if (!map.Parse(json))
                            {
                                Interlocked.Increment(ref refused);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        fault = e;
                    }
                };
                var other = new Thread(parse);
                other.Start();
                parse();
                other.Join();
                Assert.Null(fault);
                Assert.Equal(0, refused);
            }
        }

        [Fact]
        public void PairIsWrittenAsJsonObject()
        {
            var pair = new JsonMapPair();
            pair.Add("ViewState", "Touch");
            pair.Add("title", "a \"b\"");
            // Inner quotes come out escaped as backslash-quote.
            Assert.Equal("{\"ViewState\":\"Touch\",\"title\":\"a \\\"b\\\"\"}", pair.ToJsonString());
        }
    }

    public class EraseUtilTests
    {
        [Fact]
        public void ErasedViewLeavesItsParentAndTheReference()
        {
            var parent = new View();
            var child = new View();
            parent.Add(child);

            // Takes the reference by ref, so it can set the caller's variable to null as well as
            // take the view out of its parent.
            EraseUtil.DisposeAndErase(ref child);

            Assert.Null(child);
            Assert.Equal(0u, parent.ChildCount);
        }
    }
}
