/*
 * Signature that yields a Component from a parent and an instance id.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	public delegate Component DelegateFork(Component parent, string instanceId);
}
