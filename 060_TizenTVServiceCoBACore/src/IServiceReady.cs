/*
 * Callback telling a listener that a service is ready, with a command string.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	public interface IServiceReady
	{
		void OnServiceReady(string command);
	}
}
