// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// Why a phone's session with the wizard ended.
	/// </summary>
	public enum MobileUnConntionReasons
	{
		None,
		TVBackKey,
		MobileBackKey,
		EasySetupPINFailed,
		IoTCloudFailed,
	}
}
