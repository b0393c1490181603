using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A component's look made ready: its element tree, each element under a path id ("1" the root, "1-2" the
    /// root's second child, ...) and a name, which the component takes over in <c>InitializeComponent</c>.
    /// </summary>
    public class PresetBase
    {
        private readonly Dictionary<string, View> elementsById = new Dictionary<string, View>();
        private readonly Dictionary<string, string> idsByName = new Dictionary<string, string>();

        /// <summary>The element ids in the order they were added.</summary>
        internal List<string> ElementIds { get; } = new List<string>();

        /// <summary>
        /// Adds an element under its path id; its parent is the element of the id without the last part. A null
        /// element reserves the id for an element made on demand.
        /// </summary>
        internal void AddToElementTree(string id, View element, string name)
        {
            elementsById[id] = element;
            if (name != null)
            {
                idsByName[name] = id;
            }
            ElementIds.Add(id);
            int last = id.LastIndexOf('-');
            if (element != null && last > 0 && elementsById.TryGetValue(id.Substring(0, last), out View parent) && parent != null)
            {
                parent.Add(element);
            }
        }

        /// <summary>Gives a component the preset's settings (a preset gives none beyond its tree).</summary>
        internal virtual void SetComponentProperty(Component component)
        {
        }

        /// <summary>Releases the preset's elements that no component took over.</summary>
        internal virtual void Destroy()
        {
            foreach (View element in elementsById.Values)
            {
                if (element != null && element.GetParent() == null)
                {
                    element.Dispose();
                }
            }
            elementsById.Clear();
            idsByName.Clear();
            ElementIds.Clear();
        }

        /// <summary>The element under an id, or null.</summary>
        internal View GetElementById(string id)
        {
            return id != null && elementsById.TryGetValue(id, out View element) ? element : null;
        }

        /// <summary>The element of a name, or null.</summary>
        internal View GetElement(string name)
        {
            return name != null && idsByName.TryGetValue(name, out string id) ? GetElementById(id) : null;
        }

        /// <summary>The id of a named element, or null.</summary>
        internal string GetElementId(string name)
        {
            return name != null && idsByName.TryGetValue(name, out string id) ? id : null;
        }

        /// <summary>Makes a layout of a type and adds it to the element tree under an id.</summary>
        internal Layout CreateLayout(string id, LayoutTypes layoutType)
        {
            Layout layout = new Layout(layoutType);
            AddToElementTree(id, layout, null);
            return layout;
        }
    }
}
