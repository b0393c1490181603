namespace Tizen.TV.Service.CoBA.Core.Manager
{
	/// <summary>The class id of a source's component: "s/source." and the source type's name in lower case.</summary>
	public static class SourceIDConverter
	{
		public static string SourceClassID(SourceType sourceType)
		{
			return "s/source." + sourceType.ToString().ToLowerInvariant();
		}
	}
}
