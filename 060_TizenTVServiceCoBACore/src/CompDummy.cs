using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Placeholder for a component id no installed component provides: its one element hides it.
    /// </summary>
    internal class CompDummy : Component
    {
        public CompDummy(Component parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            Elements = new Element[]
            {
                new CompDummyElement(this)
            };
            CurrentElement = Elements[0];
        }
    }
}
