/*
 * Internal callbacks for add-to-home and remove-from-home, each given an event-manager context
 * object.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	internal interface IAddToHome
	{
		void OnAddToHome(FSEventManager.Object context);
		void OnRemoveFromHome(FSEventManager.Object context);
	}
}
