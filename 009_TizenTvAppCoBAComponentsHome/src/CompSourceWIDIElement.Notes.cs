using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Overrides nothing; all behaviour comes from the base class.
    /// </summary>
    partial class CompSourceWIDIElement : CompSourceElementBase
    {
        // The same constructor is in the class's other file:
        // public CompSourceWIDIElement(Entity entity) : base(entity, true) {}
    }
}
