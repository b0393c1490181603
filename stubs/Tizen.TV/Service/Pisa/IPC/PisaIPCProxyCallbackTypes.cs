// Stand-in for the TV's PISA IPC client (Tizen.TV.Service.Pisa.IPC): the kinds of events a proxy reports.
namespace Tizen.TV.Service.Pisa.IPC
{
    public enum PisaIPCProxyCallbackTypes
    {
        PISA_IPC_PROXY_OPENED,
        PISA_IPC_PROXY_CLOSED,
        PISA_IPC_PROXY_ERROR,
        PISA_IPC_PROXY_MESSAGE,
    }
}
