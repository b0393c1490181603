/*
 * Represents a WIDI source tile. It is created through CreateSourceInstance with its source info
 * and holds one CompSourceWIDIElement as both its only element and its current element.
 */
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourceWIDI : CompSourceBase
    {
        public static readonly string CLASS_ID = "s/source.layer.widi";

        public CompSourceWIDI(Component parent, string instanceId, SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            Elements = new Element[] { new CompSourceWIDIElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return CreateSourceInstance(typeof(CompSourceWIDI), parent, instanceId);
        }
    }
}
