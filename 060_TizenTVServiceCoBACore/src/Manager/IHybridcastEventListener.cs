/*
 * Single listener receiving Hybridcast event arguments.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
	public interface IHybridcastEventListener
	{
		void OnHybridcastEvent(HybridcastEventArgs args);
	}

} //namespace Tizen.TV.Service.CoBA.Core.Manager
