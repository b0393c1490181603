/*
 * Builds the TV logo source tile. It holds one CompSourceTVOplLogoElement and refreshes that
 * element's item whenever TVTypeManager reports a type change. Selecting the tile shows the
 * channel banner when TV is already the current source. Otherwise it switches to TV using the real
 * TV type name and the element's icon path.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourceTVOplLogo : CompSourceBase
    {
        public static readonly string CLASS_ID = typeof(CompSourceTVOplLogo).CreateClassID();
        
        public CompSourceTVOplLogo(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Singleton<TVTypeManager>.GetInstance().AddTypeUpdatedChangedEventHandler(OnTVTypeUpdated);
            Elements = new Element[] { new CompSourceTVOplLogoElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceTVOplLogo(parent, instanceId);
        }

        private void OnTVTypeUpdated(TVTypeUpdatedEventArgs args)
        {
            // The cast of a null element stays null, so the null-conditional call skips the
            // refresh when no current element is set.
            FSLogger.InfoC($"id: {ID}");
            ((CompSourceElementBase)CurrentElement)?.UpdateItem();
        }

        public override void DoSourceChange()
        {
            if (IsCurrentSource())
            {
                CompSourceCommon.ShowChannelBanner();
            }
            else
            {
                var c_symbol = CurrentElement as CompSourceTVOplLogoElement;
                var id = InstanceID;
                var logo = c_symbol?.sourceIconPath;

                // The component's TV type is narrowed by RealTVType, and that name becomes the
                // source title passed to ChangeSource.
                var tvType = CompSourceCommon.GetTVTypeFromComponent(this);
                var realType = CompSourceCommon.RealTVType(tvType);
                CompSourceCommon.ChangeSource(id, new(realType.ToString(), logo), c_symbol?.prefixTitle, IsSupportMSLayer);
            }
        }
    }
}
