/*
 * Checks the context-aware manager's service calls. The tests start the service, choose a source
 * and model, read the channel list back as JSON and remove channels, watching the change event. A
 * last test writes a selected setting and a first-screen action through the API instance. The
 * manager's members are called statically, and no test here puts back a channel it removed.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Tizen.TV.ContextAware;
using Xunit;

namespace FrontEnd.Tests.ContextAware
{
    public class ContextAwareTests
    {
        /// <summary>
        /// Parses a channel-list JSON whose root holds a "ChList" array and returns each entry's
        /// "ServiceID" in array order, keeping duplicates. GetProperty throws KeyNotFoundException
        /// if either property is absent.
        /// </summary>
        private static List<string> ServiceIds(string channelList)
        {
            var ids = new List<string>();
            // The using block disposes the document's pooled buffers; the strings from GetString
            // are new strings, so they stay valid after disposal.
            using (JsonDocument document = JsonDocument.Parse(channelList))
            {
                foreach (JsonElement channel in document.RootElement.GetProperty("ChList").EnumerateArray())
                {
                    ids.Add(channel.GetProperty("ServiceID").GetString());
                }
            }
            return ids;
        }

        [Fact]
        public void ChannelListOfTheSourceAndModelComesBackWithItsSize()
        {
            Assert.True(ContextAwareManager.InitService());
            Assert.True(ContextAwareManager.SetSourceAndModel(ContextAwareSrcType.Tv, ContextAwareModelType.Smart));

            // The count is passed by ref and must come back holding the number of channels; the
            // last assertion compares it with the parsed list's length.
            int count = 0;
            Assert.True(ContextAwareManager.GetChannelList(out string channelList, ref count));

            List<string> ids = ServiceIds(channelList);
            Assert.Contains("svc-7-1", ids);
            Assert.Equal(ids.Count, count);
        }

        [Fact]
        public void RemovingAChannelRaisesChannelChangedUntilTheHandlerIsRemoved()
        {
            var events = new List<ChannelChangedEventArgs>();
            EventHandler<ChannelChangedEventArgs> handler = (sender, args) => events.Add(args);
            ContextAwareManager.InitService();

            ContextAwareManager.ChannelChanged += handler;
            // Only this removal happens while the handler is attached, so exactly one event is
            // expected, and its data must be the list without "svc-11-2".
            ContextAwareManager.RemoveChannelFromListWithServiceID(11, 2, "svc-11-2", ContextAwareSrcExtType.Air);
            ContextAwareManager.ChannelChanged -= handler;
            // This removal happens after the handler is detached, so it must add nothing to
            // events.
            ContextAwareManager.RemoveChannelFromListWithServiceID(24, -1, "svc-24", ContextAwareSrcExtType.Cable);

            int count = 0;
            ContextAwareManager.GetChannelList(out string channelList, ref count);
            Assert.DoesNotContain("svc-11-2", ServiceIds(channelList));
            Assert.Single(events);
            Assert.Equal(ContextAwareEventType.ChannelListChanged, events[0].EventType);
            Assert.DoesNotContain("svc-11-2", ServiceIds(events[0].EventData));
        }

        [Fact]
        public void RemovingAChannelNotInTheListOfThatSourceFails()
        {
            ContextAwareManager.InitService();

            // The first call names a service that the TV list holds, but under the Cable source,
            // so it must fail as not in that source's list; the second names a channel that
            // appears nowhere.
            Assert.Throws<InvalidOperationException>(() => ContextAwareManager.RemoveChannelFromListWithServiceID(7, 1, "svc-7-1", ContextAwareSrcExtType.Cable));
            Assert.Throws<InvalidOperationException>(() => ContextAwareManager.RemoveChannelFromListWithServiceID(99, 1, "svc-99-1", ContextAwareSrcExtType.Air));
        }

        [Fact]
        public void SettingsAndFirstScreenReachTheService()
        {
            IContextAwareAPI api = ContextAwareAPI.GetInstance();

            Assert.True(api.IntializeService());
            Assert.True(api.WriteSelectedItem("{\"group\":\"QuickSetting\",\"id\":\"picture\",\"pos\":1}"));
            // SetFirstscreenAction returns nothing to check; the test requires only that it runs
            // between initialize and finalize without throwing.
            ContextAwareManager.SetFirstscreenAction("s/firstscreen", "{\"type\":\"tile\"}");
            Assert.True(api.FinalizeService());
        }
    }
}
