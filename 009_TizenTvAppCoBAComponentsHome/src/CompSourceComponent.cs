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
    public class CompSourceComponent : CompSourceBase
    {
        /// <summary>
        /// Identifies this component class; it is passed to the base constructor along with the
        /// instance ID.
        /// </summary>
        public static readonly string CLASS_ID = "s/source.layer.comp";
        public CompSourceComponent(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId, Tizen.TV.Service.CoBA.Core.Manager.SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            Elements = new Element[]{
                new CompSourceComponentElement(this)
            };
            // The single element is also the current one, so DoSourceChange can cast
            // CurrentElement to this element type.
            CurrentElement = Elements[0];
        }

        public static Tizen.TV.Service.CoBA.Core.Component Alloc(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId)
        {
            // Construction goes through CreateSourceInstance with the type, not a direct new, so
            // the base can supply the SourceInfo this constructor requires.
            return CreateSourceInstance(typeof(CompSourceComponent), parent, instanceId);
        }

        public override void DoSourceChange()
        {
            // Without SourceInfo there is no source type to look up, so the change fails loudly
            // instead of switching to nothing.
            if (SourceInfo == null)
            {
                throw new global::System.Exception("Invalid Source Info : [" + ID + "]");
            }

            CompSourceComponentElement curElement = CurrentElement as CompSourceComponentElement;
            Tuple<string, string, string, string, string> resourceInfo;
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.ComponentType.INPUTSOURCE_LIST, SourceInfo.SourceType.ToString(), out resourceInfo);
            // An input type with no entry in the input source list is logged and skipped, so the
            // screen is left on its current source.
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
            // The element's own icon takes precedence; the list icon is only the fallback.
            if (sourceImagePath == null)
            {
                sourceImagePath = resourceInfo.Item2;
            }

            CompSourceCommon.ChangeSource(source, new Tuple<string, string>(sourceName, sourceImagePath), curElement?.prefixTitle, IsSupportMSLayer);
        }

        public override bool HasMbrAbility()
        {
            // No MBR Ability : Supported Server but MBR Not Use
            if (!SourceManager.GetInstance().IsMbrSupported())
            {
                return false;
            }
            else
            {
                // No MBR Ability : Not Matched Card
                if (SourceInfo?.MbrActivityIndex == SourceInfo.MbrActivity.TunerDisplayPartition||SourceInfo?.MbrActivityIndex == SourceInfo.MbrActivity.NoMbrActivity)
                {
                    return false;
                }
            }
            // Has MBR Ability : SRCC Supported & in 2 SRCC Card
            return true;
        }

        public override bool IsEditable()
        {
            return true;
        }
    }
}
