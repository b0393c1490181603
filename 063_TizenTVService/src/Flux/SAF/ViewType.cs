/*
 * Kinds of view; DEFAULT is the only member.
 */
namespace Tizen.TV.Service.Flux.SAF
{
    public enum ViewType
    {
        DEFAULT,
    }
}
