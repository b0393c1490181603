/*
 * Defines a component that shows one logo element, which is also its current element. It sets no
 * control, so it has no cached child list. Alloc builds it for a given parent and instance id.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTizenLogo : Component
    {
        public static readonly string CLASS_ID = "d/tizenlogo";

        public CompTizenLogo(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[] { new CompTizenLogoElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTizenLogo(parent, instanceId);
        }
    }
}
