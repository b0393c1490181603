/*
 * Tri-state source selection: Unknown is -1, then Unselected 0 and Selected 1.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
	public enum CurrentSourceState
	{
		Unknown = -1,
		Unselected = 0,
		Selected = 1,
	}

} //namespace Tizen.TV.Service.CoBA.Core.Manager
