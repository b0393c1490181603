/*
 * Single callback for disclaimer changes, carrying an untyped argument.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	namespace Util
	{
		public interface IDisclaimerChangedListener
		{
			void OnDisclaimerChanged(object arg);
		}
	}
}
