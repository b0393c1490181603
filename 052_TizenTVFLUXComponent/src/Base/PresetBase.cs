using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A component's look made ready: its element tree, each element under a path id ("1" the root, "1-2" the
    /// root's second child, ...) and a name, which the component takes over in <c>InitializeComponent</c>.
    /// </summary>
    public class PresetBase
    {
        /// <summary>The elements by path id (some presets also keep an element under its name).</summary>
        protected internal Dictionary<string, ComponentBase> elements = new Dictionary<string, ComponentBase>();

        /// <summary>The path id of each element name.</summary>
        protected internal Dictionary<string, string> ElementName = new Dictionary<string, string>();

        /// <summary>The text size of a popup message.</summary>
        internal static int MESSAGE_FONT_SIZE => Constant.T28;

        /// <summary>The component's size in units that the preset gives (null: none).</summary>
        internal UnitSize UnitSize { get; set; }

        /// <summary>The colour preset of the component's background plane.</summary>
        internal string ThemeBackgroundColorPreset { get; set; }

        /// <summary>The element ids in the order they were added.</summary>
        internal List<string> ElementIds { get; } = new List<string>();

        /// <summary>
        /// Adds an element under its path id; its parent is the element of the id without the last part. A null
        /// element reserves the id for an element made on demand.
        /// </summary>
        protected internal void AddToElementTree(string id, ComponentBase element, string name = null)
        {
            elements.TryGetValue(id, out ComponentBase old);
            elements[id] = element;
            if (name != null)
            {
                ElementName[name] = id;
            }
            if (!ElementIds.Contains(id))
            {
                ElementIds.Add(id);
            }
            // An element of the preset is a part of its component: it takes the component's state unless set off.
            if (element != null)
            {
                element.enablePropagateState ??= true;
            }
            int last = id.LastIndexOf('-');
            if (element != null && element != old && element.GetParent() == null && last > 0
                && elements.TryGetValue(id.Substring(0, last), out ComponentBase parent) && parent != null)
            {
                parent.Add(element);
            }
        }

        /// <summary>The resource string of a key (a preset or resource name), as it is given.</summary>
        internal string ConvertToResourceString(string key)
        {
            return key;
        }

        /// <summary>
        /// A text box of a text preset, its text colour given as a colour preset ("CP_...") or a colour chip name, its
        /// point size and horizontal alignment.
        /// </summary>
        internal TextBox CreateTextBox(string preset, string color, int pointSize, HorizontalAlignment horizontalAlign)
        {
            var textBox = new TextBox(preset);
            if (color != null && color.StartsWith("CP_"))
            {
                textBox.ThemeColor[TextBox.TextThemeColor].ColorPreset = color;
            }
            else
            {
                textBox.ThemeColor[TextBox.TextThemeColor].ColorChip = color;
            }
            textBox.PointSize = pointSize;
            textBox.HorizontalAlign = horizontalAlign;
            return textBox;
        }

        /// <summary>A frame image box, named.</summary>
        internal FrameImageBox CreateFrameImageBox(string name)
        {
            return new FrameImageBox() { Name = name };
        }

        /// <summary>A UI plate of a shape ("Rect", "RoundRect", "Round": preset "I_UIPlate" + shape), with or without its shader round corner.</summary>
        internal UIPlate CreateUIPlate(string shape, bool shaderRoundCorner)
        {
            return new UIPlate("I_UIPlate" + (shape == "Rect" ? "" : shape), shaderRoundCorner);
        }

        /// <summary>An empty component that holds another component's area, named.</summary>
        internal Component CreateComponentArea(string name)
        {
            return new Component() { Name = name };
        }

        /// <summary>Gives a component the preset's settings (a preset gives none beyond its tree).</summary>
        internal virtual void SetComponentProperty(Component component)
        {
        }

        /// <summary>Releases the preset's elements that no component took over.</summary>
        internal virtual void Destroy()
        {
            foreach (ComponentBase element in elements.Values)
            {
                if (element != null && element.GetParent() == null)
                {
                    element.Dispose();
                }
            }
            elements.Clear();
            ElementName.Clear();
            ElementIds.Clear();
        }

        /// <summary>The element under an id, or null.</summary>
        internal ComponentBase GetElementById(string id)
        {
            return id != null && elements.TryGetValue(id, out ComponentBase element) ? element : null;
        }

        /// <summary>The element of a name, or null.</summary>
        internal ComponentBase GetElement(string name)
        {
            return name != null && ElementName.TryGetValue(name, out string id) ? GetElementById(id) : null;
        }

        /// <summary>The id of a named element, or null.</summary>
        internal string GetElementId(string name)
        {
            return name != null && ElementName.TryGetValue(name, out string id) ? id : null;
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
