using System;
using static Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Home
{

    /// <summary>
    /// Static element area configuration elements
    /// </summary>
    public class CompSourceDVI : CompSourceBase
    {
        /// <summary>
        /// Identifies the DVI entry; one class serves several numbered DVI instances.
        /// </summary>
        public static readonly string CLASS_ID = "s/source.layer.dvi";
        public CompSourceDVI(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId, Tizen.TV.Service.CoBA.Core.Manager.SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            Elements = new Element[]{
                new CompSourceDVIElement(this)
            };
            // The single element is also the current one, so DoSourceChange can cast
            // CurrentElement to this element type.
            CurrentElement = Elements[0];
        }

        public static Tizen.TV.Service.CoBA.Core.Component Alloc(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId)
        {
            return CreateSourceInstance(typeof(CompSourceDVI), parent, instanceId);
        }

        public override void DoSourceChange()
        {
            if (SourceInfo == null)
            {
                // Without SourceInfo there is no source type to look up, so the change fails
                // loudly.
                throw new global::System.Exception("Invalid Source Info : [" + ID + "]");
            }

            CompSourceDVIElement curElement = CurrentElement as CompSourceDVIElement;

            Tuple<string, string, string, string, string> resourceInfo;

            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.ComponentType.INPUTSOURCE_LIST, SourceInfo.SourceType.ToString(), out resourceInfo);
            // A missing resource entry is logged and the change is abandoned.
            if (resourceInfo == null)
            {
                FSLogger.Error("[%s1] resourceInfo is null", ID);
                return;
            }
            string source = InstanceID;
            // Substring(3) drops the first three characters of the instance ID, so "DVI_2" appends
            // "_2" to the list name. An ID shorter than three characters would throw.
            string sourceName = (SourceInfo.DetectedName == null) ? resourceInfo.Item1 + base.InstanceID.Substring(3) /* DVI is a wildcard SourceInfo, Ex) DVI_1, DVI_2 */ : SourceInfo.SourceType.ToString();
            string sourceImagePath = curElement?.sourceIconPath;
            // The element's own icon wins; the list icon is used only when the element has none.
            if (sourceImagePath == null)
            {
                sourceImagePath = resourceInfo.Item2;
            }

            CompSourceCommon.ChangeSource(source, new Tuple<string, string>(sourceName, sourceImagePath), curElement?.prefixTitle, IsSupportMSLayer);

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
