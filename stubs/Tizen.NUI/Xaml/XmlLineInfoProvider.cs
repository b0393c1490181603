// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): hands a markup extension the place in the markup it stands at.
using System.Xml;

namespace Tizen.NUI.Xaml
{
    public class XmlLineInfoProvider : IXmlLineInfoProvider
    {
        public XmlLineInfoProvider(IXmlLineInfo xmlLineInfo)
        {
            XmlLineInfo = xmlLineInfo;
        }

        public IXmlLineInfo XmlLineInfo { get; }
    }
}
