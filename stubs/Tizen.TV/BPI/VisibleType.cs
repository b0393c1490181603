// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): what a presentation's Show/Hide applies to (no caller names a value).
namespace Tizen.TV.Service.CoBA.BPI
{
    public enum VisibleType
    {
    }
}
