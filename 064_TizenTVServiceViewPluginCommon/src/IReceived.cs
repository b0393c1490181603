using Tizen.Applications;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    /// <summary>
    /// A listener of <see cref="IPC_Stub"/>: told every call that arrives on the stub's port.
    /// </summary>
    public interface IReceived
    {
        void Received(string process, string funcName, Bundle data);
    }
}
