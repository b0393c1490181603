/*
 * Routes named service commands: RegisterCommand keeps one handler per name and wakes any
 * IServiceReady listeners waiting for that name. InvokeService calls the local handler directly;
 * when no handler is registered, it passes the command to the BPI extension instance. For those
 * remote calls, a callback is stored in replies under a numbered callbackId until OnReply removes
 * it and runs it. The commands, readyListeners and replies collections each have their own lock,
 * and handlers, listeners and callbacks run after that lock is released.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// Named service commands: a handler registers a command (IHandleService) and anyone invokes it with values and
	/// a reply callback. A command no handler of this process registered goes to the presentation's extension, which
	/// reaches the other processes.
	/// </summary>
	public class ServiceManager : Singleton<ServiceManager>
	{
		public delegate void ReplyCallback(Dictionary<string, string> reply);

		private sealed class Command
		{
			internal string name;
			internal string description;
			internal IHandleService handler;
		}

		private readonly Dictionary<string, Command> commands = new Dictionary<string, Command>();
		private readonly List<KeyValuePair<string, IServiceReady>> readyListeners = new List<KeyValuePair<string, IServiceReady>>();

		private ServiceManager()
		{
		}

		/// <summary>Returns the registration, which UnregisterCommand takes back.</summary>
		public object RegisterCommand(string command, string description, IHandleService handler)
		{
			var registration = new Command { name = command, description = description, handler = handler };
			lock (commands)
			{
				// A second registration under the same name replaces the first, and the old
				// registration then fails the match in UnregisterCommand, so it cannot remove the
				// newer handler.
				commands[command] = registration;
			}
			// Matches are copied under the lock and called after it. Ready listeners stay
			// registered after firing, so they hear every later registration of the name.
			List<IServiceReady> listeners = new List<IServiceReady>();
			lock (readyListeners)
			{
				foreach (var item in readyListeners)
				{
					if (item.Key == command)
					{
						listeners.Add(item.Value);
					}
				}
			}
			foreach (IServiceReady listener in listeners)
			{
				listener.OnServiceReady(command);
			}
			return registration;
		}

		/// <summary>The listener hears when a handler registers the command; returns the registration.</summary>
		public object RegisterServiceReady(string command, IServiceReady listener)
		{
			var registration = new KeyValuePair<string, IServiceReady>(command, listener);
			lock (readyListeners)
			{
				readyListeners.Add(registration);
			}
			return registration;
		}

		public void UnregisterServiceReady(string command, object registration)
		{
			if (registration is KeyValuePair<string, IServiceReady> item)
			{
				lock (readyListeners)
				{
					// KeyValuePair compares by value, so this removes the first entry with the
					// same command and listener.
					readyListeners.Remove(item);
				}
			}
		}

		public void UnregisterCommand(object registration)
		{
			if (registration is Command command)
			{
				lock (commands)
				{
					// Removes only when the stored entry is this same registration object.
					if (commands.TryGetValue(command.name, out Command current) && current == command)
					{
						commands.Remove(command.name);
					}
				}
			}
		}

		public bool IsServiceReady(string command)
		{
			lock (commands)
			{
				if (commands.ContainsKey(command))
				{
					return true;
				}
			}
			// Gives false when no extension instance exists.
			return (BPIFactory.GetExtInstance()?.IsServiceReady(command)) ?? false;
		}

		public bool InvokeService(string command, Dictionary<string, string> values, ReplyCallback callback = null)
		{
			Command registration;
			lock (commands)
			{
				commands.TryGetValue(command, out registration);
			}
			if (registration != null)
			{
				registration.handler.OnCommand(command, values, callback);
				return true;
			}
			IExtBPIInstance ext = BPIFactory.GetExtInstance();
			if (ext != null && callback != null)
			{
				// The other process answers with the callbackId sent along, through the extension's reply callback.
				string callbackId = (++lastCallbackId).ToString();
				lock (replies)
				{
					replies[callbackId] = callback;
				}
				// Works on a copy, so the caller's dictionary is left unchanged. Null values
				// become a dictionary holding only callbackId; for example, the first remote call
				// sends "1".
				values = new Dictionary<string, string>(values ?? new Dictionary<string, string>()) { ["callbackId"] = callbackId };
				ext.SetReplyCallback(OnReply);
			}
			// Without an extension this returns false, and any callback passed in is never called.
			return (ext?.InvokeService(command, values)) ?? false;
		}

		private readonly Dictionary<string, ReplyCallback> replies = new Dictionary<string, ReplyCallback>();
		private int lastCallbackId;

		private void OnReply(string callbackId, Dictionary<string, string> reply)
		{
			ReplyCallback callback;
			lock (replies)
			{
				// A null, unknown or already answered id is dropped. Remove takes the callback
				// out, so each one runs at most once.
				if (callbackId == null || !replies.Remove(callbackId, out callback))
				{
					return;
				}
			}
			callback(reply);
		}
	}
}
