using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// What a host gives CoBA.Initialize: its package, log, presentation (dll and package), resource package, its own
	/// BPIMain, the first focus and how deep the app list loads. Defaults apply when the host leaves these unset.
	/// </summary>
	public sealed class CoBAInitData
	{
		public string packageName;
		public string packageOwnerEmail;
		public string logTag;
		public string fileLogPath;
		public string presentationDllName;
		public string presentationPackageName;
		public string resourcePackageName;
		public BPIMain bpiMain;
		public string initialFocusID;
		public bool audioFeedback = true;
		public int numParallelThread = 4;
		// No file gives the default: -1, as a component's own LoadDepth (no limit), so a host that names no depth (029)
		// loads its whole screen tree; 0 would load no child of the root.
		public int loadDepth = -1;
	}
}
