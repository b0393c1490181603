/*
 * Exercises the CoBA common helpers: the slot-based log formatter, the config adapter with its
 * change listeners, the JSON builder and path reader, and the worker threads. The formatter writes
 * into a caller-sized buffer and ends the text with '\0'. Config values are set, read back and
 * reported to a registered listener. JSON built from nested map pairs is parsed again and read by
 * dotted paths. The worker test checks that a synchronous task runs off the calling thread and
 * hands its result back.
 */
using System;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;
using Xunit;

namespace FrontEnd.Tests.CoBACommon
{
    public class LoggingFormatTests
    {
        [Fact]
        public void FormattedLogFillsNumberStringAndFractionSlots()
        {
            // MakeString is expected to write into dest's own characters and end the text with
            // '\0', so the result is read up to the first NUL.
            string dest = new string('.', 64);
            FSLogger.MakeString(dest, "id:%d1 name:%s1 rate:%f1 %d2end", 42, FSLogAttr.LOG_ATTR_TODO, 9999999, 9999999, 9999999,
                "tv", null, null, null, null, 3.5, 9999999, 9999999, 9999999, 9999999);
            FSLogger.DecimalPointDigit = 6;
            Assert.Equal("id:42 name:tv rate:3.500000 end", dest.Split('\0')[0]);
        }

        [Fact]
        public void FormattedLogCutsAtTheBuffer()
        {
            // An 8-character buffer holds seven characters plus the terminating NUL, so
            // "abcdefghij" is cut to "abcdefg".
            string dest = new string('.', 8);
            FSLogger.MakeString(dest, "%s1", 9999999, 9999999, 9999999, 9999999, 9999999,
                "abcdefghij", null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999);
            Assert.Equal("abcdefg", dest.Split('\0')[0]);
        }
    }

    /// <summary>
    /// The test class is itself the listener; OnChange records the last key and value heard.
    /// </summary>
    public class SettingsTests : IConfigIntListener
    {
        private FSConfigAdapter.IntKey heardKey;
        /// <summary>
        /// -1 means no change has been heard yet.
        /// </summary>
        private int heardValue = -1;

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            heardKey = key;
            heardValue = changedValue;
        }

        [Fact]
        public void IntSettingIsStoredReadBackAndHeard()
        {
            FSConfigAdapter config = FSConfigAdapter.GetInstance();
            Assert.True(config.RegisterConfigIntChanged(FSConfigAdapter.IntKey.ScheduleManagerState, this));

            // The listener is expected to be called before this returns, since the asserts below
            // do not wait.
            Assert.True(config.SetConfigInt(FSConfigAdapter.IntKey.ScheduleManagerState, 7));

            Assert.True(config.GetConfigInt(FSConfigAdapter.IntKey.ScheduleManagerState, out int value));
            Assert.Equal(7, value);
            Assert.Equal(FSConfigAdapter.IntKey.ScheduleManagerState, heardKey);
            Assert.Equal(7, heardValue);
            // Unregisters so the singleton does not keep calling this instance after the test.
            config.UnregisterConfigIntChanged(FSConfigAdapter.IntKey.ScheduleManagerState, this);
        }

        [Fact]
        public void KeyWithNoStorePathIsRefused()
        {
            FSConfigAdapter config = FSConfigAdapter.GetInstance();
            // This key has no store path, so both set and get fail and the out value is left at 0.
            Assert.False(config.SetConfigInt(FSConfigAdapter.IntKey.ACTIVATE_ECO_MODE, 1));
            Assert.False(config.GetConfigInt(FSConfigAdapter.IntKey.ACTIVATE_ECO_MODE, out int value));
            Assert.Equal(0, value);
        }

        [Fact]
        public void StorePathSettingIsReadBack()
        {
            FSConfigAdapter config = FSConfigAdapter.GetInstance();
            // String settings are addressed by their store path directly.
            Assert.True(config.SetConfigStr("memory/coba-test/name", "living room"));
            Assert.True(config.GetConfigStr("memory/coba-test/name", out string value));
            Assert.Equal("living room", value);
        }
    }

    public class JsonTests
    {
        [Fact]
        public void BuiltJsonParsesBackByPath()
        {
            using var extension = new JsonMapPair();
            // The embedded quotes must survive ToJsonString and parsing unchanged.
            extension.Add("btn_text", "Open \"now\"");
            extension.Add("sync_range", 12);
            using var pair = new JsonMapPair();
            pair.Add("type", "ButtonPreviewLayer");
            pair.Add("extension", extension);
            pair.Add("visible", true);

            using var map = new JsonMap();
            Assert.True(map.Parse(pair.ToJsonString()));
            Assert.Equal("Open \"now\"", map.GetValueStr(map.GetNode("extension.btn_text")));
            Assert.Equal(12, map.GetValueInt(map.GetNode("extension.sync_range")));
            Assert.True(map.CheckValueBool(map.GetNode("visible"), true));
            // The root has three children: type, extension and visible.
            Assert.Equal(3, map.GetChildNodeCount(map.GetRootNode()));
        }

        [Fact]
        public void ArrayItemsAndMissingNodes()
        {
            using var map = new JsonMap();
            Assert.True(map.Parse("{\"apps\":[{\"id\":\"a\"},{\"id\":\"b\"}], \"n\": -2.5}"));
            var apps = map.GetNode("apps");
            Assert.Equal(JsonMapNodeType.JSONMAP_NODE_TYPE_ARRAY, map.GetNodeType(apps));
            // GetChildNode indexes arrays from 0, so 1 is the second app; GetNode with a node
            // argument resolves the path relative to that node.
            Assert.Equal("b", map.GetValueStr(map.GetNode(map.GetChildNode(apps, 1), "id")));
            Assert.Equal(-2.5, map.GetValueDbl(map.GetNode("n")));
            // A missing path, including an out-of-range array index, gives IntPtr.Zero, and
            // reading an int from that gives null rather than 0.
            Assert.Equal(IntPtr.Zero, map.GetNode("apps.5"));
            Assert.Null(map.GetValueInt(map.GetNode("missing")));
            Assert.Equal("a", JsonMap.ParseGetValueStr("{\"x\":{\"y\":\"a\"}}", "x.y"));
        }

        [Fact]
        public void BrokenJsonIsRefused()
        {
            using var map = new JsonMap();
            // An unbalanced bracket makes Parse return false, and reads afterwards give an empty
            // string, not null.
            Assert.False(map.Parse("{\"a\": [1, 2}"));
            Assert.Equal(string.Empty, map.GetValueStr(map.GetNode("a")));
        }
    }

    public class WorkerTests
    {
        [Fact]
        public void SyncTaskRunsOnAWorkerAndReturnsItsResult()
        {
            // The workers must be started before a task is queued.
            WorkerThreads.Start();
            int caller = Thread.CurrentThread.ManagedThreadId;
            // The lambda adds 1000 when run on the caller's thread, so 42 (21 * 2) shows the
            // synchronous task ran on another thread and returned its result to the caller.
            object result = FSParallelThread.Task(o => (int)o * 2 + (Thread.CurrentThread.ManagedThreadId == caller ? 1000 : 0), 21, true);
            Assert.Equal(42, result);
        }
    }
}
