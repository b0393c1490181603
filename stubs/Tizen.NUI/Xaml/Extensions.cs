// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): loads a type's markup (the .xaml embedded in its assembly whose x:Class
// is the type) onto an object of that type.
using System;

namespace Tizen.NUI.Xaml
{
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            string xaml = XamlLoader.FindXamlFor(callingType) ?? throw new XamlParseException($"No embedded markup has x:Class {callingType.FullName}");
            XamlLoader.Load(view, xaml, callingType.Assembly);
            return view;
        }
    }
}
