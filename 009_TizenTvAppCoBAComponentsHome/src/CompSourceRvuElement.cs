/*
 * Source element that adds nothing beyond constructing its base with true.
 */
namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class CompSourceRvuElement : CompSourceElementBase
    {
        public CompSourceRvuElement(Tizen.TV.Service.CoBA.BPI.Entity entity) : base(entity, true)
        {
        }
    }
}
