/*
 * Callback contract for reloading one entity, given a context object.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.QSView.NUI.Listener
{
    public interface OnReloadListener
    {
        void OnReload(object context, Entity item);
    }

}
