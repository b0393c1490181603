namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// Service commands the core invokes through ServiceManager (the hosts 034 and 035 register them).
	/// </summary>
	public static class ServiceClass
	{
		public const string NO_DELETE_ON_SMARTHUB_RESET = "no_delete_on_smarthub_reset";
	}
}
