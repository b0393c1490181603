// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): named by a caller's using alias; no caller names a value.
namespace Tizen.TV.Service.CoBA.BPI
{
    public enum OperationResult
    {
    }
}
