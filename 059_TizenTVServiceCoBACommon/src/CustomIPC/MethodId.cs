namespace Tizen.TV.Service.CoBA.Common.CustomIPC
{
    /// <summary>
    /// The first number of a parcel between Proxy and Stub: what the parcel carries. Both ends are this part's; the
    /// stub's listener writes 1 for a callback, so Return and Callback come first.
    /// </summary>
    internal enum MethodId
    {
        Return = 0,
        Callback = 1,
        RegisterListener,
        UnregisterListener,
        SendSync,
        SendAsync,
        SendAsyncByThread
    }
}
