namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// The kind of a change to the screen tree that DBNotifier queues, writes to the DB and notifies.
    /// </summary>
    public enum DBBPIType
    {
        DB_NONE,
        DB_ADD,
        DB_INSERT,
        DB_UPDATE,
        DB_REMOVE,
        DB_MOVE,
        DB_CLEAR_ALL,
        DB_SYNC_CHILD_LIST,
        DB_TRANSACTION_BEGIN,
        DB_TRANSACTION_END
    }
}
