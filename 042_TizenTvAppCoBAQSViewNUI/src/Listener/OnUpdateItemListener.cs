/*
 * Callback contract for updating one entity, given a context object.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.QSView.NUI.Listener
{
    public interface OnUpdateItemListener
    {
        void OnUpdateItem(object context, Entity item);
    }
}
