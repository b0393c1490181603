using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>A widget's style table: the attributes of a named style at a size.</summary>
    internal abstract class Style
    {
        internal abstract Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState);
    }
}
