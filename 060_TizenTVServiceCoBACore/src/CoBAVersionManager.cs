namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>The CoBA generation the process runs (CoBA_1 unless a host sets another).</summary>
	public static class CoBAVersionManager
	{
		public enum Version
		{
			CoBA_1,
			CoBA_2,
			V3,
		}

		public static Version CoBAVersion { get; set; } = Version.CoBA_1;
	}
}
