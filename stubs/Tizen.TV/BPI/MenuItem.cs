// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): an entry of an element's menu.
namespace Tizen.TV.Service.CoBA.BPI
{
    public class MenuItem
    {
        public enum MenuTitleType
        {
            Text,
        }

        public enum VoiceMenuType
        {
            TypeDefault,
            SourcesTile,
            AddDelete,
            MENU_MOVE,
            MENU_REMOVE,
        }

        public string ID { get; set; }

        public string Title { get; set; }

        public MenuTitleType TitleType { get; set; }

        public string TitleImage { get; set; }

        public bool Visible { get; set; } = true;

        public bool Enable { get; set; } = true;

        public VoiceMenuType VoiceType { get; set; }

        /// <summary>How long the presentation shows a loading mark after the item is selected.</summary>
        public int SelectLoadingTime { get; set; }

        public virtual void Update()
        {
        }

        public virtual void OnSelected()
        {
        }

        public virtual void OnFocused()
        {
        }

        public virtual void OnUnfocused()
        {
        }
    }
}
