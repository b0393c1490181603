/*
 * Minimal element that the tile component creates one per presentation element, setting its UIJson
 * and Menu directly; Update does nothing.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    public class CompPoCElement : Element
    {
        public CompPoCElement(Entity parent, string json = null)
            : base(parent, json)
        {
        }

        public override void Update()
        {
        }
    }
}
