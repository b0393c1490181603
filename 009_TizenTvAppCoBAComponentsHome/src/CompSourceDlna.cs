/*
 * Builds a home source tile for a DLNA source. It holds one CompSourceDlnaElement as its current
 * element and is created through CreateSourceInstance. It overrides nothing else, so its source
 * change and run behaviour come from CompSourceBase.
 */
using static Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Static element area configuration elements
    /// </summary>
    public class CompSourceDlna : CompSourceBase
    {
        public static readonly string CLASS_ID = "s/source.layer.dlna";
        public CompSourceDlna(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId, Tizen.TV.Service.CoBA.Core.Manager.SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            // CurrentElement is set to the only element right after the array is built.
            Elements = new Element[]{
                new CompSourceDlnaElement(this)
            };
            CurrentElement = Elements[0];
        }

        public static Tizen.TV.Service.CoBA.Core.Component Alloc(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId)
        {
            return CreateSourceInstance(typeof(CompSourceDlna), parent, instanceId);
        }
    }
}
