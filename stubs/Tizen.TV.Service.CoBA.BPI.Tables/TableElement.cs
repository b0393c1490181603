// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): an element's row in a business database (a SQLite table over the CoBA common TableBase).
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.BPI
{
    [global::System.Serializable]
    public class TableElement : TableBase
    {
        public int entityUID { get; set; }

        public string elementID { get; set; }

        public string UIJson { get; set; }

        public bool elementFocusable { get; set; }

        public int menuItemCount { get; set; }

        public string childMenuItemList { get; set; }
    }
}
