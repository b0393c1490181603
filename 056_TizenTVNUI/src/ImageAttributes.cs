using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class ImageAttributes : ViewAttributes
    {
        public ImageAttributes()
        {
        }

        public ImageAttributes(ImageAttributes attrs) : base(attrs)
        {
        }

        public override ViewAttributes Clone()
        {
            return new ImageAttributes(this);
        }
    }
}
