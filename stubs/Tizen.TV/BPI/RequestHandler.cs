// Stand-in for the TV platform's BPI contract, second version (Tizen.TV.Service.CoBA2.BPI): carries a view's request for a child entity to the core.
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA2.BPI
{
    public delegate void RequestHandler(RequestType type, string id, Entity parent, bool sync);
}
