/*
 * Single callback reporting that the content with the given id was updated.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	public interface IContentStatusListener
	{
		void OnUpdate(string id);
	}
}
