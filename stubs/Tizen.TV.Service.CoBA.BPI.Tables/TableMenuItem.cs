// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): a menu item's row in a business database (a SQLite table over the CoBA common TableBase).
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.BPI
{
    [global::System.Serializable]
    public class TableMenuItem : TableBase
    {
        public int entityUID { get; set; }

        public int elementUID { get; set; }

        public string menuItemID { get; set; }

        public MenuItem.MenuTitleType TitleType { get; set; }

        public string Title { get; set; }

        public string TitleImage { get; set; }

        public bool enable { get; set; }

        public bool visible { get; set; }

        public MenuItem.VoiceMenuType VoiceType { get; set; }

        public int SelectLoadingTime { get; set; }
    }
}
