/*
 * Builds the pagination indicator attributes for a named style. GetAttr maps the style name to a
 * dot size, a gap, a normal-state background image and two 20-frame image sequences played at 60
 * fps, one when focus arrives and one when it leaves. The high-contrast flag only changes which
 * image folders and file names are used; size and gap depend on the style alone. Instance creates
 * one shared object on first read and returns it afterwards. Unknown style names return null, so
 * callers must check the result before using it.
 */
using Tizen.NUI;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    internal class PaginationStyle :Style
    {
        /// <summary>
        /// Stays null until Instance is first read; from then on it holds the object that every
        /// later read returns.
        /// </summary>
        private static PaginationStyle instance = null;
        public static PaginationStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PaginationStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// Each call builds a new Pagination.Attributes, so callers get their own copy to adjust.
        /// The values filled in depend only on style and highContrastState.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Pagination.Attributes attr = new Pagination.Attributes();
            switch (style)
            {
                // Small white dots are 9 by 9 with 8 between them; the third size component is 0
                // because the indicator is flat.
                case "C_Pagination_WhiteSmall":
                    {
                        attr.IndicatorSize = new Size(9.0f, 9.0f, 0.0f);
                        attr.IndicatorGap = 8.0f;

                        if (highContrastState)
                        {
                            attr.IndicatorNormalBG = ResourceUtility.GetCommonResourcePath("component/c_pagination/c_pagination_highcontast_small_dot_normal.png");
                            // Focus-in uses 20 frames. At the 60 fps set below, one pass over them
                            // lasts 20 / 60, about a third of a second.
                            attr.IndicatorFocusInImages = new string[20];
                            for (int i = 0; i < 20; i++)
                            {
                                // Frame names always carry a two-digit index, so indices below 10
                                // get a leading "0" in the fixed prefix. For example, i = 3 gives
                                // "..._start_dot_03.png" and i = 12 gives "..._start_dot_12.png",
                                // so the files run from 00 to 19.
                                if (i < 10)
                                {
                                    attr.IndicatorFocusInImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/highcontrast_start/small/" + "c_pagination_highcontrastsmall_start_dot_0" + i + ".png");
                                }
                                else
                                {
                                    attr.IndicatorFocusInImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/highcontrast_start/small/" + "c_pagination_highcontrastsmall_start_dot_" + i + ".png");
                                }
                            }
                            attr.IndicatorFocusInFPS = 60;
                            // Focus-out uses a second 20-frame sequence from the
                            // "highcontrast_end" folder, named the same way as the focus-in
                            // frames.
                            attr.IndicatorFocusOutImages = new string[20];
                            for (int i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attr.IndicatorFocusOutImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/highcontrast_end/small/" + "c_pagination_highcontrastsmall_end_dot_0" + i + ".png");
                                }
                                else
                                {
                                    attr.IndicatorFocusOutImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/highcontrast_end/small/" + "c_pagination_highcontrastsmall_end_dot_" + i + ".png");
                                }
                            }
                            attr.IndicatorFocusOutFPS = 60;
                        }
                        else
                        {
                            // In the normal contrast branch both sequences come from the
                            // "start/small" and "end/small" folders. The file prefixes are spelled
                            // "c_paganation_whitesmall", and they must match the resource files
                            // exactly.
                            attr.IndicatorNormalBG = ResourceUtility.GetCommonResourcePath("component/c_pagination/c_pagination_small_dot_normal.png");
                            attr.IndicatorFocusInImages = new string[20];
                            for (int i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attr.IndicatorFocusInImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/start/small/" + "c_paganation_whitesmall_start_dot_0" + i + ".png");
                                }
                                else
                                {
                                    attr.IndicatorFocusInImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/start/small/" + "c_paganation_whitesmall_start_dot_" + i + ".png");
                                }
                            }
                            attr.IndicatorFocusInFPS = 60;
                            attr.IndicatorFocusOutImages = new string[20];
                            // The same zero-padding rule applies here: frames 0 to 9 become
                            // "_dot_00" to "_dot_09" and frames 10 to 19 keep their own two
                            // digits.
                            for (int i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attr.IndicatorFocusOutImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/end/small/" + "c_paganation_whitesmall_end_dot_0" + i + ".png");
                                }
                                else
                                {
                                    attr.IndicatorFocusOutImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/end/small/" + "c_paganation_whitesmall_end_dot_" + i + ".png");
                                }
                            }
                            attr.IndicatorFocusOutFPS = 60;
                        }
                        break;
                    }
                // Medium dots are 15 by 15 with a gap of 14. The image sequences follow the same
                // 20-frame, 60 fps pattern as the small style, with "medium" in the folder and
                // file names.
                case "C_Pagination_WhiteMedium":
                    {
                        attr.IndicatorSize = new Size(15.0f, 15.0f, 0.0f);
                        attr.IndicatorGap = 14.0f;
                        // High contrast again changes only the normal background and the folders
                        // used for both sequences. Size and gap stay the values just set.
                        if (highContrastState)
                        {
                            attr.IndicatorNormalBG = ResourceUtility.GetCommonResourcePath("component/c_pagination/c_pagination_highcontast_medium_dot_normal.png");
                            attr.IndicatorFocusInImages = new string[20];
                            for (int i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attr.IndicatorFocusInImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/highcontrast_start/medium/" + "c_pagination_highcontrastmedium_start_dot_0" + i + ".png");
                                }
                                else
                                {
                                    attr.IndicatorFocusInImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/highcontrast_start/medium/" + "c_pagination_highcontrastmedium_start_dot_" + i + ".png");
                                }
                            }
                            attr.IndicatorFocusInFPS = 60;
                            attr.IndicatorFocusOutImages = new string[20];
                            for (int i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attr.IndicatorFocusOutImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/highcontrast_end/medium/" + "c_pagination_highcontrastmedium_end_dot_0" + i + ".png");
                                }
                                else
                                {
                                    attr.IndicatorFocusOutImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/highcontrast_end/medium/" + "c_pagination_highcontrastmedium_end_dot_" + i + ".png");
                                }
                            }
                            attr.IndicatorFocusOutFPS = 60;
                        }
                        else
                        {
                            // The normal-contrast medium images sit in "start/medium" and
                            // "end/medium" and use the "c_paganation_whitemedium" prefix.
                            attr.IndicatorNormalBG = ResourceUtility.GetCommonResourcePath("component/c_pagination/c_pagination_medium_dot_normal.png");
                            attr.IndicatorFocusInImages = new string[20];
                            for (int i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attr.IndicatorFocusInImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/start/medium/" + "c_paganation_whitemedium_start_dot_0" + i + ".png");
                                }
                                else
                                {
                                    attr.IndicatorFocusInImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/start/medium/" + "c_paganation_whitemedium_start_dot_" + i + ".png");
                                }
                            }
                            attr.IndicatorFocusInFPS = 60;
                            attr.IndicatorFocusOutImages = new string[20];
                            for (int i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attr.IndicatorFocusOutImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/end/medium/" + "c_paganation_whitemedium_end_dot_0" + i + ".png");
                                }
                                else
                                {
                                    attr.IndicatorFocusOutImages[i] = ResourceUtility.GetCommonResourcePath("component/c_pagination/end/medium/" + "c_paganation_whitemedium_end_dot_" + i + ".png");
                                }
                            }
                            attr.IndicatorFocusOutFPS = 60;
                        }
                        break;
                    }
                // Any other style name yields null rather than an attributes object with defaults.
                default:
                    return null;
            }
            return attr;
        }
    }
}
