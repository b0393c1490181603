/*
 * Callback telling whether the TV key is now enabled.
 */
namespace Tizen.TV.Service.CoBA.Core.Manager
{
	public interface ITVKeyStatusListener
	{
		void OnTVKeyStatusChanged(bool isEnabled);
	}
}
