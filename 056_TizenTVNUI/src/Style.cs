using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>A widget's style table: the attributes of a named style at a size.</summary>
    internal abstract class Style
    {
        internal abstract Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState);

        /// <summary>The running app's own resource folder (with a closing separator), where a style's local images lie; empty without an app.</summary>
        protected static string GetLocalReosurcePath()
        {
            string folder = Tizen.Applications.Application.Current?.DirectoryInfo?.Resource;
            return folder == null ? "" : global::System.IO.Path.TrimEndingDirectorySeparator(folder) + global::System.IO.Path.DirectorySeparatorChar;
        }
    }
}
