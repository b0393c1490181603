/*
 * Maps a progress circle style name to a new ProgressCircle.Attributes holding text attributes and
 * a list of 101 frame image paths, through one shared instance reached from Instance. GetAttr
 * creates the attributes with an empty list and picks a font scale of 1.0 or 1.2 from
 * enlargeState. It then dispatches on the exact style string to one of six private helpers, one
 * per palette and size. Each helper sets font family, scaled point size and text color, then
 * appends frames 0 to 100 from a folder chosen by palette, size and high-contrast state. Unknown
 * names return null.
 */
using System.Collections.Generic;
using Tizen.NUI;
using UIConfig = Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    internal class ProgressCircleStyle : Style

    {
        /// <summary>
        /// Created on the first read of Instance and reused afterwards; the private constructor
        /// keeps Instance as the only source.
        /// </summary>
        private static ProgressCircleStyle instance = null;
        public static ProgressCircleStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProgressCircleStyle();
                }
                return instance;
            }
        }

        private ProgressCircleStyle()
        {
        }

        /// <summary>
        /// Fills attr in place with the font family, a point size of 20 scaled by enlargeRatio (20
        /// × 1.2 = 24 when enlarged) and a text color. It then appends 101 frame paths to
        /// ImageList. It appends rather than replaces, so ImageList must already exist and be
        /// empty, as GetAttr ensures. Otherwise the new frames land after older ones, and the
        /// logged ImageList[i] shows an earlier entry.
        /// </summary>
        private void GetAttrForWhiteSmall(float enlargeRatio, bool highContrastState, ref ProgressCircle.Attributes attr)
        {
            attr.TextAttrs.FontFamily = "QuavilorOne600 20px";
            attr.TextAttrs.PointSize = 20f * enlargeRatio;
            if (!highContrastState)
            {
                attr.TextAttrs.TextColor = new Tizen.NUI.Color(0.06666667f, 0.06666667f, 0.06666667f, 1.0f);
                // Frames 0 through 100 give 101 entries. Below 100 the index is padded to two
                // digits (i = 7 gives ..._07.png), and i = 100 is written with three digits as
                // ..._100.png.
                for (int i = 0; i < 101; i++)
                {
                    if (i < 100)
                    {
                        // Each relative path is resolved through
                        // UIConfig.ResourceUtility.GetCommonResourcePath before it is stored.
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/circle_progress_s/circle_progress_whites_" + string.Format("{0:00}", i) + ".png"));
                    }
                    else
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/circle_progress_s/circle_progress_whites_" + string.Format("{0:000}", i) + ".png"));
                    }
                    // Reads back the entry just added; index i points at it only because the list
                    // started empty.
                    TNLog.D("image index = " + i.ToString() + ", path:" + attr.ImageList[i] + ";");
                }
            }
            else
            {
                // High contrast uses (1,1,1,1) text and the highcontrast_circle_progress_s folder.
                // GetAttrForBlackSmall uses the same folder in high contrast, so both small styles
                // then show identical frames.
                attr.TextAttrs.TextColor = new Tizen.NUI.Color(1.0f, 1.0f, 1.0f, 1.0f);
                for (int i = 0; i < 101; i++)
                {
                    if (i < 100)
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/highcontrast_circle_progress_s/circle_progress_highcontrasts_" + string.Format("{0:00}", i) + ".png"));
                    }
                    else
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/highcontrast_circle_progress_s/circle_progress_highcontrasts_" + string.Format("{0:000}", i) + ".png"));
                    }
                    TNLog.D("image index = " + i.ToString() + ", path:" + attr.ImageList[i] + ";");
                }
            }
        }

        /// <summary>
        /// Same steps as GetAttrForWhiteSmall, with base point size 26 (31.2 when enlarged) and the
        /// _m image folders.
        /// </summary>
        private void GetAttrForWhiteMedium(float enlargeRatio, bool highContrastState, ref ProgressCircle.Attributes attr)
        {
            attr.TextAttrs.FontFamily = "QuavilorOne600 26px";
            attr.TextAttrs.PointSize = 26f * enlargeRatio;
            if (!highContrastState)
            {
                // All three white sizes share this normal-contrast text color; the black sizes
                // share a different one.
                attr.TextAttrs.TextColor = new Tizen.NUI.Color(0.06666667f, 0.06666667f, 0.06666667f, 1.0f);
                for (int i = 0; i < 101; i++)
                {
                    if (i < 100)
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/circle_progress_m/circle_progress_whitem_" + string.Format("{0:00}", i) + ".png"));
                    }
                    else
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/circle_progress_m/circle_progress_whitem_" + string.Format("{0:000}", i) + ".png"));
                    }
                    TNLog.D("image index = " + i.ToString() + ", path:" + attr.ImageList[i] + ";");
                }
            }
            else
            {
                attr.TextAttrs.TextColor = new Tizen.NUI.Color(1.0f, 1.0f, 1.0f, 1.0f);
                for (int i = 0; i < 101; i++)
                {
                    if (i < 100)
                    {
                        // Same high-contrast frames as the ones GetAttrForBlackMedium uses.
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/highcontrast_circle_progress_m/circle_progress_highcontrastm_" + string.Format("{0:00}", i) + ".png"));
                    }
                    else
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/highcontrast_circle_progress_m/circle_progress_highcontrastm_" + string.Format("{0:000}", i) + ".png"));
                    }
                    TNLog.D("image index = " + i.ToString() + ", path:" + attr.ImageList[i] + ";");
                }
            }
        }

        /// <summary>
        /// Same steps with base point size 30 (36 when enlarged) and the _l image folders.
        /// </summary>
        private void GetAttrForWhiteLarge(float enlargeRatio, bool highContrastState, ref ProgressCircle.Attributes attr)
        {
            attr.TextAttrs.FontFamily = "QuavilorOne600 30px";
            attr.TextAttrs.PointSize = 30f * enlargeRatio;
            if (!highContrastState)
            {
                attr.TextAttrs.TextColor = new Tizen.NUI.Color(0.06666667f, 0.06666667f, 0.06666667f, 1.0f);
                for (int i = 0; i < 101; i++)
                {
                    if (i < 100)
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/circle_progress_l/circle_progress_whitel_" + string.Format("{0:00}", i) + ".png"));
                    }
                    else
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/circle_progress_l/circle_progress_whitel_" + string.Format("{0:000}", i) + ".png"));
                    }
                    TNLog.D("image index = " + i.ToString() + ", path:" + attr.ImageList[i] + ";");
                }
            }
            else
            {
                attr.TextAttrs.TextColor = new Tizen.NUI.Color(1.0f, 1.0f, 1.0f, 1.0f);
                for (int i = 0; i < 101; i++)
                {
                    if (i < 100)
                    {
                        // Same high-contrast frames as the ones GetAttrForBlackLarge uses; a path
                        // edit here has to be repeated there to keep the two styles alike.
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/highcontrast_circle_progress_l/circle_progress_highcontrastl_" + string.Format("{0:00}", i) + ".png"));

                    }
                    else
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/highcontrast_circle_progress_l/circle_progress_highcontrastl_" + string.Format("{0:000}", i) + ".png"));
                    }
                    TNLog.D("image index = " + i.ToString() + ", path:" + attr.ImageList[i] + ";");
                }
            }
        }

        /// <summary>
        /// The black helpers differ from the white one of the same size only in the normal-contrast
        /// text color and the circle_progress_black_* folders. In high contrast their text color
        /// and frames are identical to the white variant's.
        /// </summary>
        private void GetAttrForBlackSmall(float enlargeRatio, bool highContrastState, ref ProgressCircle.Attributes attr)
        {
            attr.TextAttrs.FontFamily = "QuavilorOne600 20px";
            attr.TextAttrs.PointSize = 20f * enlargeRatio;
            if (!highContrastState)
            {
                // One text color for every black size in normal contrast.
                attr.TextAttrs.TextColor = new Tizen.NUI.Color(0.92941177f, 0.92941177f, 0.92941177f, 1.0f);
                for (int i = 0; i < 101; i++)
                {
                    if (i < 100)
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/circle_progress_black_s/circle_progress_blacks_" + string.Format("{0:00}", i) + ".png"));
                    }
                    else
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/circle_progress_black_s/circle_progress_blacks_" + string.Format("{0:000}", i) + ".png"));
                    }
                    TNLog.D("image index = " + i.ToString() + ", path:" + attr.ImageList[i] + ";");
                }
            }
            else
            {
                attr.TextAttrs.TextColor = new Tizen.NUI.Color(1.0f, 1.0f, 1.0f, 1.0f);
                for (int i = 0; i < 101; i++)
                {
                    if (i < 100)
                    {
                        // Same paths as GetAttrForWhiteSmall's high-contrast branch; editing them
                        // in only one helper makes the two styles diverge.
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/highcontrast_circle_progress_s/circle_progress_highcontrasts_" + string.Format("{0:00}", i) + ".png"));
                    }
                    else
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/highcontrast_circle_progress_s/circle_progress_highcontrasts_" + string.Format("{0:000}", i) + ".png"));
                    }
                    TNLog.D("image index = " + i.ToString() + ", path:" + attr.ImageList[i] + ";");
                }
            }
        }

        /// <summary>
        /// Base point size 26, scaled the same way: 26 × 1.2 = 31.2 when enlarged.
        /// </summary>
        private void GetAttrForBlackMedium(float enlargeRatio, bool highContrastState, ref ProgressCircle.Attributes attr)
        {
            attr.TextAttrs.FontFamily = "QuavilorOne600 26px";
            attr.TextAttrs.PointSize = 26f * enlargeRatio;
            if (!highContrastState)
            {
                attr.TextAttrs.TextColor = new Tizen.NUI.Color(0.92941177f, 0.92941177f, 0.92941177f, 1.0f);
                for (int i = 0; i < 101; i++)
                {
                    if (i < 100)
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/circle_progress_black_m/circle_progress_blackm_" + string.Format("{0:00}", i) + ".png"));

                    }
                    else
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/circle_progress_black_m/circle_progress_blackm_" + string.Format("{0:000}", i) + ".png"));
                    }
                    TNLog.D("image index = " + i.ToString() + ", path:" + attr.ImageList[i] + ";");
                }
            }
            else
            {
                attr.TextAttrs.TextColor = new Tizen.NUI.Color(1.0f, 1.0f, 1.0f, 1.0f);
                for (int i = 0; i < 101; i++)
                {
                    if (i < 100)
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/highcontrast_circle_progress_m/circle_progress_highcontrastm_" + string.Format("{0:00}", i) + ".png"));
                    }
                    else
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/highcontrast_circle_progress_m/circle_progress_highcontrastm_" + string.Format("{0:000}", i) + ".png"));
                    }
                    TNLog.D("image index = " + i.ToString() + ", path:" + attr.ImageList[i] + ";");
                }
            }
        }

        /// <summary>
        /// Base point size 30; 30 × 1.2 = 36 when enlargeState is true.
        /// </summary>
        private void GetAttrForBlackLarge(float enlargeRatio, bool highContrastState, ref ProgressCircle.Attributes attr)
        {
            attr.TextAttrs.FontFamily = "QuavilorOne600 30px";
            attr.TextAttrs.PointSize = 30f * enlargeRatio;
            if (!highContrastState)
            {
                attr.TextAttrs.TextColor = new Tizen.NUI.Color(0.92941177f, 0.92941177f, 0.92941177f, 1.0f);

                for (int i = 0; i < 101; i++)
                {
                    if (i < 100)
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/circle_progress_black_l/circle_progress_blackl_" + string.Format("{0:00}", i) + ".png"));

                    }
                    else
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/circle_progress_black_l/circle_progress_blackl_" + string.Format("{0:000}", i) + ".png"));
                    }
                    TNLog.D("image index = " + i.ToString() + ", path:" + attr.ImageList[i] + ";");
                }
            }
            else
            {
                attr.TextAttrs.TextColor = new Tizen.NUI.Color(1.0f, 1.0f, 1.0f, 1.0f);
                for (int i = 0; i < 101; i++)
                {
                    if (i < 100)
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/highcontrast_circle_progress_l/circle_progress_highcontrastl_" + string.Format("{0:00}", i) + ".png"));

                    }
                    else
                    {
                        attr.ImageList.Add(UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progresscircle/highcontrast_circle_progress_l/circle_progress_highcontrastl_" + string.Format("{0:000}", i) + ".png"));
                    }
                    TNLog.D("image index = " + i.ToString() + ", path:" + attr.ImageList[i] + ";");
                }
            }
        }

        /// <summary>
        /// Every recognised style returns a fresh object with 101 image paths, so lists from
        /// different calls never share storage. For an unknown style the method only allocates,
        /// then returns null.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            ProgressCircle.Attributes attr = new ProgressCircle.Attributes();
            TNLog.D("GetAttr(), style = " + style + ", enlargeEnabled = " + enlargeState.ToString() + ", highContrastState = " + highContrastState.ToString());
            // Must happen before any helper runs, because the helpers append to ImageList and
            // index it by frame number, and that only lines up on an empty list.
            attr.ImageList = new List<string>();
            // Enlargement is a fixed step: 1.0 normally and 1.2 when enlargeState is true. Each
            // helper multiplies its base font size by this value.
            float enlargeRatio = 1.0f;
            if (enlargeState)
            {
                enlargeRatio = 1.2f;
            }
            // Exact string match. Each case passes attr by ref to a single helper and breaks, so
            // one helper runs per recognised style.
            switch (style)
            {
                case "C_ProgressCircle_WhiteSmall":
                    {
                        GetAttrForWhiteSmall(enlargeRatio, highContrastState, ref attr);
                        break;
                    }
                case "C_ProgressCircle_WhiteMedium":
                    {
                        GetAttrForWhiteMedium(enlargeRatio, highContrastState, ref attr);
                        break;
                    }
                case "C_ProgressCircle_WhiteLarge":
                    {
                        GetAttrForWhiteLarge(enlargeRatio, highContrastState, ref attr);
                        break;
                    }
                case "C_ProgressCircle_BlackSmall":
                    {
                        GetAttrForBlackSmall(enlargeRatio, highContrastState, ref attr);
                        break;
                    }
                case "C_ProgressCircle_BlackMedium":
                    {
                        GetAttrForBlackMedium(enlargeRatio, highContrastState, ref attr);
                        break;
                    }
                case "C_ProgressCircle_BlackLarge":
                    {
                        GetAttrForBlackLarge(enlargeRatio, highContrastState, ref attr);
                        break;
                    }
                default:
                    // Unknown style: null is returned and the empty attr, with its list, is
                    // discarded.
                    return null;

            }
            return attr;
        }

    }
}
