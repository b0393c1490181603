/*
 * Internal hook to update a store app's focused and normal icons.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	internal interface IUpdateIcon
	{
		void UpdateIcon(string storeId, string focused, string normal);
	}
}
