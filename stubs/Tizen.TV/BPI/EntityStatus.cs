// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): where an entity stands in a presentation's store.
namespace Tizen.TV.Service.CoBA.BPI
{
    public enum EntityStatus
    {
        None,
        New,
        Update,
        Move,
        Remove,
        Done,
    }
}
