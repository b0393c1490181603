/*
 * Callbacks for app add, remove and move by id; ILauncherChange also receives launcher-change
 * arguments.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	public interface IChangeApp
	{
		void OnAddApp(string id);
		void OnRemoveApp(string id);
		void OnMoveApp(string id);
	}

	public interface ILauncherChange : IChangeApp
	{
		void OnLauncherChanged(LauncherChangedEventArgs arg);
	}
}
