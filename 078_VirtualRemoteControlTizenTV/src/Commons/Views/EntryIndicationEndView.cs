/*
 * Builds a vertical stack of three child layouts: up and down indicator views sit in the top and
 * bottom ones, with a fixed-height center strip between them. A caller first hands
 * UpdateCategoryList a list of one or two categories, then calls UpdateIndicators with the current
 * category; that method picks which arrow to show, sets its second icon to the image of the
 * neighbouring category and refreshes its background for high contrast. Touches on the top and
 * bottom layouts are consumed, while each IndicatorView reports clicks through its own
 * ClickedHandler. Child views are created in the constructor and destroyed only on explicit
 * disposal.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TizenTV.Utils;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    internal class EntryIndicationEndView : Layout
    {
        /// <summary>
        /// Chip name returned for a side whose indicator is visible; a hidden side falls back to
        /// the center chip chosen by the high contrast flag.
        /// </summary>
        private const string IndicatorColorChip = "CC_BG250";

        ILogger _logger;
        ISystemInfoManager _sysMgr;

        Layout _upLayout;
        Layout _downLayout;
        Layout _centerLayout;

        IndicatorView _upIndicator;
        IndicatorView _downIndicator;

        /// <summary>
        /// Holds the list passed to UpdateCategoryList by reference, so later changes the caller
        /// makes to that list are seen here; it stays null until that call succeeds.
        /// </summary>
        List<CategoryKind> _categoryList;

        public IndicatorView UpIndicator => _upIndicator;
        public IndicatorView DownIndicator => _downIndicator;


        public EntryIndicationEndView(ILogger logger, ISystemInfoManager sysMgr) : base(LayoutTypes.Linear)
        {
            this._logger = logger;
            this._sysMgr = sysMgr;

            this.Name = "_1L_FlexV";
            LayoutParam.Padding.Top = 7;
            LayoutParam.Align = Aligns.TopCenter;
            LayoutParam.ItemGap = 0;
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;

            // Layouts must exist before the indicators, because CreateIndicators adds each
            // indicator to _upLayout or _downLayout.
            this.CreateLayouts();
            this.CreateIndicators();
        }

        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            // Guards against a second disposal; child views are released only on explicit
            // disposal, the indicators before the layouts that contain them.
            if (this.Disposed) return;
            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                this.DestroyIndicators();
                this.DestroyLayouts();
            }
            base.Dispose(type);
        }

        public void UpdateColorChip(bool highcontrast)
        {
        }

        ///<summary>이전/다음 indicator 의 category 리스트를 갱신한다.</summary>
        public void UpdateCategoryList(List<CategoryKind> categoryList)
        {
            // Accepts only one or two entries; an empty or longer list is logged and the previous
            // list is kept, so UpdateIndicators only ever sees index 0 or 1.
            if (categoryList.Count <= 0 || categoryList.Count > 2)
            {
                _logger.Error($"{categoryList.Count} is out of range");
                return;
            }

            this._categoryList = categoryList;
        }

        ///<summary>
        ///이전/다음 indicator 를 갱신한다.
        /// _categoryList 프로퍼티 필요.
        ///</summary>
        public void UpdateIndicators(CategoryKind current)
        {
            int index = this._categoryList.IndexOf(current);
            // A category not in the list is logged, and both indicators keep their current
            // visibility and icons.
            if (index == -1)
            {
                _logger.Error($"{current} not found in {String.Join(",", _categoryList)}");
                return;
            }

            int count = this._categoryList.Count;
            _logger.Info($"count={count}, index={index}");

            // With a single category there is nowhere to move, so both arrows are hidden. Example:
            // list [NumericPad, ColorPadSolo] and current ColorPadSolo give count 2 and index 1,
            // so the else branch hides the down arrow and shows the up arrow with the NumericPad
            // icon.
            if (count == 1)
            {
                HideUpIndicator();
                HideDownIndicator();
            }
            else if (index == 0)
            {
                HideUpIndicator();

                // Index 0 of two entries means the neighbour is the next item, shown as the down
                // indicator's second icon.
                DownIndicator.Icon2ImageUrl = GetIndicateImageByCategory(_categoryList[index + 1]);

                UpdateDownIndicator();
                ShowDownIndicator();
            }
            else
            {
                HideDownIndicator();

                UpIndicator.Icon2ImageUrl = GetIndicateImageByCategory(_categoryList[index - 1]);

                UpdateUpIndicator();
                ShowUpIndicator();
            }
        }

        public void HideUpIndicator() => _upIndicator.Hide();
        public void ShowUpIndicator() => _upIndicator.Show();

        private void UpdateUpIndicator()
        {
            _logger.Info("UpdateUpIndicators");
            // Re-reads the high contrast setting on each call, so a mode change after construction
            // is picked up the next time UpdateIndicators shows this indicator.
            _upIndicator.BackgroundImage = ImagePathUtility.GetFilePath(_sysMgr.IsHighContrast() ? "control_indicator_bg_top_hc.png" : "control_indicator_bg_top.png");
        }

        public void HideDownIndicator() => _downIndicator.Hide();
        public void ShowDownIndicator() => _downIndicator.Show();

        private void UpdateDownIndicator()
        {
            _logger.Info("UpdateDownIndicator");
            _downIndicator.BackgroundImage = ImagePathUtility.GetFilePath(_sysMgr.IsHighContrast() ? "control_indicator_bg_bottom_hc.png" : "control_indicator_bg_bottom.png");
        }

        // up/down 영역 터치 안먹게 막기
        private bool OnUpDownlayoutTouchEvent(object source, View.TouchEventArgs e)
        {
            _logger.Info("");
            // Returning true marks the touch as consumed, so it is not passed on from the top and
            // bottom layouts.
            return true;
        }

        // Layout을 생성한다.
        private void CreateLayouts()
        {
            // Up Layout
            _upLayout = new Layout(LayoutTypes.Absolute)
            {
                Name = "_11LayoutUp",
                UnitSizeHeight = 9,
                UnitSizeWidth = 26
            };
            _upLayout.LayoutParam.Align = Aligns.TopLeft;
            _upLayout.TouchEvent += OnUpDownlayoutTouchEvent;
            this.Add(_upLayout);

            // Center Layout
            _centerLayout = new Layout(LayoutTypes.Absolute)
            {
                Name = "_12LayoutCenter",
                UnitSizeHeight = 11
            };
            _centerLayout.LayoutParam.Align = Aligns.Center;
            _centerLayout.LayoutParam.ItemGap = 0;
            _centerLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _centerLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;

            this.Add(_centerLayout);

            // Down Layout
            _downLayout = new Layout(LayoutTypes.Absolute)
            {
                Name = "_13LayoutDown",
                UnitSizeHeight = 9,
                UnitSizeWidth = 26
            };
            _downLayout.LayoutParam.Align = Aligns.BottomCenter;
            _downLayout.TouchEvent += OnUpDownlayoutTouchEvent;
            this.Add(_downLayout);
        }

        // Layout들을 제거한다.
        private void DestroyLayouts()
        {
            // Destroys in reverse creation order; by this point Dispose has already destroyed the
            // indicators held inside the up and down layouts.
            FluxDestroyUtility.DestroyView(ref _downLayout);
            FluxDestroyUtility.DestroyView(ref _centerLayout);
            FluxDestroyUtility.DestroyView(ref _upLayout);
        }

        // Indicator를 생성한다.
        private void CreateIndicators()
        {
            _upIndicator = new IndicatorView
            {
                BackgroundImage = ImagePathUtility.GetFilePath(_sysMgr.IsHighContrast() ? "control_indicator_bg_top_hc.png" : "control_indicator_bg_top.png"),
                Icon1ImageUrl = ImagePathUtility.GetFilePath("indicator/control_icon_indicator_up.svg")
            };
            // Icon1 is the fixed up arrow; Icon2 stays unset until UpdateIndicators assigns the
            // neighbouring category's image.
            _upLayout.Add(_upIndicator);

            _downIndicator = new IndicatorView
            {
                BackgroundImage = ImagePathUtility.GetFilePath(_sysMgr.IsHighContrast() ? "control_indicator_bg_bottom_hc.png" : "control_indicator_bg_bottom.png"),
                Icon1ImageUrl = ImagePathUtility.GetFilePath("indicator/control_icon_indicator_down.svg")
            };
            _downLayout.Add(_downIndicator);
        }

        // Indicator를 제거한다.
        private void DestroyIndicators()
        {
            FluxDestroyUtility.DestroyView(ref _downIndicator);
            FluxDestroyUtility.DestroyView(ref _upIndicator);
        }

        // Center Color Chip을 생성한다.
        private string GetCenterColorChip(bool highContrast) => (highContrast ? "CC_BG2100" : "CC_BG260");

        // up indicator color chip을 생성한다.
        private string GetUpIndicatorColorChip(bool highContrast)
        {
            if (_upIndicator.Visibility)
            {
                return IndicatorColorChip;
            }

            return GetCenterColorChip(highContrast);
        }

        // down indicator color chip을 생성한다.
        private string GetDownIndicatorColorChip(bool highContrast)
        {
            if (_downIndicator.Visibility)
            {
                return IndicatorColorChip;
            }

            return GetCenterColorChip(highContrast);
        }

        string GetIndicateImageByCategory(CategoryKind category)
        {
            string path;
            // Maps a category to its indicator icon path; any other category is logged as an error
            // and falls back to the number icon.
            switch (category)
            {
                case CategoryKind.NumericPad:
                    path = "indicator/control_icon_indicator_number.svg";
                    break;
                // OptionPadWithColor and OptionPadWithoutColor share one icon.
                case CategoryKind.ColorPadSolo:
                case CategoryKind.OptionPadWithoutColor:
                    path = "indicator/control_icon_indicator_color.svg";
                    break;
                default:
                    _logger.Error($"{category}");
                    path = "indicator/control_icon_indicator_number.svg";
                    break;
            }
            return ImagePathUtility.GetFilePath(path);
        }
    }
}
