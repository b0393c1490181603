using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// Tells the listeners subscribed with a mask (Mask.EventType, Mask.NotifyType bits) about component events:
	/// a pre-condition any listener may take over, the post-condition once done, and notifications. It keeps the
	/// component last focused.
	/// </summary>
	public class ComponentObserver : Singleton<ComponentObserver>
	{
		private readonly List<KeyValuePair<IComponentListener, uint>> listeners = new List<KeyValuePair<IComponentListener, uint>>();
		private Component lastFocused = null;

		private ComponentObserver()
		{
		}

		public void SubscribeListener(IComponentListener listener, uint mask)
		{
			lock (listeners)
			{
				listeners.Add(new KeyValuePair<IComponentListener, uint>(listener, mask));
			}
		}

		public void UnsubscribeListener(IComponentListener listener, uint mask)
		{
			lock (listeners)
			{
				listeners.Remove(new KeyValuePair<IComponentListener, uint>(listener, mask));
			}
		}

		/// <summary>true when a listener of this event takes it over (its callers then stop); false lets it go on.</summary>
		public bool CheckPreCondition(CompEventType eventType, object obj)
		{
			foreach (IComponentListener listener in Listeners(1u << (int)eventType))
			{
				if (listener.OnCompPreCondition(eventType, obj))
				{
					return true;
				}
			}
			return false;
		}

		public void SetPostCondition(CompEventType eventType, object obj)
		{
			if (eventType == CompEventType.Focused)
			{
				lastFocused = (obj as Component) ?? ((obj as Element)?.Parent as Component) ?? lastFocused;
			}
			foreach (IComponentListener listener in Listeners(1u << (int)eventType))
			{
				listener.OnCompPostCondition(eventType, obj);
			}
		}

		public void SetNotify(CompNotifyType notifyType, object obj)
		{
			foreach (IComponentListener listener in Listeners(1u << (int)notifyType))
			{
				listener.OnCompNotify(notifyType, obj);
			}
		}

		public Component LastFocusedComponent()
		{
			return lastFocused;
		}

		private List<IComponentListener> Listeners(uint bit)
		{
			var result = new List<IComponentListener>();
			lock (listeners)
			{
				foreach (var item in listeners)
				{
					if ((item.Value & bit) != 0)
					{
						result.Add(item.Key);
					}
				}
			}
			return result;
		}
	}
}
