// ReSharper disable once CheckNamespace
namespace Tizen.TV.Service.Wizard
{
	/// <summary>
	/// Who owns a page, shown as "Debug:Main &gt; Sub (Owner)" while the debug display is on.
	/// </summary>
	public struct DeveloperInfos
	{
		public string Owner;
		public string MainComponent;
		public string SubComponent;
	}
}
