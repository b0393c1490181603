// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): a listener of the presentation's events.
namespace Tizen.TV.Service.CoBA.BPI
{
    public interface OnBPIListener
    {
        void OnBPIEvent(BPIEvent e);
    }
}
