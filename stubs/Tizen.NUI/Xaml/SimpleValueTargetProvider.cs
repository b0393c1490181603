// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): the object a markup value goes to (with its parents, nearest first) and the
// property; names are looked up in the name scopes of that object and its parents.
using System;
using Tizen.NUI.Binding;
using Tizen.NUI.Binding.Internals;

namespace Tizen.NUI.Xaml
{
    public class SimpleValueTargetProvider : IProvideValueTarget, IReferenceProvider
    {
        private readonly object[] objectAndParents;

        public SimpleValueTargetProvider(object[] objectAndParents, object targetProperty)
        {
            if (objectAndParents == null || objectAndParents.Length == 0) throw new ArgumentException(nameof(objectAndParents));
            this.objectAndParents = objectAndParents;
            TargetProperty = targetProperty;
        }

        public object TargetObject => objectAndParents[0];

        public object TargetProperty { get; }

        public object FindByName(string name)
        {
            foreach (object owner in objectAndParents)
            {
                INameScope scope = owner is BindableObject bindable ? NameScope.GetNameScope(bindable) : null;
                object found = scope?.FindByName(name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
