// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): one way an entity can look: its UI JSON, its menu, whether it takes focus.
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.BPI
{
    public class Element
    {
        public Element(Entity parent, string json = null)
        {
            Parent = parent;
            UIJson = json;
        }

        public Entity Parent { get; set; }

        public string ElementID { get; set; }

        /// <summary>What the presentation draws, as JSON.</summary>
        public string UIJson { get; set; }

        public bool Focusable { get; set; } = true;

        public List<MenuItem> Menu { get; set; }

        /// <summary>Whether a view plug-in draws the element in the presentation's own process.</summary>
        public bool SupportVP { get; set; }

        /// <summary>Rebuilds the UI JSON; an element that has something to rebuild overrides it.</summary>
        public virtual void Update()
        {
        }
    }
}
