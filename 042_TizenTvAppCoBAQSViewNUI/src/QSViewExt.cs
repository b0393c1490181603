/*
 * Receives menu requests through the BPI extension, passes each one as an Entity to EventMgr and
 * always reports it as handled.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    public class QSViewExt : BPIBaseExtension
    {
         public static QSViewExt Alloc() {
            CommLogger.Error("Alloc");
            return new QSViewExt();
         }

         //RequestMenu
         public override bool RequestMenu(object obj) {
                // A null argument passes the cast and logs no ID; any non-Entity object throws
                // here.
                Entity entity = (Entity)obj;

                CommLogger.Error("RequestMenu: " + entity?.ID);
                EventMgr.Instance.OnRequestMenuEvent(entity);
                return true;
        }
    }
}
