using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using BPIService = Tizen.TV.Service.CoBA.BPI.BPIService;

namespace Tizen.TV.Service.CoBA.Core
{
	namespace Manager
	{
		/// <since_tizen> 9 </since_tizen>
		public interface ITvsSignalEventListener : ITvsSignalListener
		{
			/// <since_tizen> 9 </since_tizen>
			void OnTvsSignalReceived(SignalType signal);

			/// <since_tizen> 9 </since_tizen>
			void OnTvsSignalReceivedWithSignalData(SignalType signal, Profile profile, ushort screenid, Tizen.TV.Broadcast.TVService.Types.SignalData signaldata);
		}

		/// <since_tizen> 9 </since_tizen>
		public interface ITvsSignalListener
		{
			/// <since_tizen> 9 </since_tizen>
			void OnTvsSignalReceived(SignalType signal);
		}

	}
}
