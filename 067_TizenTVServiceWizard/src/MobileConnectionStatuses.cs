// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// How a phone is attached to the wizard; written as a number to vconf db/wizard/setting_by_mobile,
	/// where 0 (Unconnected) clears it.
	/// </summary>
	public enum MobileConnectionStatuses
	{
		Unconnected = 0,
		EasySetup,
		IoTCloud,
		Delaying,
	}
}
