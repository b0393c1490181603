// Placeholder for 052's Tizen.TV.FLUX.Component.Layout (052 owns it), compiled only while 052 is not in the build;
// 063 only holds a Layout as NavigateViewInfo.ParentView.
namespace Tizen.TV.FLUX.Component
{
    public class Layout : Tizen.TV.FLUX.FluxView
    {
    }
}
