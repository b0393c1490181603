/*
 * Wraps a Tizen MessagePort and keeps trying until the port listens; when no name is given, the
 * name is built from the process id. The constructor makes one Listen attempt. If that attempt
 * throws, a background thread wakes every 500 ms and posts a low-priority FSEventManager callback
 * that retries, and it stops once a retry succeeds. Handlers are attached to and detached from the
 * port's MessageReceived event, and outgoing messages go through the same port.
 */
using Tizen.Applications.Messages;
using System;
using System.Diagnostics;
using System.Threading;

namespace Tizen.TV.Service.CoBA.Common
{
	public class FSMessagePort
	{
		private MessagePort messagePort;
		private bool done = false;
		private static readonly int TIMER_CHECK = 500;

		public string Name { get; protected set; }

		private void sm_CbCheck(FSEventManager.Object obj)
		{
			// OnTimer returns false once the port is listening, which ends the retry loop.
			if (OnTimer() == false)
				done = true;
		}

		private void sm_Main()
		{
			FSThread.SetName("MsgPort." + Name);
			while (done == false)
			{
				Thread.Sleep(TIMER_CHECK);
				FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>(sm_CbCheck), new FSEventManager.Object(this, null), FSEventManager.Priority.Low);
			}
		}

		/// <since_tizen> 9 </since_tizen>
		public FSMessagePort(string name = null)
		{
			FSPrivilegeUtil.PrivilegeChecker();
			if (name == null)
			{
				using (Process proc = Process.GetCurrentProcess())
				{
					name = $"FS/PID/{proc.Id}";
				}
			}
			Name = name;
			FSLogger.DebugC($"Constructor : name {name}");
			messagePort = new MessagePort(name, false);
			if (OnTimer())
			{
				Thread thread = new Thread(sm_Main);
				thread.Start();
			}
		}

		/// <summary>
		/// Returns true when Listen threw, meaning another attempt is needed; returns false when
		/// the port was already listening or Listen succeeded.
		/// </summary>
		private bool OnTimer()
		{
			using (new CheckTime("FSMessageport:" + Name))
			{
				try
				{
					FSLogger.DebugC($"messagePort.Listening:{(messagePort.Listening ? "T" : "F")}");
					if (!messagePort.Listening)
					{
						messagePort.Listen();
					}
				}
				catch (Exception e)
				{
					FSLogger.ErrorC($"MESSAGE:{e.Message}");
					return true;
				}
			}
			return false;
		}

		/// <since_tizen> 9 </since_tizen>
		public void RegisterOnMessageReceived(EventHandler<MessageReceivedEventArgs> messageReceivedCallback)
		{
			messagePort.MessageReceived += messageReceivedCallback;
		}

		/// <since_tizen> 9 </since_tizen>
		public void UnregisterOnMessageReceived(EventHandler<MessageReceivedEventArgs> messageReceivedCallback)
		{
			messagePort.MessageReceived -= messageReceivedCallback;
		}

		/// <since_tizen> 9 </since_tizen>
		public void SendMessage(Tizen.Applications.Bundle message, string remoteAppId, string remotePortName)
		{
			messagePort.Send(message, remoteAppId, remotePortName, false);
		}
	}
}
