/*
 * Keeps one web socket per channel of a service and exchanges JSON event messages over it. Connect
 * opens the socket and runs the receive loop on the thread pool. Receive joins each frame sequence
 * into one text message, and Dispatch hands it to the listeners registered for its event name.
 * Publish serializes an emit message and sends it in the background, and Disconnect detaches the
 * socket and closes it. Failures in these background tasks reach callers only through the error
 * listener or the Disconnect handler.
 */
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Tizen;

namespace SmartView
{
    /// <summary>
    /// A named message channel of a service: a web socket to …/api/v2/channels/NAME over which events are emitted and
    /// received.
    /// </summary>
    public class Channel
    {
        private const string LogTag = "smartviewsdk-api";
        /// <summary>
        /// Listeners are grouped by event name. The dictionary is its own lock, because Dispatch
        /// runs on a background thread while callers add or remove listeners.
        /// </summary>
        private readonly Dictionary<string, List<Action<Message>>> messageListeners = new Dictionary<string, List<Action<Message>>>();
        /// <summary>
        /// Only one error listener is held; each SetOnErrorListener call replaces it.
        /// </summary>
        private Action<Error> errorListener;
        private ClientWebSocket socket;

        internal Channel(Service service, string name)
        {
            Service = service;
            Name = name;
            Clients = new Clients(this);
        }

        public Service Service { get; }
        public string Name { get; }
        public Clients Clients { get; }

        public bool IsConnected()
        {
            return socket != null && socket.State == WebSocketState.Open;
        }

        public void Connect()
        {
            var builder = new UriBuilder(Service.Uri);
            // An https service URI gives wss; any other scheme gives ws.
            builder.Scheme = builder.Scheme == "https" ? "wss" : "ws";
            // With a service path of /api/v2/ and Name chat, the path becomes
            // /api/v2/channels/chat.
            builder.Path = builder.Path.TrimEnd('/') + "/channels/" + Name;
            socket = new ClientWebSocket();
            // The task works on this socket even if a later Connect or Disconnect replaces the
            // field.
            var current = socket;
            // Returns before the socket is open, so IsConnected stays false until the handshake
            // finishes.
            Task.Run(async () =>
            {
                try
                {
                    await current.ConnectAsync(builder.Uri, CancellationToken.None).ConfigureAwait(false);
                    await Receive(current).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Log.Error(LogTag, "channel " + Name + ": " + e.Message);
                    // Connect failures and any exception escaping the receive loop, including from
                    // Dispatch or a listener, end up here and stop receiving.
                    errorListener?.Invoke(Error.Create(e));
                }
            });
        }

        public void Disconnect(OnResultHandler<Client> handler)
        {
            var current = socket;
            // The field is cleared at once, so IsConnected reports false and later calls no longer
            // use this socket.
            socket = null;
            Task.Run(async () =>
            {
                Error error = null;
                try
                {
                    // Only an open socket is closed; otherwise the handler still runs, with a null
                    // error.
                    if (current != null && current.State == WebSocketState.Open)
                    {
                        await current.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    error = Error.Create(e);
                }
                // The handler receives Clients.Me() and the close error, or null on success.
                handler?.Invoke(Clients.Me(), error);
            });
        }

        public void SetOnErrorListener(Action<Error> listener)
        {
            errorListener = listener;
        }

        public void AddOnMessageListener(string eventName, Action<Message> listener)
        {
            lock (messageListeners)
            {
                if (!messageListeners.TryGetValue(eventName, out var list))
                {
                    // The first listener for a name creates its list. Adding the same listener
                    // twice makes it run twice per event.
                    messageListeners[eventName] = list = new List<Action<Message>>();
                }
                list.Add(listener);
            }
        }

        public void RemoveOnMessageListeners(string eventName)
        {
            lock (messageListeners)
            {
                // Removes every listener registered for this name.
                messageListeners.Remove(eventName);
            }
        }

        public void RemoveOnMessageListeners()
        {
            lock (messageListeners)
            {
                messageListeners.Clear();
            }
        }

        /// <summary>
        /// Emits an event with its data to a target ("all", "host", "broadcast" or a client id).
        /// </summary>
        public void Publish(string eventName, object data, string target)
        {
            var message = new Dictionary<string, object>
            {
                { Message.PROPERTY_METHOD, Message.METHOD_Emit },
                { Message.PROPERTY_PARAMS, new Dictionary<string, object>
                    {
                        { Message.PROPERTY_EVENT, eventName },
                        { Message.PROPERTY_DATA, data },
                        { Message.PROPERTY_TO, target },
                    }
                },
            };
            var current = socket;
            // The message is serialized on the caller's thread before the task starts, so data is
            // read at the time of the call.
            byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(message);
            Task.Run(async () =>
            {
                try
                {
                    await current.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    // Send failures are reported only to the error listener.
                    errorListener?.Invoke(Error.Create(e));
                }
            });
        }

        private async Task Receive(ClientWebSocket current)
        {
            // Messages longer than 8192 bytes arrive over several reads, which are appended until
            // EndOfMessage.
            var buffer = new byte[8192];
            while (current.State == WebSocketState.Open)
            {
                var text = new StringBuilder();
                WebSocketReceiveResult result;
                do
                {
                    result = await current.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
                    text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                }
                while (!result.EndOfMessage);
                // A close frame ends the loop without dispatching.
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    break;
                }
                Dispatch(text.ToString());
            }
        }

        /// <summary>
        /// A received event goes to the listeners of its name with its data and the client it came from.
        /// </summary>
        private void Dispatch(string text)
        {
            var map = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(text);
            if (!map.TryGetValue(Message.PROPERTY_EVENT, out JsonElement eventElement))
            {
                // Messages that have no event property are ignored.
                return;
            }
            string eventName = eventElement.GetString();
            // A string data value is passed as the string; any other kind is passed as
            // JsonElement.ToString gives it. Missing data is null.
            object data = map.TryGetValue(Message.PROPERTY_DATA, out JsonElement d) ? (d.ValueKind == JsonValueKind.String ? d.GetString() : d.ToString()) : null;
            // The sender is looked up through Clients only when the from property is a string;
            // otherwise from is null.
            Client from = map.TryGetValue(Message.PROPERTY_FROM, out JsonElement f) && f.ValueKind == JsonValueKind.String ? Clients.Get(f.GetString()) : null;
            List<Action<Message>> listeners;
            lock (messageListeners)
            {
                if (!messageListeners.TryGetValue(eventName, out listeners))
                {
                    return;
                }
                // The list is copied inside the lock and run outside it, so a listener can add or
                // remove listeners without changing the list being walked and without holding the
                // lock.
                listeners = new List<Action<Message>>(listeners);
            }
            var message = new Message(this, eventName, data, from, null);
            foreach (var listener in listeners)
            {
                listener(message);
            }
        }
    }
}
