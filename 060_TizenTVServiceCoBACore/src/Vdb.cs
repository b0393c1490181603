using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// The process's shared value board: integer and string values under fixed keys and free values under custom
	/// keys. Setting a value tells the listeners registered for its key (IChangeValue), on the setting thread.
	/// </summary>
	public class Vdb : Singleton<Vdb>
	{
		public enum IntegerKey
		{
			Idle,
			FocusMove,
			GuiLog,
			ChangeAppLayer,
			TriggerSmartHubReset,
			RUN_WITHOUT_RELAUNCH,
			LAUNCHING_ITEM,
		}

		public enum StringKey
		{
			CallerAppId,
			AppControlData,
			AppControlReplyData,
			BixbySetFocusCompID,
			FOCUS_BIXBY,
			CONTROL,
			HALF_HOME_LAUNCH_APP_ID,
		}

		private readonly Dictionary<IntegerKey, int> integers = new Dictionary<IntegerKey, int>();
		private readonly Dictionary<StringKey, string> strings = new Dictionary<StringKey, string>();
		private readonly Dictionary<string, object> customs = new Dictionary<string, object>();
		private readonly Dictionary<object, List<IChangeValue>> listeners = new Dictionary<object, List<IChangeValue>>();

		private Vdb()
		{
		}

		public void Set(IntegerKey key, int value)
		{
			lock (this)
			{
				integers[key] = value;
			}
			foreach (IChangeValue listener in Listeners(key))
			{
				listener.OnChangeValue(key, value);
			}
		}

		public void Set(StringKey key, string value)
		{
			lock (this)
			{
				strings[key] = value;
			}
			foreach (IChangeValue listener in Listeners(key))
			{
				listener.OnChangeValue(key, value);
			}
		}

		public void SetCustomKey(string key, object value)
		{
			lock (this)
			{
				customs[key] = value;
			}
			foreach (IChangeValue listener in Listeners(key))
			{
				listener.OnChangeValue(key, value);
			}
		}

		/// <summary>0 for a key never set.</summary>
		public int Data(IntegerKey key)
		{
			lock (this)
			{
				return integers.TryGetValue(key, out int value) ? value : 0;
			}
		}

		/// <summary>null for a key never set.</summary>
		public string Data(StringKey key)
		{
			lock (this)
			{
				return strings.TryGetValue(key, out string value) ? value : null;
			}
		}

		/// <summary>null for a key never set.</summary>
		public object DataCustomKey(string key)
		{
			lock (this)
			{
				return customs.TryGetValue(key, out object value) ? value : null;
			}
		}

		public void RegisterListener(IntegerKey key, IChangeValue listener) => Register(key, listener);

		public void RegisterListener(StringKey key, IChangeValue listener) => Register(key, listener);

		public void RegisterListener(string key, IChangeValue listener) => Register(key, listener);

		public void UnregisterListener(IntegerKey key, IChangeValue listener) => Unregister(key, listener);

		public void UnregisterListener(StringKey key, IChangeValue listener) => Unregister(key, listener);

		public void UnregisterListener(string key, IChangeValue listener) => Unregister(key, listener);

		/// <summary>
		/// The app is hidden: the request that showed it (caller and its app-control data) is over, so the string
		/// values are cleared.
		/// </summary>
		public void ResetOnHide()
		{
			lock (this)
			{
				strings.Clear();
			}
		}

		private void Register(object key, IChangeValue listener)
		{
			lock (listeners)
			{
				if (!listeners.TryGetValue(key, out List<IChangeValue> list))
				{
					listeners[key] = list = new List<IChangeValue>();
				}
				if (!list.Contains(listener))
				{
					list.Add(listener);
				}
			}
		}

		private void Unregister(object key, IChangeValue listener)
		{
			lock (listeners)
			{
				if (listeners.TryGetValue(key, out List<IChangeValue> list))
				{
					list.Remove(listener);
				}
			}
		}

		private List<IChangeValue> Listeners(object key)
		{
			lock (listeners)
			{
				return listeners.TryGetValue(key, out List<IChangeValue> list) ? new List<IChangeValue>(list) : new List<IChangeValue>();
			}
		}
	}
}
