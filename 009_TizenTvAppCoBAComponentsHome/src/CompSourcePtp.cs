/*
 * Represents one Ptp source as a component whose only element is a CompSourcePtpElement, made
 * current at construction. Alloc creates instances through the base class factory, and everything
 * else comes from CompSourceBase.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourcePtp : CompSourceBase
    {
        public static readonly string CLASS_ID = "s/source.layer.ptp";

        public CompSourcePtp(Component parent, string instanceId, SourceInfo sourceInfo) :
            base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            Elements = new Element[]
            {
                new CompSourcePtpElement(this),
            };

            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return CreateSourceInstance(typeof(CompSourcePtp), parent, instanceId);
        }
    }
}
