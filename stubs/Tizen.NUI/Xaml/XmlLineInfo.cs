// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): a line and column of the markup.
using System.Xml;

namespace Tizen.NUI.Xaml
{
    public class XmlLineInfo : IXmlLineInfo
    {
        public XmlLineInfo() { }

        public XmlLineInfo(int linenumber, int lineposition)
        {
            LineNumber = linenumber;
            LinePosition = lineposition;
        }

        public int LineNumber { get; }
        public int LinePosition { get; }

        public bool HasLineInfo() => LineNumber > 0;
    }
}
