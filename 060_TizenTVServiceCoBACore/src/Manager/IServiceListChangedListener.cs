/*
 * Single listener for service-list changes with their event arguments.
 */
namespace Tizen.TV.Service.CoBA.Core.Manager
{
	public interface IServiceListChangedListener
	{
		void OnServiceListChanged(ServiceListChangedEventArgs args);
	}

} //namespace Tizen.TV.Service.CoBA.Core.Manager
