/*
 * Internal callback reporting whether the current source changed.
 */
namespace Tizen.TV.Service.CoBA.Core.Manager
{
	interface ICurrentSource
	{
		void OnCurrentSourceChanged(bool changed);
	}

}
