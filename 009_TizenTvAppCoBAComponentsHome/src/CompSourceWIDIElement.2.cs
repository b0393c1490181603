using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Overrides nothing; all behaviour comes from the base class.
    /// </summary>
    class CompSourceWIDIElement : CompSourceElementBase
    {
        public CompSourceWIDIElement(Entity entity) : base(entity, true) {}
    }
}
