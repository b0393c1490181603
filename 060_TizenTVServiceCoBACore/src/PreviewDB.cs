namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// Keys of a component's preview data (PreviewManager), the names the components read.
	/// </summary>
	public static class PreviewDB
	{
		public const string KEY_FOCUSED_ICON = "focused_icon";
		public const string KEY_UNFOCUSED_ICON = "unfocused_icon";
		public const string KEY_TITLE = "title";
		public const string KEY_STORED_ID = "stored_id";
		public const string KEY_CONTENT_ID = "contentId";
	}
}
