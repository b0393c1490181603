/*
 * Represents one OPS source as a component with a single element, and switches the TV to that
 * source when asked. Alloc creates instances through the base class factory, and the constructor
 * builds the element list and picks the current element. DoSourceChange takes the title and icon
 * from the resource table, lets the element override them, and passes them to
 * CompSourceCommon.ChangeSource.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourceOPS : CompSourceBase
    {
        public CompSourceOPS(Component parent, string instanceId, SourceInfo sourceInfo) :
            base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            // The only element is also made current, so that DoSourceChange can read its icon and
            // prefix through CurrentElement.
            Elements = new Element[]
            {
                new CompSourceOPSElement(this),
            };

            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return CreateSourceInstance(typeof(CompSourceOPS), parent, instanceId);
        }

        public static readonly string CLASS_ID = "s/source.layer.ops";

        public override void DoSourceChange()
        {
            // A missing SourceInfo throws, but a missing resource entry further down only logs and
            // returns without switching.
            if (SourceInfo == null)
            {
                throw new Exception("Invalid Source Info : [" + ID + "]");
            }

            CompSourceOPSElement compElement = CurrentElement as CompSourceOPSElement;
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.ComponentType.SourceLauncher, SourceInfo.SourceType.ToString(), out Tuple<string, string, string, string, string> resourceInfo);

            if (resourceInfo == null)
            {
                FSLogger.ErrorC("[%s1] resourceInfo is null", ID);
                return;
            }

            string sourceId = InstanceID;
            // With no detected name, the title is the resource name plus InstanceID from its
            // fourth character on: name "A" and ID "xyzB" give "AB". Otherwise the title is the
            // source type's name. An InstanceID shorter than three characters makes Substring
            // throw.
            string sourceTitle = SourceInfo.DetectedName == null ? resourceInfo.Item1 + InstanceID.Substring(3) : SourceInfo.SourceType.ToString();
            // An icon path set on the element wins over the resource default. compElement is null
            // if the current element is another type, and then the prefix title below is null too.
            string sourceIconPath = compElement?.sourceIconPath ?? resourceInfo.Item2;

            CompSourceCommon.ChangeSource(sourceId, new Tuple<string, string>(sourceTitle, sourceIconPath), compElement?.prefixTitle, IsSupportMSLayer);
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
        }

        public override bool IsEditable()
        {
            return true;
        }
    }
}
