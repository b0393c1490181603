// Stand-in for the OS UI toolkit (Tizen.NUI): the handler type of a toolkit event (sender and arguments).
namespace Tizen.NUI
{
    public delegate void DaliEventHandler<T, U>(T source, U e);
}
