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
    public class CompSourceDisplayPort : CompSourceBase
    {
        /// <summary>
        /// Identifies the DisplayPort entry; it is passed to the base constructor along with the
        /// instance ID.
        /// </summary>
        public static readonly string CLASS_ID = "s/source.layer.displayport";
        public CompSourceDisplayPort(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId, Tizen.TV.Service.CoBA.Core.Manager.SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            Elements = new Element[]{
                new CompSourceDisplayPortElement(this)
            };
            // The single element is also the current one, so DoSourceChange can cast
            // CurrentElement to this element type.
            CurrentElement = Elements[0];
        }

        public static Tizen.TV.Service.CoBA.Core.Component Alloc(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId)
        {
            return CreateSourceInstance(typeof(CompSourceDisplayPort), parent, instanceId);
        }

        public override void DoSourceChange()
        {
            // Without SourceInfo there is no source type to look up, so the change fails loudly
            // instead of switching to nothing.
            if (SourceInfo == null)
            {
                throw new global::System.Exception("Invalid Source Info : [" + ID + "]");
            }

            CompSourceDisplayPortElement curElement = CurrentElement as CompSourceDisplayPortElement;

            Tuple<string, string, string, string, string> resourceInfo;
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.ComponentType.INPUTSOURCE_LIST, SourceInfo.SourceType.ToString(), out resourceInfo);
            // A missing resource entry is logged and the change is abandoned, so no input switch
            // happens.
            if (resourceInfo == null)
            {
                FSLogger.Error("[%s1] resourceInfo is null", ID);
                return;
            }

            string source = InstanceID;
            // Name rule: with no detected name the configured list name is used, otherwise the
            // source type text is used.
            string sourceName = (SourceInfo.DetectedName == null) ? resourceInfo.Item1 : SourceInfo.SourceType.ToString();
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

        public override bool IsUsbInputPortSetUp()
        {
            // True only when the feature is supported and this source is in the USB category; a
            // null SourceInfo yields false.
            if (CompSourceCommon.IsUsbInputPortSetUpSupport && SourceInfo?.SourceCategory == SourceCategory.USB)
            {
                return true;
            }
            return false;
        }
    }
}
