/*
 * Single handler receiving Bixby action request arguments.
 */
namespace Tizen.TV.Service.CoBA.Core.Manager
{
	public interface IBixbyHandler
	{
		void OnBixbyAction(BixbyActionRequestEventArgs param);
	}

}
