/*
 * Receiver connection states: Unknown is -1, then HTS1st 0, Receiver 1 and Detected2nd 2.
 */
using Tizen.TV.Service.CoBA.BPI;
using BPIService = Tizen.TV.Service.CoBA.BPI.BPIService;

namespace Tizen.TV.Service.CoBA.Core
{
	namespace Manager
	{
		public enum ReceiverConnectionState
		{
			Unknown = -1,
			HTS1st = 0,
			Receiver,
			Detected2nd,
		}

	}
}
