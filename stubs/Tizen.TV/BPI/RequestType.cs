// Stand-in for the TV platform's BPI contract, second version (Tizen.TV.Service.CoBA2.BPI): what a view asks the core to do with a child entity.
namespace Tizen.TV.Service.CoBA2.BPI
{
    public enum RequestType
    {
        CREATE,
        CREATE_URGENT,
        DESTROY,
        CANCEL,
        ReqById,
        ReqChildCount,
    }
}
