/*
 * Callback contract for starting one entity, given a context object.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.QSView.NUI.Listener
{
    public interface OnStartListener
    {
        void OnStart(object context, Entity item);
    }
}
