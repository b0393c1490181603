/*
 * Calls the channel list's voice open and close commands and its screen-reader callback directly,
 * without starting the app. The commands answer through EventManager.Instance. Each test therefore
 * registers callbacks for the events it expects and collects what they receive in order. It
 * unregisters them in a finally so the shared manager keeps no test handler.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.Bixby;
using Tizen.TV.App.ChannelList.ChannelList;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;
using Xunit;

namespace FrontEnd.Tests.ChannelList
{
    /// <summary>The channel list's voice assistant open command and its screen-reader texts, on the broadcast service
    /// stand-in's channels (shared with the other tests of that collection).</summary>
    [Collection("BroadcastService")]
    public class ChannelListRuleTests
    {
        /// <summary>
        /// ActionRequestEventArgs has no public constructor, so the non-public one taking a
        /// response key and a Bundle is found by reflection; CreateInstance throws
        /// MissingMethodException if that signature changes.
        /// </summary>
        private static ActionRequestEventArgs Request(int key, Dictionary<string, string> parameters)
        {
            var bundle = new Bundle();
            foreach (var pair in parameters)
            {
                bundle.AddItem(pair.Key, pair.Value);
            }
            return (ActionRequestEventArgs)Activator.CreateInstance(typeof(ActionRequestEventArgs),
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                new object[] { key, bundle }, null);
        }

        [Fact]
        public void AnOpenRequestWithoutAKnownItemIsAnsweredWithFailure()
        {
            var responses = new List<BixbyResponse>();
            EventManager.EventCallback callback = (data, user) => responses.Add((BixbyResponse)data);
            EventManager.Instance.RegisterEvent(Event.BixbySendResponse, callback);
            try
            {
                // One request has no item and the other an item the command does not know; both
                // must be answered with their own keys, in call order.
                new BixbyOpenCommand().Execute(Request(41, new Dictionary<string, string>()));
                new BixbyOpenCommand().Execute(Request(42, new Dictionary<string, string> { { "item", "recordings" } }));
            }
            finally
            {
                EventManager.Instance.UnregisterEvent(Event.BixbySendResponse, callback);
            }

            Assert.Equal(new[] { 41, 42 }, responses.ConvertAll(r => r.responseKey));
            Assert.All(responses, r => Assert.Equal(BixbyResponseStatus.Failure, r.status));
        }

        [Fact]
        public void ACloseRequestIsAnsweredBeforeTheAppExits()
        {
            var events = new List<string>();
            EventManager.EventCallback response = (data, user) => events.Add(((BixbyResponse)data).status + " " + ((BixbyResponse)data).responseKey);
            EventManager.EventCallback exit = (data, user) => events.Add("exit");
            EventManager.Instance.RegisterEvent(Event.BixbySendResponse, response);
            EventManager.Instance.RegisterEvent(Event.AppExit, exit);
            try
            {
                // The list records events in arrival order, so the close command must raise its
                // response before AppExit.
                new BixbyCloseCommand().Execute(Request(43, new Dictionary<string, string>()));
            }
            finally
            {
                EventManager.Instance.UnregisterEvent(Event.BixbySendResponse, response);
                EventManager.Instance.UnregisterEvent(Event.AppExit, exit);
            }

            Assert.Equal(new[] { "Success 43", "exit" }, events);
        }

        [Fact]
        public void OnlyTheFirstChannelReadAfterLaunchNamesTheListAndItsCount()
        {
            // Both caches are cleared so the channel data and category come fresh from the
            // broadcast service, whatever earlier tests loaded.
            CategoryCache.Invalidate();
            ChannelCache.Invalidate();
            var tile = new TextBox { BindingContext = ChannelCache.GetChannelItemData(1001UL) };
            // LaunchApp makes the first read after launch prepend the list name, the category and
            // the item count.
            TTSLogic.readContentOption = TTSLogic.ReadContentOption.LaunchApp;

            string first = TTSLogic.ChannelItemTTSCallback(tile, null);
            string next = TTSLogic.ChannelItemTTSCallback(tile, null);

            Assert.StartsWith("7Dash tts1, ", next);
            // The first read equals the prefix plus the second read, so the prefix is added only
            // once and plain channel text follows.
            Assert.Equal("Channel list, All, 3 Items, " + next, first);
        }
    }
}
