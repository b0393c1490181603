/*
 * Drives the voice interaction handler end to end over Tizen message ports. Each test instance
 * opens its own port, named with a fresh Guid, to play the voice service: it sends a Bundle with
 * "command" and "data" to the app's "voice_interaction" port and waits up to 5 seconds for the
 * reply Bundle sent back to it. The handler is a static PlayerHandler made once, together with a
 * ServiceApplication that supplies the app id, so state such as SkippedSeconds carries over
 * between tests.
 */
using System;
using System.Collections.Concurrent;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.Service.VoiceInteraction;
using Xunit;

namespace FrontEnd.Tests.VoiceInteraction
{
    /// <summary>
    /// A voice command sent to the app's voice port is served by the app's handler and answered on the sender's port.
    /// The handler's port is one per process (as in the apps, which make one handler), so all cases share one handler.
    /// </summary>
    public class VoiceInteractionHandlerTests : IDisposable
    {
        /// <summary>
        /// Reports the player state and overrides only play and skip forward; the tests show that
        /// every other action is answered not_support.
        /// </summary>
        private sealed class PlayerHandler : VoiceInteractionHandler
        {
            /// <summary>
            /// Stays -1 until a skip arrives, so reading 30 shows that the handler parsed the data
            /// string as seconds.
            /// </summary>
            public int SkippedSeconds = -1;

            protected override VoiceApplicationState AppState() => VoiceApplicationState.STATE_PLAYER;

            protected override bool OnPlay() => true;

            protected override bool OnSkipForward(int offsetSeconds)
            {
                SkippedSeconds = offsetSeconds;
                return true;
            }
        }

        private static readonly object sync = new object();
        private static PlayerHandler handler;
        private static string appId;

        private readonly MessagePort service;
        private readonly BlockingCollection<Bundle> replies = new BlockingCollection<Bundle>();

        public VoiceInteractionHandlerTests()
        {
            // The lock and null check make the application, the app id and the handler exactly
            // once, even if test instances are built at the same time.
            lock (sync)
            {
                if (handler == null)
                {
                    new ServiceApplication();
                    // Read right after the ServiceApplication is made, since the handler's port
                    // belongs to this app id.
                    appId = Application.Current.ApplicationInfo.ApplicationId;
                    handler = new PlayerHandler();
                }
            }
            // A unique name per instance keeps one test's replies off another test's port; each
            // reply is queued as it arrives and taken in Ask.
            service = new MessagePort("voice-service-" + Guid.NewGuid().ToString("N"), false);
            service.MessageReceived += (s, e) => replies.Add(e.Message);
            service.Listen();
        }

        public void Dispose() => service.Dispose();

        private (string command, string data) Ask(string command, string data = "")
        {
            using (Bundle message = new Bundle())
            {
                message.AddItem("command", command);
                message.AddItem("data", data);
                try
                {
                    service.Send(message, appId, "voice_interaction");
                }
                catch (FormatException)
                {
                    // The handler's exception comes back to the sender when the port delivers at once.
                }
            }
            // Waits at most 5000 ms for the reply and fails the test if none comes.
            Assert.True(replies.TryTake(out Bundle reply, 5000));
            reply.TryGetItem("command", out string replyCommand);
            reply.TryGetItem("data", out string replyData);
            return (replyCommand, replyData);
        }

        [Fact]
        public void ACommandTheAppServesIsAnsweredSuccess()
        {
            Assert.Equal(("result", "success"), Ask("ACTION_PLAY"));
            Assert.Equal(("result", "success"), Ask("ACTION_MEDIA_SKIP_FORWARD", "30"));
            Assert.Equal(30, handler.SkippedSeconds);
        }

        [Fact]
        public void ACommandTheAppDoesNotServeIsAnsweredNotSupport()
        {
            // ACTION_STOP has no override in PlayerHandler, and ACTION_FLY_AWAY is no known action
            // at all; both get the same answer.
            Assert.Equal(("result", "not_support"), Ask("ACTION_STOP"));
            Assert.Equal(("result", "not_support"), Ask("ACTION_FLY_AWAY"));
        }

        [Fact]
        public void TheAppContextIsAnsweredWithTheAppsState()
        {
            Assert.Equal(("appContext", "STATE_PLAYER"), Ask("ACTION_REQUEST_APP_CONTEXT"));
        }

        [Fact]
        public void ASelectionWhoseNumberDoesNotParseIsAnsweredNotSupport()
        {
            // "first" is no number, so the selection is refused instead of throwing.
            Assert.Equal(("result", "not_support"), Ask("ACTION_SELECTION", "first"));
        }
    }
}
