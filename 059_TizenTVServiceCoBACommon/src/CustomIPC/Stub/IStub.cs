namespace Tizen.TV.Service.CoBA.Common.CustomIPC.Stub
{
    /// <summary>A service end that clients connect to.</summary>
    public interface IStub
    {
        void Listen(global::System.Type type);

        bool IsListening();
    }
}
