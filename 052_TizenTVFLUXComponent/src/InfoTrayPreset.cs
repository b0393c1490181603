/*
 * Holds an info tray's row of image items. Each CreateImageBox call builds one image of fixed
 * width, adds it to RootLayout and the element tree, and keeps it in ImageBoxList. A subclass has
 * to set RootLayout before the first call.
 */
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// This presetbase including Image item counts and image sizes for Image itmes.
    /// </summary>
    public class InfoTrayPreset : PresetBase
    {
        internal int ItemHeight { get; set; } = 4;
        internal Layout RootLayout = null;

        internal List<ImageBox> ImageBoxList = new List<ImageBox>();

        internal void CreateImageBox(int index)
        {
            // For index 2 the tree index is 1-2 and the image name is Image2.
            string elementName = "1-" + index.ToString();
            //Create image view
            var image = new ImageBox()
            {
                Name = "Image" + index.ToString(),
                ScaleType = ImageBox.ScaleTypes.Fit,
                UnitSizeWidth = 4,
                UnitSizeHeight = GetItemHeight(),
            };
            image.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
            image.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
            image.ThemeColor["PlaneColorInternal"].ColorChip = "CC_Basic200";
            //Add element tree
            AddToElementTree(elementName, image, "Image" + index.ToString());
            RootLayout.Add(image);

            ImageBoxList.Add(image);
        }

        private int GetItemHeight()
        {
            // Only 3 is honored, and any other ItemHeight, such as 5, gives 4 units.
            if (ItemHeight == 3)
            {
                return 3;
            }
            else
                return 4;
        }

        internal override void Destroy()
        {
            RootLayout = null;
            // The null-conditional lets a second Destroy get past this step after the list has
            // been set to null.
            ImageBoxList?.Clear();
            ImageBoxList = null;
            base.Destroy();
        }
    }
}
