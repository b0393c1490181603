// Stand-in for the TV event log service's result codes (Tizen.TV.Logger.ServiceErrorCode): the one its callers check.
namespace Tizen.TV.Logger
{
    public enum ServiceErrorCode
    {
        SyncSucceed,
    }
}
