using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class TextAttributes : ViewAttributes
    {
        public TextAttributes()
        {
        }

        public TextAttributes(TextAttributes attrs) : base(attrs)
        {
        }

        public override ViewAttributes Clone()
        {
            return new TextAttributes(this);
        }
    }
}
