/*
 * Builds and fills one menu row: an icon, a title, and a state slot that shows a check icon when
 * connected or a loading spinner while connecting. Create builds the component tree on its first
 * call and re-adds it on each call. BindData and UpdateState use those fields without null checks,
 * so Create must run first. BindData collapses the icon or the state slot to zero width when there
 * is nothing to show. UpdateState creates the spinner on entering Connecting and disposes it for
 * any other state. MenuLayout carries the row index.
 */
using System;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.TV.FLUX;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using ParentOriginView = Tizen.NUI.ParentOrigin;
using PivotPointView = Tizen.NUI.PivotPoint;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class MenuItemView
    {
        private MenuLayout tileLayout = null;
        private ImageBox deviceImageBox = null;
        private Layout rightLayout = null;
        private TextBox deviceTextBox = null;
        private ImageBox stateImageBox = null;
        private Loading loading = null;
        /// <summary>
        /// This mirrors the last state set by BindData or UpdateState, and GetState returns it.
        /// </summary>
        public MenuItemData.MenuItemState connectionState = MenuItemData.MenuItemState.None;

        public enum MenuItemComponent
        {
            DeviceImage,
            DeviceText,
            StateImage
        }
        public void Create(Component parent, int index)
        {
            FSLogger.InfoC("");
            // The tree is built only on the first call. Later calls reuse it, adding the same
            // tileLayout to the given parent and overwriting its index.
            if (tileLayout == null)
            {
                tileLayout = new MenuLayout()
                {
                    Name = "TileLayout",
                    UnitSize = new UnitSize(42, 10),
                };
                tileLayout.LayoutParam.Align = Aligns.Center;
                tileLayout.LayoutParam.Padding.Left = 1;
                tileLayout.LayoutParam.Padding.Right = 1;
                tileLayout.LayoutParam.ItemGap = 1;
                tileLayout.EnablePropagateState = true;

                deviceImageBox = new ImageBox
                {
                    UnitSize = new UnitSize(7, 7),
                };
                deviceImageBox.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                deviceImageBox.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                tileLayout.Add(deviceImageBox);

                // With tile width 42, side padding of 1+1, a 7-unit icon and a 1-unit gap, 32
                // units remain, which is inside this layout's 31 to 38 range.
                rightLayout = new Layout(LayoutTypes.Linear)
                {
                    UnitSizeHeight = 7,
                    MinimumUnitSize = new UnitSize(31, 7),
                    MaximumUnitSize = new UnitSize(38, 7)
                };
                rightLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                rightLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                rightLayout.LayoutParam.Align = Aligns.TopLeft;
                rightLayout.LayoutParam.Padding.Left = 1;
                rightLayout.LayoutParam.Padding.Right = 1;
                rightLayout.LayoutParam.ItemGap = 1;
                tileLayout.Add(rightLayout);

                deviceTextBox = new TextBox("C_TextBoxSingleLine_01")
                {
                    Name = "DeviceTextBox",
                    UnitSizeHeight = 5,
                    MinimumUnitSize = new UnitSize(25, 5),
                    MaximumUnitSize = new UnitSize(38, 5),
                    ThemeTextColorPreset = "CP_Info1100",
                    TextWeight = "QuavilorOneUI_600",
                    PointSize = Tizen.TV.FLUX.Component.Constant.T24,
                    OverflowOption = 4
                };
                deviceTextBox.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                deviceTextBox.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                // The title uses a heavier weight in the Focused state and returns to the regular
                // weight in the Basic state.
                deviceTextBox.UpdateStateProperty(StateUtility.Focused, "TextWeight", "QuavilorOneUI_700");
                deviceTextBox.UpdateStateProperty(StateUtility.Basic, "TextWeight", "QuavilorOneUI_600");
                rightLayout.Add(deviceTextBox);

                stateImageBox = new ImageBox
                {
                    UnitSize = new UnitSize(4, 4)
                };
                stateImageBox.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                stateImageBox.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                rightLayout.Add(stateImageBox);
            }

            parent.Add(tileLayout);
            tileLayout.index = index;

            tileLayout.UpdateLayout();
        }

        /// <summary>
        /// Requires Create to have run and data to be non-null.
        /// </summary>
        public void BindData(MenuItemData data)
        {
            FSLogger.InfoC("");

            // An empty or null image collapses the icon to width 0 so the title can use its space;
            // otherwise the width is restored to 7.
            if (String.IsNullOrEmpty(data.TitleImage))
            {
                FSLogger.InfoC("Image null");
                deviceImageBox.ResourceUrl = null;
                deviceImageBox.UnitSizeWidth = 0;
            }
            else
            {
                FSLogger.InfoC("Image not null : %s1", s1: data.TitleImage);
                deviceImageBox.ResourceUrl = data.TitleImage;
                deviceImageBox.UnitSizeWidth = 7;
            }
            deviceTextBox.Text = data.Title;
            connectionState = data.State;

            // The state slot is 4 units wide for Connecting, Connected or any other value, and 0
            // for None or Disconnected. UpdateState below then picks its icon or spinner.
            if (connectionState == MenuItemData.MenuItemState.None || connectionState == MenuItemData.MenuItemState.Disconnected)
            {
                FSLogger.InfoC("State none or disconnected");
                stateImageBox.UnitSizeWidth = 0;
            }
            else
            {
                FSLogger.InfoC("State connecting or connected");
                stateImageBox.UnitSizeWidth = 4;
            }

            if (data.Enable)
                Enable();
            else
                Disable();

            UpdateState(connectionState);

            // Relayouts so the collapsed or restored widths set above take effect.
            tileLayout.UpdateLayout();
        }

        /// <summary>
        /// Returns null for any value outside the three listed members.
        /// </summary>
        public Component GetComponent(MenuItemComponent name)
        {
            switch (name)
            {
                case MenuItemComponent.DeviceImage:
                    return deviceImageBox;
                case MenuItemComponent.DeviceText:
                    return deviceTextBox;
                case MenuItemComponent.StateImage:
                    return stateImageBox;
                default:
                    return null;
            }
        }

        public MenuItemData.MenuItemState GetState()
        {
            return connectionState;
        }

        public void UpdateState(MenuItemData.MenuItemState state)
        {
            connectionState = state;

            // Only Connected maps to an icon, and the URL is written only when it differs from the
            // current one.
            if (stateImageBox.ResourceUrl != GetStateURL(state))
            {
                stateImageBox.ResourceUrl = GetStateURL(state);
            }

            // Connecting clears the icon and shows a 7x7 spinner centred on the 4x4 state box. The
            // null check creates the spinner once and keeps it while the state stays Connecting.
            if (state == MenuItemData.MenuItemState.Connecting)
            {
                if (stateImageBox.ResourceUrl != null)
                {
                    stateImageBox.ResourceUrl = null;
                }
                if (loading == null)
                {
                    loading = new Loading("C_Loading_01")
                    {
                        Name = "loading",
                        UnitSize = new UnitSize(7, 7),
                        IndicatorSize = Loading.IndicatorSizeType.Small,
                        ParentOrigin = ParentOriginView.Center,
                        PivotPoint = PivotPointView.Center,
                        PositionUsesPivotPoint = true
                    };
                    loading.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                    loading.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
                    stateImageBox.Add(loading);
                }
            }
            else
            {
                // Leaving Connecting disposes the spinner through the ref helper.
                EraseUtil.DisposeAndErase(ref loading);
            }
        }

        public string GetStateURL(MenuItemData.MenuItemState state)
        {
            switch (state)
            {
                case MenuItemData.MenuItemState.Connected:
                    return ResourceUtility.GetCommonResourcePath("i_icon_info_check", ResourceUtility.ResourceSizes.FHD);
                default:
                    return null;
            }
        }
        public void UpdateView()
        {
            tileLayout?.UpdateLayout();
        }

        /// <summary>
        /// Disable and Enable only toggle the title text box and leave the icons unchanged. Both do
        /// nothing before Create.
        /// </summary>
        public void Disable()
        {
            if (deviceTextBox != null)
            {
                deviceTextBox.Disabled = true;
            }
        }

        public void Enable()
        {
            if (deviceTextBox != null)
            {
                deviceTextBox.Disabled = false;
            }
        }

        public void Dispose()
        {
            FSLogger.InfoC("");

            // Dispose internal component
            EraseUtil.DisposeAndErase(ref tileLayout);
            // tileLayout is disposed first, then each child component.
            EraseUtil.DisposeAndErase(ref deviceImageBox);
            EraseUtil.DisposeAndErase(ref rightLayout);
            EraseUtil.DisposeAndErase(ref deviceTextBox);
            EraseUtil.DisposeAndErase(ref stateImageBox);
        }
    }

    public class MenuLayout : Layout
    {
        /// <summary>
        /// Stays -1 until MenuItemView.Create assigns the row's index.
        /// </summary>
        public int index { get; set; } = -1;

        public MenuLayout()
            : base(LayoutTypes.Linear)
        {
        }
    }
}
