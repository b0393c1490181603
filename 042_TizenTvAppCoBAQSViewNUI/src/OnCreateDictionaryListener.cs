/*
 * Single-method callback contract that receives one entity and no context object.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    namespace Listener
    {
        public interface OnCreateDictionaryListener
        {
            void OnCreateDictionary(Entity entity);
        }
    }
}
