// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): a message box that the presentation shows (ShowMessageBox).
using System.Collections.Generic;
using System.Threading;

namespace Tizen.TV.Service.CoBA.BPI
{
    public class MessageBox
    {
        public enum MsgType
        {
            NONE,
            Nudge,
            List,
            Image,
            Custom,
            MsgAppsDescription,
        }

        public class Button
        {
            public delegate void ButtonSelectHandler();

            private readonly string text;
            private readonly ButtonSelectHandler handler;

            public Button(string text, ButtonSelectHandler handler = null)
            {
                this.text = text;
                this.handler = handler;
            }

            public string Text()
            {
                return text;
            }

            /// <summary>What runs when the button is chosen.</summary>
            public ButtonSelectHandler Handler()
            {
                return handler;
            }
        }

        private static int lastID = 0;

        private readonly string title;
        private readonly string contents;
        private readonly List<Button> buttons;
        private readonly int focusButtonIndex;
        private readonly DimType dimType;
        private MsgType type = MsgType.NONE;
        private string image;
        private string icon;
        private List<string> extraContents;

        public MessageBox(string title, string contents, List<Button> buttons, int focusButtonIndex = 0, DimType dimType = DimType.Default)
        {
            ID = Interlocked.Increment(ref lastID);
            this.title = title;
            this.contents = contents;
            this.buttons = buttons ?? new List<Button>();
            this.focusButtonIndex = focusButtonIndex;
            this.dimType = dimType;
        }

        /// <summary>A number of its own, one per box made in this process; a presentation showing a box for another process takes that box's number.</summary>
        public int ID { get; set; }

        public string Title()
        {
            return title;
        }

        public string Contents()
        {
            return contents;
        }

        public List<Button> ListButtons()
        {
            return buttons;
        }

        public int FocusButtonIndex()
        {
            return focusButtonIndex;
        }

        public DimType GetDimType()
        {
            return dimType;
        }

        public MsgType Type()
        {
            return type;
        }

        public void SetType(MsgType type)
        {
            this.type = type;
        }

        public string Image()
        {
            return image;
        }

        public void SetImage(string url)
        {
            image = url;
        }

        public string Icon()
        {
            return icon;
        }

        public void SetIconImage(string url)
        {
            icon = url;
        }

        /// <summary>Further lines of text under the contents.</summary>
        public List<string> ExtraContents()
        {
            return extraContents;
        }

        public void SetExtraContents(List<string> contents)
        {
            extraContents = contents;
        }

        /// <summary>Shows the box through the presentation.</summary>
        public void Show()
        {
            BPIFactory.GetInstance().ShowMessageBox(this);
        }
    }
}
