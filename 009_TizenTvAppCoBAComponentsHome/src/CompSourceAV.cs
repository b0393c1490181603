/*
 * Defines a source component with one element that can supply an icon path and a title prefix. On
 * a source change it looks up preview resources for the source type and passes a name and icon
 * pair, plus the prefix, to the shared change routine. The element's icon wins when present, and
 * the looked-up icon is the fallback.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourceAV : CompSourceBase
    {
        public static readonly string CLASS_ID = "s/source.layer.av";

        public CompSourceAV(Component parent, string instanceId, SourceInfo sourceInfo) : base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            Elements = new Element[] { new CompSourceAVElement(this) };
            CurrentElement = Elements[0];
        }
        public static Component Alloc(Component parent, string instanceId)
        {
            return CreateSourceInstance(typeof(CompSourceAV), parent, instanceId);
        }

        public override void DoSourceChange()
        {
            if (SourceInfo == null)
                throw new Exception("Invalid Source Info : [" + ID + "]");

            // The cast yields null if the current element is of another type, so both the icon and
            // the prefix then fall back.
            CompSourceAVElement compSource = CurrentElement as CompSourceAVElement;

            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.ComponentType.SourcePreview, SourceInfo.SourceType.ToString(), out var result);
            // The looked-up resource name is used only when no name was detected; otherwise the
            // raw source type string is shown.
            CompSourceCommon.ChangeSource(InstanceID, new Tuple<string, string>((SourceInfo.DetectedName == null) ? result.Item1 : SourceInfo.SourceType.ToString(), compSource?.sourceIconPath ?? result.Item2), compSource?.prefixTitle, IsSupportMSLayer);
        }

        public override bool HasMbrAbility()
        {
            if (!SourceManager.GetInstance().IsMbrSupported()) return false;

            // Multi-view ability needs platform support and the activity index to equal multi
            // view; a null SourceInfo gives false.
            return SourceInfo?.MbrActivityIndex == MbrDefine.MULTI_VIEW;
        }

        public override bool IsEditable()
        {
            return true;
        }
    }
}
