// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// One KPI event for the log service: a page sends it as JSON ("send_kpi"), the wizard builds
	/// one from a flow id, action code, attribute text and added info.
	/// </summary>
	public class KpiData
	{
		public string event_name;
		public string category_name;
		public string value_string;
		public string service_name;

		public KpiData(string flowID, string action_code, string attr, string addInfo)
		{
			category_name = flowID;
			event_name = action_code;
			value_string = attr;
			service_name = addInfo;
		}
	}
}
