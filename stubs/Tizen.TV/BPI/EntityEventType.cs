// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): the entity events an EntityObserver checks.
namespace Tizen.TV.Service.CoBA.BPI
{
    public enum EntityEventType
    {
        OnElementShow,
        OnElementHide,
        OnElementFocused,
        OnElementUnfocused,
        OnElementSelected,
        OnMenuSelected,
    }
}
