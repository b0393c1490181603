/*
 * Builds a card preset's element tree: one fixed-size image box that fits its image and tints it
 * with the CP_Info1100 overlay color, registered under key "1-2", the key DigitCard looks up.
 */
using Tizen.TV.FLUX.Component;

namespace VirtualRemoteControl.TizenTV.Views
{
    internal class DigitCardPreset : CardPresetBase
    {
        public DigitCardPreset()
        {
            //New Element.
            ImageBox imageBoxElement = new ImageBox
            {
                ScaleType = ImageBox.ScaleTypes.Fit,
                UseOverlayColor = true,
            };
            imageBoxElement.ThemeColor["OverlayColor"].ColorPreset = "CP_Info1100";
            imageBoxElement.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            imageBoxElement.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;

            //Add To ElementTree.
            AddToElementTree("1-2", imageBoxElement);
        }
    }
}
