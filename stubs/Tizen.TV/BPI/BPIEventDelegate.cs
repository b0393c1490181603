// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): a presentation's own event for a BPI event.
namespace Tizen.TV.Service.CoBA.BPI
{
    public delegate void BPIEventDelegate(BPIEvent e);
}
