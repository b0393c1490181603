/*
 * Caches the device's connection state and type in a singleton. The values are read from
 * ConnectionManager.CurrentConnection at construction and then kept current by
 * ConnectionTypeChanged events. If subscribing fails, State and Type re-read the current
 * connection on each call and retry the subscription. UpdateConnectionInfo lets other code in the
 * assembly overwrite both values directly.
 */
using Tizen.Network.Connection;
using System;

namespace Tizen.TV.Service.CoBA.Common
{
	public class FSNetwork : Singleton<FSNetwork>
	{
		private ConnectionState state = ConnectionState.Deactivated;
		private ConnectionType type = ConnectionType.Disconnected;
		private bool networkEventRegistered = false;

		private FSNetwork()
		{
			if (RegisterNetworkEvent())
			{
				networkEventRegistered = true;
			}
			else
			{
				FSLogger.ErrorC("Failed to register ConnectionTypeChanged");
			}
			GetConnetionStatus();
		}

		/// <summary>
		/// Unsubscribes only when a subscription was recorded.
		/// </summary>
		~FSNetwork()
		{
			if (networkEventRegistered)
			{
				UnregisterNetworkEvent();
			}
		}

		private bool RegisterNetworkEvent()
		{
			bool result = false;
			try
			{
				ConnectionManager.ConnectionTypeChanged += OnConnectionTypeChanged;
				result = true;
			}
			catch (Exception e)
			{
				FSLogger.Error(e);
			}
			return result;
		}

		private bool UnregisterNetworkEvent()
		{
			bool result = false;
			try
			{
				ConnectionManager.ConnectionTypeChanged -= OnConnectionTypeChanged;
				result = true;
			}
			catch (Exception e)
			{
				FSLogger.Error(e);
			}
			return result;
		}

		public ConnectionState State()
		{
			if (networkEventRegistered == false)
			{
				GetConnetionStatus();
			}
			FSLogger.DebugC($"State:{FSLogger.GetEnumName(state)}");
			return state;
		}

		public ConnectionType Type()
		{
			if (networkEventRegistered == false)
			{
				GetConnetionStatus();
			}
			FSLogger.DebugC($"Type:{FSLogger.GetEnumName(type)}");
			return type;
		}

		public void OnConnectionTypeChanged(object sender, ConnectionTypeEventArgs e)
		{
			type = e.ConnectionType;
			// State is derived from the type alone: any type other than Disconnected, such as
			// WiFi, counts as Connected.
			if (e.ConnectionType != ConnectionType.Disconnected)
			{
				state = ConnectionState.Connected;
			}
			else
			{
				state = ConnectionState.Disconnected;
			}
			FSLogger.ErrorC($"OnConnectionTypeChanged State:{FSLogger.GetEnumName(state)}, type:{FSLogger.GetEnumName(type)}");
		}

		internal void UpdateConnectionInfo(ConnectionState state, ConnectionType type)
		{
			this.state = state;
			this.type = type;
		}

		private void GetConnetionStatus()
		{
			try
			{
				// An exception here skips the subscription retry below and is only logged.
				ConnectionItem connectionItem = ConnectionManager.CurrentConnection;
				state = connectionItem.State;
				type = connectionItem.Type;
				FSLogger.ErrorC($"FSNetwork State:{FSLogger.GetEnumName(state)}, type:{FSLogger.GetEnumName(type)}");
				// Retried here so that a subscription that failed in the constructor can be
				// recovered on a later State or Type call.
				if (networkEventRegistered == false)
				{
					networkEventRegistered = RegisterNetworkEvent();
				}
			}
			catch (Exception e)
			{
				FSLogger.Error(e);
			}
		}
	}
}
