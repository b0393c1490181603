// Stand-in for the TV platform's BPI contract, second version (Tizen.TV.Service.CoBA2.BPI): the priority of a child entity (higher first).
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA2.BPI
{
    public delegate int PriorityHandler(Entity child);
}
