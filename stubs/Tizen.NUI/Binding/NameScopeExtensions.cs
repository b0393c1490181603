// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): finds an object of a markup tree by its x:Name.
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding.Internals;

namespace Tizen.NUI.Binding
{
    public static class NameScopeExtensions
    {
        /// <summary>The object named so in the element's name scope, or in the nearest parent view's that has one; default when none.</summary>
        public static T FindByName<T>(this Element element, string name)
        {
            for (BindableObject owner = element; owner != null; owner = (owner as View)?.GetParent() as BindableObject)
            {
                INameScope scope = NameScope.GetNameScope(owner);
                if (scope != null) return scope.FindByName(name) is T found ? found : default;
            }
            return default;
        }
    }
}
