/*
 * Numbers three Bixby operations from zero, so each value can serve as a zero-based index.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA2.BPI;

using BPI = Tizen.TV.Service.CoBA.BPI;
using BPI2 = Tizen.TV.Service.CoBA2.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
	namespace Manager
	{
		enum BixbyMethods
		{
			CompleteApplicationStateRequestHandler = 0,
			CompleteExecutionRequestHandler,
			Dispose,

			/// <summary>
			/// Equals 3, the count of operations listed above.
			/// </summary>
			NumOfBixbyMethods,
		}
	}
}
