/*
 * Builds attributes for the option list that dropdowns use: a nine-patch background, a cover image
 * shown only outside high contrast, an inner margin, and nested list and item attributes fetched
 * through StyleSet. The nested sizes are the requested size minus this list's margin. The item
 * width also subtracts the nested list's own side margins, so the list attributes must be fetched
 * before the item attributes. Any other style name returns null.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class OptionListStyle : Style
    {
        private static OptionListStyle instance;

        public static OptionListStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new OptionListStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            OptionList.Attributes attr = new OptionList.Attributes();

            switch (style)
            {
                case "C_ListOption_White":
                    {
                        // The background fills the parent in both directions; the 20, 20, 21, 21
                        // border set below keeps its nine-patch corners from stretching.
                        ImageAttributes bgImgAttrs = new ImageAttributes()
                        {
                            ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft,
                            AnchorPoint = Tizen.NUI.PivotPoint.TopLeft,
                            WidthResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent,
                            HeightResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent
                        };
                        if (highContrastState)
                        {
                            bgImgAttrs.ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath(Utility.ListDropdownResourceDir + "c_list_dropdown_highcontrast_bg_9patch.webp");
                        }
                        else
                        {
                            bgImgAttrs.ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath(Utility.ListDropdownResourceDir + "c_list_dropdown_bg_9patch.webp");
                        }
                        bgImgAttrs.Border = new Rectangle(20, 20, 21, 21);
                        attr.BGImageAttrs = bgImgAttrs;

                        // In high contrast no cover image is created, so CoverImageAttrs keeps its
                        // default. The cover is 8 narrower than the list and 173 high, placed at
                        // 4, 6.
                        if (!highContrastState)
                        {
                            ImageAttributes coverImageAttrs = new ImageAttributes()
                            {
                                ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft,
                                AnchorPoint = Tizen.NUI.PivotPoint.TopLeft,
                                Size = new Tizen.NUI.Size(newSize.Width - 8, 173),
                                Position = new Position(4, 6),
                                ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_listdropdown/c_list_dropdown_bg_cover_9patch.png"),
                                Border = new Rectangle(8, 8, 86, 86)
                            };

                            attr.CoverImageAttrs = coverImageAttrs;
                        }

                        attr.Margin = new Vector4(15, 10, 15, 10);

                        // The 30 and 20 subtracted here equal the left plus right and the top plus
                        // bottom margins set just above, so the list fits inside them: 406x600
                        // gives 376x580.
                        attr.ListAttrs = StyleSet.GetAttribute(
                            "C_ListBasic_White",
                            new Tizen.NUI.Size(newSize.Width - 30, newSize.Height - 20),
                            enlargeState, enlargeType, highContrastState)
                            as ListView.Attributes;

                        // Item width is the list width minus the list's left and right margins,
                        // each taken as 0 when the list attributes are null. If these come from
                        // ListViewStyle's C_ListBasic_White, a 376-wide list has margins of 22.04
                        // on each side, so items are 331.92 wide and 80 high.
                        attr.ItemAttrs = StyleSet.GetAttribute(
                            "C_TextItem_WhiteSingleline01",
                            new Tizen.NUI.Size(newSize.Width - 30 - ((attr.ListAttrs?.Margin[0] ?? 0) + (attr.ListAttrs?.Margin[2] ?? 0)), 80f),
                            enlargeState, enlargeType, highContrastState)
                            as TextItem.Attributes;

                        break;
                    }
                default:
                    return null;
            }

            return attr;
        }
    }
}
