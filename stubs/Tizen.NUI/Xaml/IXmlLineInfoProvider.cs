// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): the place in the markup a value comes from.
using System.Xml;

namespace Tizen.NUI.Xaml
{
    public interface IXmlLineInfoProvider
    {
        IXmlLineInfo XmlLineInfo { get; }
    }
}
