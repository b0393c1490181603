using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class ViewAttributes
    {
        public ViewAttributes()
        {
        }

        public ViewAttributes(ViewAttributes attrs)
        {
        }

        public virtual ViewAttributes Clone()
        {
            return new ViewAttributes(this);
        }
    }
}
