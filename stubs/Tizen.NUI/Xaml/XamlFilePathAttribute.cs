// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): the path of the markup file a type was made from.
using System;

namespace Tizen.NUI.Xaml
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath = null)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
    }
}
