// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): markup the loader can't build (an unknown type, member or value).
using System;

namespace Tizen.NUI.Xaml
{
    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }

        public XamlParseException(string message, Exception innerException) : base(message, innerException) { }
    }
}
