// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): finds the type a markup name (prefix:Name) stands for.
using System;

namespace Tizen.NUI.Xaml
{
    public interface IXamlTypeResolver
    {
        Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null);
        bool TryResolve(string qualifiedTypeName, out Type type);
    }
}
