/*
 * Builds attributes for the basic white list: a short scroll animation, top and bottom shadow
 * images, side margins that scale with the list width, and focus scale animations. The high
 * contrast flag only changes the shadow images and the height of the top shadow. Any other style
 * name returns null. newSize must not be null, since its width is read directly.
 */
namespace Tizen.TV.NUI
{
    internal class ListViewStyle : Style
    {
        private static ListViewStyle instance;

        public static ListViewStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ListViewStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            ListView.Attributes attr = new ListView.Attributes();

            switch (style)
            {
                case "C_ListBasic_White":
                    {
                        attr.ScrollAnimationAttrs = new AnimationAttributes()
                        {
                            CurveType = AnimationCurve.Basic,
                            Duration = 100
                        };

                        // The top shadow is anchored to the parent's top center with a width
                        // policy that fills the parent. The size set below also carries the list
                        // width and the shadow height.
                        ImageAttributes topShadowImageAttrs = new ImageAttributes()
                        {
                            ParentOrigin = Tizen.NUI.ParentOrigin.TopCenter,
                            AnchorPoint = Tizen.NUI.PivotPoint.TopCenter,
                            PositionUsesAnchorPoint = true,
                            WidthResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent
                        };
                        // High contrast makes the top shadow 40 high instead of 30; the bottom
                        // shadow stays 30 high in both modes and changes only its image.
                        if (highContrastState)
                        {
                            topShadowImageAttrs.Size = new Tizen.NUI.Size(newSize.Width, 40);
                            topShadowImageAttrs.ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_listbasic/c_listbasic_list_shadow_top_highcontrast.png");
                        }
                        else
                        {
                            topShadowImageAttrs.Size = new Tizen.NUI.Size(newSize.Width, 30);
                            topShadowImageAttrs.ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_listbasic/c_listbasic_list_shadow_top.png");
                        }
                        attr.TopShadowImageAttrs = topShadowImageAttrs;

                        ImageAttributes bottomShadowImageAttrs = new ImageAttributes()
                        {
                            ParentOrigin = Tizen.NUI.ParentOrigin.BottomCenter,
                            AnchorPoint = Tizen.NUI.PivotPoint.BottomCenter,
                            PositionUsesAnchorPoint = true,
                            WidthResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent
                        };
                        if (highContrastState)
                        {
                            bottomShadowImageAttrs.Size = new Tizen.NUI.Size(newSize.Width, 30);
                            bottomShadowImageAttrs.ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_listbasic/c_listbasic_list_shadow_bottom_highcontrast.png");
                        }
                        else
                        {
                            bottomShadowImageAttrs.Size = new Tizen.NUI.Size(newSize.Width, 30);
                            bottomShadowImageAttrs.ResourceURL = Tizen.TV.UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("component/c_listbasic/c_listbasic_list_shadow_bottom.png");
                        }
                        attr.BottomShadowImageAttrs = bottomShadowImageAttrs;

                        // Left and right margins are 4 percent of the width plus 7, and top and
                        // bottom are a fixed 15.2, so a 1000-wide list gets 47 on each side.
                        // OptionListStyle reads Margin[0] and Margin[2] from this to narrow its
                        // items, so changing this formula changes the item widths there.
                        attr.Margin = new Tizen.NUI.Vector4(newSize.Width * (0.04f) + 7f, 15.2f, newSize.Width * (0.04f) + 7f, 15.2f);

                        // Focused items grow to 1.08 times, a smaller scale than the grid's, with
                        // elastic growth and an ease-out return.
                        attr.FocusInScaleFactor = 1.08f;
                        attr.FocusInScaleAnimationAttrs = new AnimationAttributes()
                        {
                            CurveType = AnimationCurve.Elastic,
                            Duration = Constants.DURATION_FOCUS_IN
                        };
                        attr.FocusOutScaleAnimationAttrs = new AnimationAttributes()
                        {
                            CurveType = AnimationCurve.Out,
                            Duration = Constants.DURATION_FOCUS_OUT
                        };

                        break;
                    }
                default:
                    return null;
            }

            return attr;
        }

        /// <summary>
        /// Private, so the lazily created Instance is the only way to obtain this style.
        /// </summary>
        private ListViewStyle()
        {
        }
    }
}
