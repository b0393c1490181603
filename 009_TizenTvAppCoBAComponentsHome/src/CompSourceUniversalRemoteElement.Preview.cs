using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;


namespace Tizen.Tv.App.CoBA.Components.Home
{
    partial class CompSourceUniversalRemoteElement : CompSourceElementBase
    {
        // The constructor is CompSourceUniversalRemoteElement.cs's (base(entity, true)); this file's form (base(parent, false)) would be a second one of the same signature:
        // public CompSourceUniversalRemoteElement(Entity parent) : base(parent, false)
        // {}

        public static readonly string TITLE = "Universal Remote Setup";
        public override void Update()
        {
            UIJson = ResourceSource.SourcePreviewWithAnimation(CompSourceUniversalRemote.UNIVERSAL_REMOTE);
            FSLogger.DebugC(UIJson);
            // Runs after UIJson is reassigned, so the title always comes from the preview just
            // fetched.
            title = CompSourceCommon.ExtractTitle(((Entity)parent).ID, UIJson, TITLE);
        }
    }
}
