// Stand-in for the OS UI toolkit (Tizen.NUI): an event handler that answers, e.g. whether it consumed a key.
namespace Tizen.NUI
{
    public delegate R EventHandlerWithReturnType<T, U, R>(T source, U e);
}
