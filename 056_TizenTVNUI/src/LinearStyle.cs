/*
 * Supplies fixed layout attributes for a linear view under the C_LinearView_Default style. These
 * are the side padding, item and group spacing, top padding, three items preloaded at the front
 * and back, and the group divider and arrow images taken from the local resource path. The
 * requested size and the enlarge and contrast flags are not used, and any other style name returns
 * null.
 */
namespace Tizen.TV.NUI
{
    internal class LinearStyle : Style
    {
        private static LinearStyle instance;

        public static LinearStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LinearStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            LinearView.Attributes attr = new LinearView.Attributes();

            switch (style)
            {
                case "C_LinearView_Default":
                    {
                        attr.ListLeftPadding = 70;
                        attr.ListRightPadding = 70;
                        attr.ItemSpacing = 20;
                        attr.GroupSpacing = 40;
                        attr.ItemTopPad = 70;
                        attr.PreloadFrontItemSize = 3;
                        attr.PreloadBackItemSize = 3;
                        attr.GroupDividerURL = GetLocalReosurcePath() + "linearview/line/eden_section_division_line.png";
                        attr.GroupDividerSize = new Tizen.NUI.Size(2, 310);
                        attr.GroupDividerPosY = 10;
                        attr.LeftArrowURL = GetLocalReosurcePath() + "linearview/arrow/r_icon_xs_arrow_l.png";
                        attr.RightArrowURL = GetLocalReosurcePath() + "linearview/arrow/r_icon_xs_arrow_r.png";
                    }
                    break;

                default:
                    return null;
            }

            return attr;
        }

        private LinearStyle()
        {
        }
    }
}
