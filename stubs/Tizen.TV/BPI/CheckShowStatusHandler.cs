// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): asks the host whether the presentation may show.
namespace Tizen.TV.Service.CoBA.BPI
{
    public delegate bool CheckShowStatusHandler();
}
