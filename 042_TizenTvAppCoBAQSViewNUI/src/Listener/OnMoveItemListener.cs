/*
 * Callback contract taking a context and the entities passed as after and before.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.QSView.NUI.Listener
{
    public interface OnMoveItemListener
    {
        void OnMoveItem(object context, Entity after, Entity before);
    }
}
