/*
 * Attributes for a widget's image view: a resource URL and a border, copied along with the base
 * view attributes.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>The attributes of an image view of a widget.</summary>
    public class ImageAttributes : ViewAttributes
    {
        public string ResourceURL;
        public Rectangle Border;

        public ImageAttributes()
        {
        }

        public ImageAttributes(ImageAttributes attrs) : base(attrs)
        {
            // A null source leaves both fields unset after the base copy.
            if (attrs == null)
            {
                return;
            }
            ResourceURL = attrs.ResourceURL;
            Border = attrs.Border;
        }

        /// <summary>
        /// Returns an ImageAttributes, so cloning through a ViewAttributes reference keeps the
        /// type.
        /// </summary>
        public override ViewAttributes Clone()
        {
            return new ImageAttributes(this);
        }
    }
}
