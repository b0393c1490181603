// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): an entity's row in a business database (a SQLite table over the CoBA common TableBase); child lists are UID lists in text.
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.BPI
{
    [global::System.Serializable]
    public class TableEntity : TableBase
    {
        public int parentUID { get; set; }

        public string componentID { get; set; }

        public bool visible { get; set; }

        public string childEntityList { get; set; }

        public string childElementList { get; set; }

        public int elementCount { get; set; }

        public int elementIndex { get; set; }

        public string elementID { get; set; }

        public string UIJson { get; set; }

        public bool elementFocusable { get; set; }

        public int menuItemCount { get; set; }

        public string childMenuItemList { get; set; }
    }
}
