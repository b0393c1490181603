/*
 * Connection guide element that rebuilds its UI JSON from the animated connection-guide preview,
 * logs it, and takes its title from that JSON using the parent entity's ID.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class CompSourceConnectionGuideElement : CompSourceElementBase
    {
        public static readonly string TITLE = "Connection Guide";
        public CompSourceConnectionGuideElement(Entity entity) : base(entity, false) { }
        public override void Update()
        {
            UIJson = ResourceSource.SourcePreviewWithAnimation(CompSourceConnectionGuide.CONNECTION_GUIDE);
            FSLogger.DebugC(UIJson);
            title = CompSourceCommon.ExtractTitle(((Entity)parent).ID, UIJson, TITLE);
        }
    }
}
