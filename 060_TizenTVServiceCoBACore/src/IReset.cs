/*
 * Reset callback that receives a list of strings.
 */
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
	public interface IReset
	{
		void OnReset(List<string> list);
	}
}
