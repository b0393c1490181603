/*
 * Base child-ID cache for a component; GetItems yields null and false unless overridden, and the
 * parameterless constructor runs the privilege check.
 */
using Tizen.TV.Service.CoBA.Common;
 
 
namespace Tizen.TV.Service.CoBA.Core
{
	public class ComponentCache
	{
		protected Component m_component;
		public ComponentCache()
		{
			FSPrivilegeUtil.PrivilegeChecker();
		}
		public ComponentCache(Component component)
		{
			m_component = component;
		}
 
		public virtual bool GetItems(out string[] items)
		{
			items = null;
			return false;
		}
 
		public bool SetItems(string[] items)
		{
			return false;
		}
	}
}
