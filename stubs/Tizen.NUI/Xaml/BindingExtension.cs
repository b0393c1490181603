// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): {Binding Path}, which gives a binding to the path in the binding context.
using System;
using Tizen.NUI.Binding;

namespace Tizen.NUI.Xaml
{
    public sealed class BindingExtension : IMarkupExtension<BindingBase>
    {
        public BindingExtension() { }

        public string Path { get; set; } = ".";

        public BindingMode Mode { get; set; } = BindingMode.Default;

        public BindingBase ProvideValue(IServiceProvider serviceProvider) => new Tizen.NUI.Binding.Binding(Path, Mode);

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
