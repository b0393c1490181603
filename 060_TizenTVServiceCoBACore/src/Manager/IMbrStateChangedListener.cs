/*
 * Single listener for MBR state changes with their event arguments.
 */
namespace Tizen.TV.Service.CoBA.Core.Manager
{
	public interface IMbrStateChangedListener
	{
		void OnMbrStateChanged(MbrStateChangedEventArgs args);
	}
}
