// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): a widget that a plug-in shows through the presentation (RegisterWidget).
namespace Tizen.TV.Service.CoBA.BPI
{
    public interface ExternalWidget
    {
        /// <summary>The presentation hides its widgets; a widget with nothing to hide does nothing.</summary>
        void OnHide()
        {
        }
    }
}
