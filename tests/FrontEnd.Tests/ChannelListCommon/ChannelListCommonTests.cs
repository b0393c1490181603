/*
 * Exercises the channel list's shared caches, event bus and number entry against the stubbed
 * broadcast service. Tests set the current channel through a short-lived navigation object,
 * invalidate the cache so the next read sees the change, and then check which returned items are
 * marked selected. Event tests register a callback, send, unregister and check exactly what
 * arrived. Number input is fed key names and is expected to raise one event carrying the typed
 * digits.
 */
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.FLUX.Component;
using Xunit;

namespace FrontEnd.Tests.ChannelListCommon
{
    // The channel list is stubs/native/tvs-channels.txt; the service's current channel is one per process, so these
    // share the broadcast service's collection.
    [Collection("BroadcastService")]
    public class ChannelListCommonTests
    {
        [Fact]
        public void CategoryAllListsTheServicesChannels()
        {
            // Invalidates first so a category list cached by an earlier test is not returned in
            // place of the stub's services.
            CategoryCache.Invalidate();

            Assert.Equal(new ulong[] { 1001, 1002, 1003 }, CategoryCache.GetServices(Category.CategoryAll));
        }

        [Fact]
        public void ChannelCacheMarksTheCurrentService()
        {
            // The navigation is disposed right after SetService, and the assert expects 1 as the
            // success result.
            using (IServiceNavigation navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0))
            {
                Assert.Equal(1, navigation.SetService(1002));
            }
            // Invalidates after the current service changes so the cache is rebuilt with 1002 as
            // current.
            ChannelCache.Invalidate();

            // 4242 is not in the service's channel list.
            List<ChannelItemData> items = ChannelCache.GetChannelItemData(new List<ulong> { 1001, 1002, 4242 });

            // Unknown ids are dropped rather than turned into items, so three requested ids give
            // two items in request order.
            Assert.Equal(new ulong[] { 1001, 1002 }, items.ConvertAll(i => i.ServiceId));
            Assert.False(items[0].IsSelected);
            Assert.True(items[1].IsSelected);
            // A single-id lookup of an unknown id throws instead of being skipped.
            Assert.Throws<ChannelCache.NoChannelFound>(() => ChannelCache.GetChannelItemData(4242UL));
        }

        [Fact]
        public void ChannelCacheUnmarksTheOldServiceMissingFromTheNextList()
        {
            using (IServiceNavigation navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0))
            {
                Assert.Equal(1, navigation.SetService(1002));
            }
            ChannelCache.Invalidate();
            // Keeps the item fetched while 1002 was current; the cache is not invalidated again
            // before the next read.
            ChannelItemData old = ChannelCache.GetChannelItemData(1002UL);
            using (IServiceNavigation navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0))
            {
                Assert.Equal(1, navigation.SetService(1003));
            }

            // 1002 is absent from this request, yet its earlier item is expected to lose its mark,
            // so reading the list clears the old selection on the cached item itself.
            List<ChannelItemData> items = ChannelCache.GetChannelItemData(new List<ulong> { 1001, 1003 });

            Assert.True(items[1].IsSelected);
            Assert.False(old.IsSelected);
        }

        [Fact]
        public void SentEventReachesHandlersUntilUnregistered()
        {
            var received = new List<(object, object)>();
            // Records each call's event data together with the user value given at registration.
            EventManager.EventCallback callback = (data, user) => received.Add((data, user));
            EventManager.Instance.RegisterEvent(Event.SortModeChanged, callback, "user");

            EventManager.Instance.SendEvent(Event.SortModeChanged, 5);
            EventManager.Instance.UnregisterEvent(Event.SortModeChanged, callback);
            EventManager.Instance.SendEvent(Event.SortModeChanged, 6);

            // Only the event sent before unregistering arrives, paired with "user"; the value 6 is
            // never seen.
            Assert.Equal(new List<(object, object)> { (5, "user") }, received);
        }

        /// <summary>
        /// Minimal layout for NumberInput: a real TextBox, with show, hide and dispose doing
        /// nothing.
        /// </summary>
        private class Layout : INumberInputLayout
        {
            public TextBox TextBox { get; } = new TextBox();
            public void ShowLayout() { }
            public void HideLayout() { }
            public void CallDispose() { }
        }

        [Fact]
        public void NumberInputSendsTheDigitsOnEnterWithoutALeadingZero()
        {
            // Installs a plain synchronization context on the test thread before NumberInput is
            // created.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            var numbers = new List<object>();
            EventManager.EventCallback callback = (data, user) => numbers.Add(data);
            EventManager.Instance.RegisterEvent(Event.NumberEntered, callback);
            var input = new NumberInput(new Layout());

            // Each digit and Return is accepted; the leading 0 is dropped, so 0, 7, 1 and Enter
            // give "71".
            foreach (string key in new[] { "0", "7", "1", "Return" })
            {
                Assert.True(input.ProcessKey(key));
            }
            // A key the input does not handle returns false.
            Assert.False(input.ProcessKey("XF86Info"));
            // Stops input and unregisters so later tests do not receive NumberEntered events.
            input.Stop();
            EventManager.Instance.UnregisterEvent(Event.NumberEntered, callback);

            Assert.Equal(new List<object> { "71" }, numbers);
        }
    }

    /// <summary>
    /// Tests tagged with this collection run one after another, since they share the service's
    /// single current channel.
    /// </summary>
    [CollectionDefinition("BroadcastService")]
    public class BroadcastServiceCollection
    {
    }
}
