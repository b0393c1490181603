/*
 * An option row whose one element takes its title from the MediaOption text. Its cache lists the
 * options layer as the only child, and that layer in turn lists the separate options.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	/// \ingroup TVSP-6.5-Model-COMP_HOME
	/// \addtogroup TVSP-6.5-Model-COMP_HOME
	/// @{

	public class CompOptionRow : Component
	{
		public static readonly string CLASS_ID = "s/option.row";

		public CompOptionRow(Component parent, string instanceId) : base(parent, CompOptionRow.CLASS_ID, instanceId)
		{
			Elements = new Element[] {
				new CompOptionRowElement(this)
			};

			CurrentElement = Elements[0];

			m_control = new ComponentControl(this, new CompOptionRowCache());
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompOptionRow(parent, instanceId);
		}
	}

	/// @}
}
