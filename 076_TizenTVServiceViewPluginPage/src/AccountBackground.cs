/*
 * Builds a fixed tree of layouts under the given root: a window-sized frame, a padded row, a
 * vertical content column, and a 34-unit-high row that holds a 6-unit indicator column with a
 * small arrow image next to the layer layout. Callers get the layer layout through
 * GetLayout("layer") and the outer frame through GetBgLayout, then show, hide, refresh or destroy
 * the whole tree through the On* methods. The arrow is turned 180 degrees in right-to-left UI and
 * is updated when the indicator column reports a direction change. OnAngleChanged recomputes the
 * top padding and layer width for the current orientation.
 */
using Tizen.TV;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Color = Tizen.NUI.Color;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class AccountBackground
    {
        /// <summary>
        /// Layout handed to callers as the "layer" area; its width is derived from the row minus
        /// the indicator column.
        /// </summary>
        Layout layerLayout;

        Layout rootLayout = null;
        Layout bgFrame = null;
        Layout bgLayout = null;
        Layout contentLayout = null;
        Layout accountBGLayout = null;
        Layout indicatorLayout = null;
        FrameImageBox indicator = null;

        /// <summary>
        /// Everything is built in this constructor, so root must be non-null; each layout is added
        /// to its parent before its own children are created.
        /// </summary>
        public AccountBackground(Layout root)
        {
            FSLogger.DebugC("");
            rootLayout = root;
            if (bgFrame == null)
            {
                bgFrame = new Layout(LayoutTypes.FlexV) { Name = "accountLayerbgFrame" };
                bgFrame.UnitSize = VPGUIConfig.WINDOW_SIZE;
                bgFrame.LayoutParam.Rearrange = RearrangeRules.ShownOnly;
                bgFrame.LayoutParam.ItemGap = 0;
                // The frame passes on neither touch nor gesture events.
                bgFrame.DispatchTouchEvents = false;
                bgFrame.DispatchGestureEvents = false;
                rootLayout.Add(bgFrame);


                bgLayout = new Layout(LayoutTypes.Linear) { Name = "accountBgLayout" };
                bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                bgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                bgLayout.LayoutParam.ItemGap = 0;
                bgLayout.LayoutParam.Padding.Left = VPGUIConfig.SIDEBAR_FOLDED_WIDTH;
                // Top padding is 21 units in portrait mode and 0 otherwise; UpdateSize applies the
                // same rule again after a rotation.
                bgLayout.LayoutParam.Padding.Top = CurrentState.PortraitMode ? 21 : 0;
                bgLayout.LayoutParam.EnableRTL = true;
                bgFrame.Add(bgLayout);

                contentLayout = new Layout(LayoutTypes.FlexV) { Name = "accountContentFlevVLayout" };
                contentLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                contentLayout.LayoutParam.ItemGap = 0;
                contentLayout.LayoutParam.EnableRTL = true;
                contentLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                contentLayout.LayoutParam.Padding.Top = 13;
                bgLayout.Add(contentLayout);

                accountBGLayout = new Layout(LayoutTypes.Linear) { Name = "accountBGLayout", UnitSizeHeight = 34 };
                accountBGLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                accountBGLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                accountBGLayout.LayoutParam.ItemGap = 0;
                contentLayout.Add(accountBGLayout);

                indicatorLayout = new Layout(LayoutTypes.FlexV) { Name = "indicatorLayout", UnitSizeWidth = 6 };
                indicatorLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                indicatorLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                indicatorLayout.LayoutParam.Padding.Top = 8;
                indicatorLayout.LayoutParam.ItemGap = 0;
                indicatorLayout.LayoutParam.Align = Aligns.LeftCenter;
                // The handler is removed in OnDestroy before this layout is disposed.
                indicatorLayout.UIDirectionChangedEvent += UIDirectionChangedEvent;
                accountBGLayout.Add(indicatorLayout);

                indicator = new FrameImageBox();
                indicator.Name = "indicator";
                indicator.UnitSize = new UnitSize(4, 4);
                indicator.SynchronousLoading = false;
                indicator.FolderPath = ResourceUtility.GetCommonResourcePath("i_icon_arrow_xs");
                // Sets the arrow's starting rotation before it is shown, since the direction event
                // only fires on later changes.
                IndicatorDirection();
                indicatorLayout.Add(indicator);

                layerLayout = new Layout(LayoutTypes.Linear) { Name = "accountLayout" };
                layerLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                layerLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
                layerLayout.LayoutParam.ItemGap = 0;
                accountBGLayout.Add(layerLayout);
                bgFrame.UpdateLayout();
            }


            // The layer fills what the indicator leaves: with a row 100 units wide, the layer gets
            // 100 - 6 = 94 units.
            layerLayout.UnitSizeWidth = accountBGLayout.UnitSizeWidth - indicatorLayout.UnitSizeWidth;
            rootLayout.UpdateLayout();
        }

        /// <summary>
        /// Only the key "layer" is known; any other string, including null, falls to the default
        /// case and gives null.
        /// </summary>
        public Layout GetLayout(string type)
        {
            switch (type)
            {
                case "layer": return layerLayout;
                default: return null;
            }
        }

        public Layout GetBgLayout()
        {
            return bgFrame;
        }

        private void UIDirectionChangedEvent(object sender, FluxView.DirectionChangedEventArgs e)
        {
            IndicatorDirection();
        }

        /// <summary>
        /// Turns the arrow 180 degrees about the Z axis for RTL and resets it to 0 for other
        /// directions; it does nothing when there is no indicator.
        /// </summary>
        private void IndicatorDirection()
        {
            if (indicator != null)
            {
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    indicator.Orientation = new Rotation(new Radian(new Degree(180)), Vector3.ZAxis);
                }
                else
                {
                    indicator.Orientation = new Rotation(new Radian(new Degree(0)), Vector3.ZAxis);
                }
            }
        }

        public void OnShow()
        {
            bgFrame.Show();
        }

        public void OnHide()
        {
            bgFrame.Hide();
        }

        /// <summary>
        /// Unsubscribes from the direction event before the indicator column is disposed, so no
        /// handler stays registered on it.
        /// </summary>
        public void OnDestroy()
        {
            FSLogger.InfoC("");

            EraseUtil.DisposeAndEraseLayout(ref bgFrame);
            EraseUtil.DisposeAndEraseLayout(ref bgLayout);
            EraseUtil.DisposeAndEraseLayout(ref contentLayout);
            EraseUtil.DisposeAndEraseLayout(ref accountBGLayout);
            if (indicatorLayout != null)
            {
                indicatorLayout.UIDirectionChangedEvent -= UIDirectionChangedEvent;
            }
            EraseUtil.DisposeAndEraseLayout(ref indicatorLayout);
            EraseUtil.DisposeAndEraseComponent(ref indicator);
            EraseUtil.DisposeAndEraseLayout(ref layerLayout);
        }

        internal void OnAngleChanged(bool onShow)
        {
            FSLogger.InfoC("Angle Changed");
            UpdateSize(onShow);
        }

        /// <summary>
        /// Runs the constructor's padding and width rules again for the new orientation, then lays
        /// out the frame once.
        /// </summary>
        private void UpdateSize(bool onShow = true)
        {
            bgLayout.LayoutParam.Padding.Top = CurrentState.PortraitMode ? 21 : 0;
            layerLayout.UnitSizeWidth = accountBGLayout.UnitSizeWidth - indicatorLayout.UnitSizeWidth;
            bgFrame.UpdateLayout();
        }

        public void UpdateLayout()
        {
            bgFrame.UpdateLayout();
        }
    }
}
