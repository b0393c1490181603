/*
 * Defines MBR state event kinds, ADD through UPDATED_CODESET numbered 0 to 5 with UNDEFINED 99,
 * and two internal MBR source-type markers.
 */
using Tizen.TV.Service.CoBA.BPI;
using BPIService = Tizen.TV.Service.CoBA.BPI.BPIService;

namespace Tizen.TV.Service.CoBA.Core
{
	namespace Manager
	{
		public enum MbrStateEvent
		{
			ADD = 0,
			DELETE,
			MODIFY,
			OPTICAL_ADD,
			OPTICAL_DELETE,
			UPDATED_CODESET,
			UNDEFINED = 99,
		}

		enum MbrSourceType : int
		{
			InvalidSourceType = -5, // (tvTriId == CA_TRI_INVALID_SERVICE_ID)
			MbrSourceTypeOptical = 99, // mbrState.source_type == MBR_SOURCE_TYPE_OPTICAL
		}

	}
}
