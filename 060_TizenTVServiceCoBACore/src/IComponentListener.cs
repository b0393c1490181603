/*
 * Component event hooks: a bool-returning pre-condition check, a post-condition, and
 * notifications.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	public interface IComponentListener
	{
		bool OnCompPreCondition(CompEventType eventType, object obj);
		void OnCompPostCondition(CompEventType eventType, object obj);
		void OnCompNotify(CompNotifyType notifyType, object obj);
	}
}
