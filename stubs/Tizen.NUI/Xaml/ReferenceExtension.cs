// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): {x:Reference Name}, the object of the markup tree with that x:Name.
using System;

namespace Tizen.NUI.Xaml
{
    public class ReferenceExtension : IMarkupExtension
    {
        public ReferenceExtension() { }

        public string Name { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (serviceProvider == null) throw new ArgumentNullException(nameof(serviceProvider));
            var provider = serviceProvider.GetService(typeof(IReferenceProvider)) as IReferenceProvider;
            object found = provider?.FindByName(Name);
            if (found == null) throw new XamlParseException($"Can not find the object referenced by `{Name}`");
            return found;
        }
    }
}
