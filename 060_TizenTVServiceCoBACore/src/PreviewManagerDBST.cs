/*
 * Keeps preview entries through a PreviewManagerDBCache that Create makes, and tells the
 * registered listeners when an entry changes. Most calls go straight to the cache, so Create must
 * run first. Before Create, and after Destroy, those calls throw on the null cache; only Finish,
 * Clear and Destroy check for it. Listeners are kept per entry id under one lock. Update leads
 * from a change to the listeners: it may drop the memory copy first and then notifies them.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// PreviewManager's backend: the preview entries of PreviewManagerDBCache (memory over the CoBA database) and the
	/// content status listeners, told by id when an entry is notified or updated. While ContentDBSync is on and it
	/// listens, an update drops the memory copy first, so the entry is read again from the database.
	/// </summary>
	internal class PreviewManagerDBST
	{
		/// <summary>
		/// Static, so one switch serves every instance; Update drops memory copies only when it is
		/// on and that instance is listening.
		/// </summary>
		public static bool ContentDBSync = false;

		private PreviewManagerDBCache cache = null;
		private bool listening = false;
		private readonly Dictionary<string, List<IContentStatusListener>> listeners = new Dictionary<string, List<IContentStatusListener>>();

		public void Create()
		{
			cache = new PreviewManagerDBCache();
		}

		public void Destroy()
		{
			// Finish runs first, so the cache is saved before it is dropped.
			Finish();
			cache = null;
		}

		public void Finish()
		{
			cache?.Save();
			lock (listeners)
			{
				listeners.Clear();
			}
		}

		public void Clear()
		{
			cache?.ClearMemory();
		}

		public void StartListen()
		{
			listening = true;
		}

		public void StopListen()
		{
			listening = false;
		}

		public void Set(string id, string values, bool save)
		{
			cache.Set(id, values, save);
		}

		public void Set(string id, string key, string value, bool save)
		{
			cache.Set(id, key, value, save);
		}

		public bool SetChilds(string id, List<string> childs, bool save)
		{
			return cache.SetChilds(id, childs, save);
		}

		public bool Get(string id, string key, ref string value)
		{
			return cache.Get(id, key, ref value);
		}

		public string Data(string id)
		{
			return cache.Data(id);
		}

		public string[] Childs(string id)
		{
			return cache.Childs(id)?.ToArray();
		}

		public void SaveForce()
		{
			cache.Save();
		}

		public void Remove(string id, bool save)
		{
			cache.Remove(id, save);
		}

		public void Update(string id)
		{
			if (ContentDBSync && listening)
			{
				cache.RemoveFromMemroy(id);
			}
			Notify(id);
		}

		/// <summary>
		/// Notify matches the monitor string against an entry id; a handler already in that id's
		/// list is not added twice.
		/// </summary>
		public void RegisterContentStatusListener(IContentStatusListener handler, string monitor)
		{
			lock (listeners)
			{
				if (!listeners.TryGetValue(monitor, out var list))
				{
					list = new List<IContentStatusListener>();
					listeners[monitor] = list;
				}
				if (!list.Contains(handler))
				{
					list.Add(handler);
				}
			}
		}

		public void UnregisterContentStatusListener(IContentStatusListener handler, string monitor)
		{
			lock (listeners)
			{
				if (listeners.TryGetValue(monitor, out var list))
				{
					// An emptied list stays in the map; Notify then copies an empty list and calls
					// nobody.
					list.Remove(handler);
				}
			}
		}

		public void Notify(string id)
		{
			List<IContentStatusListener> handlers = null;
			lock (listeners)
			{
				if (listeners.TryGetValue(id, out var list))
				{
					// Handlers are copied under the lock and called after it is released, so a
					// handler may register or unregister during OnUpdate without changing the list
					// being walked.
					handlers = new List<IContentStatusListener>(list);
				}
			}
			if (handlers != null)
			{
				foreach (var handler in handlers)
				{
					handler.OnUpdate(id);
				}
			}
		}

		public void PrintTree()
		{
			List<string> keys = cache.Keys();
			if (keys == null)
			{
				return;
			}
			foreach (string key in keys)
			{
				PrintTree(key, 0);
			}
		}

		/// <summary>
		/// Logs the entry and then its children, two spaces deeper for each level; for example, a
		/// child of a top key is indented by two spaces and its own child by four.
		/// </summary>
		private void PrintTree(string id, int depth)
		{
			FSLogger.Debug(new string(' ', depth * 2) + id + " : " + cache.Data(id));
			List<string> childs = cache.Childs(id);
			if (childs != null)
			{
				foreach (string child in childs)
				{
					PrintTree(child, depth + 1);
				}
			}
		}

		public List<string> Keys()
		{
			return cache.Keys();
		}

		public void ClearMemory()
		{
			cache.ClearMemory();
		}

		public void RemoveFromMemory(string id)
		{
			cache.RemoveFromMemroy(id);
		}
	}
}
