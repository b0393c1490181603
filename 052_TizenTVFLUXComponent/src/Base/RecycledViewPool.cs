using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The pool of views a recycler keeps, by view type.</summary>
    internal class RecycledViewPool
    {
        private readonly Dictionary<string, Stack<Component>> views = new Dictionary<string, Stack<Component>>();

        internal void Put(string viewType, Component view)
        {
            if (view == null)
            {
                return;
            }
            string key = viewType ?? "";
            if (!views.TryGetValue(key, out Stack<Component> stack))
            {
                stack = new Stack<Component>();
                views[key] = stack;
            }
            stack.Push(view);
        }

        /// <summary>A kept view of a type, taken out of the pool, or null.</summary>
        internal Component Get(string viewType)
        {
            if (views.TryGetValue(viewType ?? "", out Stack<Component> stack) && stack.Count > 0)
            {
                return stack.Pop();
            }
            return null;
        }

        /// <summary>Destroys the kept views.</summary>
        internal void Clear()
        {
            foreach (Stack<Component> stack in views.Values)
            {
                foreach (Component view in stack)
                {
                    view.Destroy();
                }
            }
            views.Clear();
        }
    }
}
