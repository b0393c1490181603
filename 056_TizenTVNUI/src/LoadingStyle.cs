/*
 * Builds the frame list for the animated loading indicator. Eight styles are recognised, combining
 * a white or black theme with extra small, small, medium or large size. Each fills exactly 36
 * frame image paths from its own common resource folder and plays at 60 frames per second. Any
 * other style name returns null, and the size, enlarge and contrast arguments are never read.
 */
using System;

namespace Tizen.TV.NUI
{
    internal class LoadingStyle : Style
    {

        /// <summary>
        /// Shared instance, created on the first read of Instance and reused afterward.
        /// </summary>
        private static LoadingStyle instance;

        public static LoadingStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LoadingStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
           
            TNLog.D("loading GetAttr()");
            // The frame rate is set before the style check, so every recognised style gets 60.
            Loading.Attributes attr = new Loading.Attributes()
            {
                FPS = 60,
            };

            switch (style)
            {
                case "C_Loading_WhiteXsmall":
                    {
                        // Frames are numbered 00 to 35, because the {0:00} format pads each index
                        // to two digits: index 7 gives loading_whitexs_07.png and index 35 gives
                        // loading_whitexs_35.png. Each path is then resolved through the common
                        // resource path helper. Every other case repeats this loop with its own
                        // folder and prefix, so the frame count and naming must match the image
                        // files in those folders.
                        attr.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attr.ImageArray[i] = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_loading/loading_whitexs/loading_whitexs_" + String.Format("{0:00}", i) + ".png");
                        }
                        break;
                    }
                case "C_Loading_WhiteSmall":
                    {
                        attr.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attr.ImageArray[i] = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_loading/loading_whites/loading_whites_" + String.Format("{0:00}", i) + ".png");
                        }
                        break;
                    }
                case "C_Loading_WhiteMedium":
                    {
                        attr.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attr.ImageArray[i] = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_loading/loading_whitem/loading_whitem_" + String.Format("{0:00}", i) + ".png");
                        }
                        break;
                    }
                case "C_Loading_WhiteLarge":
                    {
                        attr.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attr.ImageArray[i] = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_loading/loading_whitel/loading_whitel_" + String.Format("{0:00}", i) + ".png");
                        }
                        break;
                    }
                // The black variants mirror the white ones, using the folder and prefix suffixes
                // xs, s, m and l for the four sizes.
                case "C_Loading_BlackXsmall":
                    {
                        attr.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attr.ImageArray[i] = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_loading/loading_blackxs/loading_blackxs_" + String.Format("{0:00}", i) + ".png");
                        }
                        break;
                    }
                case "C_Loading_BlackSmall":
                    {
                        attr.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attr.ImageArray[i] = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_loading/loading_blacks/loading_blacks_" + String.Format("{0:00}", i) + ".png");
                        }
                        break;
                    }
                case "C_Loading_BlackMedium":
                    {
                        attr.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attr.ImageArray[i] = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_loading/loading_blackm/loading_blackm_" + String.Format("{0:00}", i) + ".png");
                        }
                        break;
                    }
                case "C_Loading_BlackLarge":
                    {
                        attr.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attr.ImageArray[i] = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_loading/loading_blackl/loading_blackl_" + String.Format("{0:00}", i) + ".png");
                        }
                        break;
                    }
                // Unknown styles return null, discarding the attributes already created above.
                default:
                    return null;
            }

            return attr;
        }

        /// <summary>
        /// Private, so Instance is the only way to get this style.
        /// </summary>
        private LoadingStyle()
        {
        }
    }
}
