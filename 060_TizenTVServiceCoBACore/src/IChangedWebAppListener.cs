/*
 * Callbacks for web-app changes: USB presence, lock state, setup preview and icon updates.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	public interface IChangedWebAppListener
	{
		void OnChangedUSBApp(string storedId, bool isExist);
		void OnChangedLockApp(string storedId, bool islocked);
		void OnChangedSetupPreview(string storeId);
		void OnWASIconUpdated();
	}
}
