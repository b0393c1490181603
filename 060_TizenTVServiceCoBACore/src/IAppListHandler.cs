/*
 * Internal contract for keeping the app-list components: it edits entries by string id or by
 * position, answers membership and visible-count queries per list type, and resets or reloads the
 * launcher's app layer from a list of ids.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
	internal interface IAppListHandler
	{
		// * AppListManager
		void SetAppListComponent(Component componentFirstScreen);
		Component GetAppListComponent(AppListManager.Type type);
		bool AddComponent(string id, bool move, object userdata = null);
		Component InsertComponent(string previous, string id, bool move, object userdata);
		void RemoveComponent(string id);
		void RenameComponent(string oldname, string newname);
		string MoveComponent(int from, int to);
		bool CheckComponent(string id);
		List<string> Components();
		int VisibleChildCount(AppListManager.Type type);
		void LauncherReset();
		void SetLauncherLayer(ComponentAppLayerBase appLayer);
		void ReloadAppLayer(List<string> list);

	}
}
