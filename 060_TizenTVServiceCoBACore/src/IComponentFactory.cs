/*
 * Fills a ComponentVersionManager passed by reference and returns a bool for success.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	public interface IComponentFactory
	{
		bool GetComponents(ref ComponentVersionManager cvm);
	}
}
