/*
 * Holds one demo file's content type, file name and full path, plus a subtitle path that the
 * playlist code fills in later.
 */
using static Tizen.TV.App.DemoPlayer.DemoCommon;

namespace Tizen.TV.App.DemoPlayer
{
	internal class DemoContentInfo
	{
		public DemoContentInfo(ENDEMO_CONTENT_TYPE contentType, string contentName, string contentPath)
		{
			ContentAvailable = true;
			ContentType = contentType;
			ContentName = contentName;
			ContentPath = contentPath;
			// Overrides the null initializer with an empty string until a matching subtitle file
			// is found.
			SubtitlePath = string.Empty;
		}

		// Properties
		public string ContentName { get; private set; } = null;
		public string ContentPath { get; private set; } = null;
		public string SubtitlePath { get; set; } = null;
		/// <summary>
		/// Only the constructor sets this, and always to true.
		/// </summary>
		public bool ContentAvailable { get; private set; } = true;
		public ENDEMO_CONTENT_TYPE ContentType { get; private set; } = ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_VIDEO;
	}
}
