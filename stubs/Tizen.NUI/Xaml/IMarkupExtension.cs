// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): a markup extension ({...}), which gives the value markup sets.
using System;

namespace Tizen.NUI.Xaml
{
    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }
}
