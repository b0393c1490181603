/*
 * Names kinds of list change, numbered from zero with Clear first.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	public enum ChangeType
	{
		Clear = 0,
		Init,
		Add,
		Insert,
		Move,
		Remove,
		Rename
	}
}
