// Stand-in for the OS UI toolkit (Tizen.NUI.Binding.Internals): the names of one markup tree, kept on the tree's root.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Tizen.NUI.Binding.Internals
{
    public class NameScope : INameScope
    {
        private static readonly ConditionalWeakTable<BindableObject, INameScope> scopes = new ConditionalWeakTable<BindableObject, INameScope>();
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public NameScope() { }

        public object FindByName(string name) => name != null && names.TryGetValue(name, out object found) ? found : null;

        /// <summary>Gives a name to an object; a name can be given once in a scope.</summary>
        public void RegisterName(string name, object scopedElement)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException(nameof(name));
            if (names.ContainsKey(name)) throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            names[name] = scopedElement;
        }

        public void UnregisterName(string name) => names.Remove(name);

        /// <summary>The scope kept on the object, null when it has none.</summary>
        public static INameScope GetNameScope(BindableObject bindable) => bindable != null && scopes.TryGetValue(bindable, out INameScope scope) ? scope : null;

        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            scopes.Remove(bindable);
            if (value != null) scopes.Add(bindable, value);
        }
    }
}
