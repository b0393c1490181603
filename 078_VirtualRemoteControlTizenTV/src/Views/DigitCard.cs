/*
 * Rounded card that shows one image, with a plane color preset, no stroke and radius 3. The image
 * is the element under key "1-2", the same key DigitCardPreset registers, and ImageUrl can only
 * write that image's resource URL.
 */
using Tizen.TV.FLUX.Component;

namespace VirtualRemoteControl.TizenTV.Views
{
    internal class DigitCard : RoundedCard
    {
        private ImageBox _imageBox;

        public DigitCard() : base("C_DigitCard_01", 2)
        {
            // The as-cast yields null if the element is missing or not an ImageBox, in which case
            // ImageUrl and Dispose throw.
            _imageBox = GetElement("1-2") as ImageBox;

            ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane200";
            StrokeEnabled = false;
            UnitRadius = 3;
        }

        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            // Please release the resources that create directly here.
            _imageBox.Dispose();
            _imageBox = null;
            base.Dispose(type);
        }

        public string ImageUrl
        {
            set { _imageBox.ResourceUrl = value; }
        }
    }
}
