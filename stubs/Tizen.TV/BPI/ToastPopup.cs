// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): a toast that the presentation shows (ShowToastPopup).
namespace Tizen.TV.Service.CoBA.BPI
{
    public class ToastPopup
    {
        public enum Type
        {
            TOAST_1LINE,
            NoFocus,
            IMAGE_ICON,
        }

        public enum Position
        {
            TOP,
            MIDDLE,
            Bottom,
            LT,
            TOP_FULL,
            IMAGE,
            BGIMAGE,
        }

        private readonly string message;
        private readonly Type type;
        private readonly Position position;
        private readonly uint timeout;
        private string title;
        private string chNumber;
        private string imageUrl;
        private string bgImageUrl;

        public ToastPopup()
        {
        }

        /// <summary>A timeout of 0 leaves the time to the presentation.</summary>
        public ToastPopup(string message, Type type = Type.TOAST_1LINE, Position position = Position.TOP, uint timeout = 0)
        {
            this.message = message;
            this.type = type;
            this.position = position;
            this.timeout = timeout;
        }

        public string Message()
        {
            return message;
        }

        public Type ToastType()
        {
            return type;
        }

        public Position ToastPosition()
        {
            return position;
        }

        public uint Timeout()
        {
            return timeout;
        }

        /// <summary>A title over the message; no caller gives one, so it stays null.</summary>
        public string Title()
        {
            return title;
        }

        /// <summary>A channel number beside the message; no caller gives one, so it stays null.</summary>
        public string ChNumber()
        {
            return chNumber;
        }

        public string ImageUrl()
        {
            return imageUrl;
        }

        public void SetImageUrl(string url)
        {
            imageUrl = url;
        }

        public string BGImageUrl()
        {
            return bgImageUrl;
        }

        public void SetBGImageUrl(string url)
        {
            bgImageUrl = url;
        }

        /// <summary>Shows the toast through the presentation.</summary>
        public void Show()
        {
            BPIFactory.GetInstance().ShowToastPopup(this);
        }
    }
}
