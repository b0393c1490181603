/*
 * Internal setup-preview contract: a show check, UI data and action data as out values, and a
 * refresh callback.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
	internal interface ISetupPreview
	{
		bool NeedToShowSetupPreview();
		void UIData(out Dictionary<string, string> uiData);
		void ActionData(out string actionType, out string application, out Dictionary<string, string> payload);
		void SetRefreshCallback(global::System.Action callback);
	}
}
