/*
 * Builds a fixed single-tile area inside a caller-supplied background layout: a title text box,
 * then one tile view followed by a vertical divider. The constructor reads sizes from the group
 * tile's UI extension JSON, builds the layouts and then calls Relayout. Update creates the tile
 * view when none exists and binds it, making a plugin wrapper if the tile type passes verification
 * and an empty view otherwise. Relayout re-reads the JSON, using the portrait_ keys in portrait
 * mode, and recomputes widths. Return or a primary touch selects the tile, the forward arrow
 * raises ReturnKey, and Dispose detaches handlers and releases the views.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using static Tizen.NUI.BaseComponents.View;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Extension;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class FSFixedArea
    {
        /// <summary>
        /// Supplied by the caller and only resized here; Dispose does not dispose it.
        /// </summary>
        Layout bgLayout = null;
        Layout paddingLayout = null;
        Layout itemLayout = null;
        /// <summary>
        /// Stays null until the first Update, so most handlers check it together with the view
        /// model.
        /// </summary>
        TileView fixedItemTileView = null;
        TileViewModel fixedItemTileViewModel = null;
        TileViewAttribute tileViewAttribute = null;
        Divider divider = null;
        TextBox fixAreaTitle = null;
        /// <summary>
        /// Raised when the arrow pointing along the reading direction is pressed: Right in LTR,
        /// Left in RTL.
        /// </summary>
        public Action ReturnKey = null;
        public Action<TileView, TileViewModel> FocusGained = null;
        public Action<TileView, TileViewModel> FocusLost = null;

        /// <summary>
        /// When the group tile has no UI extension object, the map stays empty and every lookup
        /// takes its fallback: scale 1.2, left padding 10, gap 3, padding height 3 and divider
        /// height ViewHeight - 4.
        /// </summary>
        public FSFixedArea(Layout bgLayout, Tile groupTile, TileViewAttribute tileViewAttribute)
        {
            FSLogger.DebugC("Create FixedArea");
            JsonMap config = new JsonMap();
            if (null != groupTile?.CurrentElement?.UiExtensionObject)
            {
                config.Parse(groupTile.CurrentElement.UiExtensionObject);
            }
            this.bgLayout = bgLayout;
            this.tileViewAttribute = tileViewAttribute;
            this.tileViewAttribute.FocusedScale = (float)(config.GetValueDbl(config.GetNode("focused_Scale")) ?? 1.2f);
            // Selected scale is kept equal to the focused scale, so a selected tile does not
            // resize relative to a focused one.
            this.tileViewAttribute.SelectedScale = tileViewAttribute.FocusedScale;
            int dividerheight;
            paddingLayout = new Layout(LayoutTypes.Frame) { Name = "ItemLayout" };
            paddingLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            paddingLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            paddingLayout.LayoutParam.Padding.Left = config.GetValueInt(config.GetNode("padding_left")) ?? 10;
            // Top padding is fixed at 3, while the padding_top key sets this layout's unit height
            // instead.
            paddingLayout.LayoutParam.Padding.Top = 3;
            paddingLayout.UnitSizeHeight = config.GetValueInt(config.GetNode("padding_top")) ?? 3;
            this.bgLayout.Add(paddingLayout);

            fixAreaTitle = new TextBox("C_TextBoxSingleLine_01")
            {
                HorizontalAlign = HorizontalAlignment.Begin,
                VerticalAlign = VerticalAlignment.Bottom,
                TextWeight = "QuavilorOneUI_500",
                PointSize = Constant.T28,
            };
            fixAreaTitle.ThemeColor["TextColor"].ColorChip = "CC_Basic180";
            fixAreaTitle.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            fixAreaTitle.UnitSizeHeight = 6;
            paddingLayout.Add(fixAreaTitle);

            // A linear layout whose width is fixed and recomputed in Update and Relayout from
            // padding, gap, tile width and divider width.
            itemLayout = new Layout(LayoutTypes.Linear) { Name = "ItemLayout" };
            itemLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            itemLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            itemLayout.LayoutParam.Align = Aligns.TopCenter;
            itemLayout.LayoutParam.Padding.Left = config.GetValueInt(config.GetNode("padding_left")) ?? 10;
            itemLayout.LayoutParam.Padding.Right = 0;
            itemLayout.LayoutParam.ItemGap = config.GetValueInt(config.GetNode("padding_right")) ?? 3;
            // Key handling is attached to the item layout, so it sees keys delivered to the tile
            // view it contains.
            itemLayout.KeyEvent += OnKeyEvent;
            this.bgLayout.Add(itemLayout);

            // With no divider_height key and a ViewHeight of 40, the divider is 36 units tall. The
            // divider is not added to a layout until Update places it after the tile view.
            dividerheight = config.GetValueInt(config.GetNode("divider_height")) ?? (tileViewAttribute.ViewHeight - 4);
            divider = new Divider("DividerV")
            {
                UnitSize = new UnitSize(1, dividerheight),
            };
            // The map is disposed before Relayout, which parses its own copy. Relayout must come
            // after the divider and layouts exist, because it writes to all of them.
            config.Dispose();
            Relayout(groupTile, tileViewAttribute);
        }

        public string getTitle()
        {
            return fixAreaTitle?.Text;
        }

        /// <summary>
        /// Only a primary-button press in the Down state selects, and only after Update has set
        /// both view and model. Returning true consumes the touch. This handler is attached only to
        /// plugin wrappers.
        /// </summary>
        private bool FixedItemTouchEvent(object source, TouchEventArgs e)
        {
            if (e.Touch.GetMouseButton(0) == MouseButton.Primary)
            {
                if (e.Touch.GetState(0) == PointStateType.Down)
                {
                    if (null != fixedItemTileView && null != fixedItemTileViewModel)
                    {
                        ItemClick();
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Acts only on Down events. Other keys return false so they can propagate. Return with no
        /// bound tile also falls through to false.
        /// </summary>
        private bool OnKeyEvent(object source, KeyEventArgs e)
        {
            FSLogger.DebugC("OnKeyEvent");
            if (e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "Return":
                        if (null != fixedItemTileView && null != fixedItemTileViewModel)
                        {
                            ItemClick();
                            return true;
                        }

                        break;

                    case "Right":
                    case "Left":
                        if ((SystemProperty.Instance.UIDirection == UIDirection.LTR &&
                                e.Key.KeyPressedName == "Right") ||
                            (SystemProperty.Instance.UIDirection == UIDirection.RTL &&
                                e.Key.KeyPressedName == "Left"))
                        {
                            ReturnKey?.Invoke();
                            return true;
                        }

                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// When OnSelected returns true, the tile's Selected callback is invoked here. Otherwise
        /// the tile view has handled selection itself.
        /// </summary>
        private void ItemClick()
        {
            if (null == fixedItemTileView)
            {
                FSLogger.DebugC("Tile view is null, maybe out of screen!");
                return;
            }

            if (fixedItemTileView.OnSelected(fixedItemTileViewModel))
            {
                FSLogger.DebugC("Invoke OnSelected event here");
                fixedItemTileViewModel.Tile?.Selected?.Invoke();
            }
            else
            {
                FSLogger.DebugC("Invoke OnSelected event in tileview");
            }

            // A missing element yields 0, so the loading event is sent only for a positive
            // OnSelectLoadingTime.
            int selectLoadingTime = fixedItemTileViewModel?.CurrentElement?.OnSelectLoadingTime ?? 0;
            if (selectLoadingTime > 0)
            {
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_SHOW_ONSELECT_LOADING, new ViewEventArgs(fixedItemTileViewModel.Tile, selectLoadingTime));
            }
        }

        public void Dispose()
        {
            // The key handler is detached before the layout is released, so the handler does not
            // stay attached to a disposed view.
            itemLayout.KeyEvent -= OnKeyEvent;
            EraseUtil.DisposeAndErase(ref itemLayout);
            if (null != fixedItemTileView)
            {
                fixedItemTileView.FocusGained -= Tile_FocusGained;
                fixedItemTileView.FocusLost -= Tile_FocusLost;
                fixedItemTileView.TouchEvent -= FixedItemTouchEvent;
                // All three tile view handlers are removed first. The touch removal is harmless
                // for empty views, which never had it attached.
                fixedItemTileView.DisposeItem();
                fixedItemTileView = null;
            }
            EraseUtil.DisposeAndErase(ref fixAreaTitle);
            EraseUtil.DisposeAndErase(ref paddingLayout);
            EraseUtil.DisposeAndErase(ref divider);
            tileViewAttribute = null;
            fixedItemTileViewModel = null;
        }

        /// <summary>
        /// The tile view is created only once. Later calls reuse it and just rebind data, so the
        /// view type chosen on the first call stays fixed.
        /// </summary>
        public void Update(TileViewModel tile, TileViewModel group = null)
        {
            FSLogger.DebugC("Update FixedArea");

            if (null == fixedItemTileView)
            {
                if (ViewPluginManager.GetInstance().Verification(tile.Type))
                {
                    FSLogger.DebugC("Create View");
                    fixedItemTileView = new ViewPluginWrapper(tileViewAttribute);
                    fixedItemTileView.TouchEvent += FixedItemTouchEvent;
                }
                else
                {
                    fixedItemTileView = new EmptyTileView(tileViewAttribute);
                }
                itemLayout.Add(fixedItemTileView);
                // The divider is added after the tile, so in the linear layout it follows the
                // tile.
                itemLayout.Add(divider);
                fixedItemTileView.FocusGained += Tile_FocusGained;
                fixedItemTileView.FocusLost += Tile_FocusLost;
            }
            fixedItemTileView.Attribute = tileViewAttribute;
            fixedItemTileView.TileType = tile.Type;
            fixedItemTileView.BindData(tile);
            (fixedItemTileView as ViewPluginWrapper)?.UpdateDummyResource(false);
            // The model is stored only after binding, and the view and model are set together so
            // later checks of both succeed.
            fixedItemTileViewModel = tile;
            // With left padding 10, gap 3, a 40-unit tile and a 1-unit divider, the item layout
            // width is 10 + 3 + 40 + 1 = 54.
            itemLayout.UnitSizeWidth = (itemLayout.LayoutParam.Padding.Left + itemLayout.LayoutParam.ItemGap) +
                fixedItemTileView.UnitSizeWidth +
                divider.UnitSizeWidth;
            itemLayout.UpdateLayout();

            // The title takes the tile's width so it sits exactly above the tile.
            fixAreaTitle.UnitSizeWidth = fixedItemTileView.UnitSizeWidth;
            // With no group, or a group without an element, the title text becomes null.
            fixAreaTitle.Text = group?.CurrentElement?.Title;

            // The background width copies the item layout's, so the whole area is as wide as its
            // tile column.
            bgLayout.UnitSizeWidth = itemLayout.UnitSizeWidth;
            bgLayout.UpdateLayout();

        }

        /// <summary>
        /// Runs from the constructor before any Update, so the tile view may still be null. The
        /// width then counts it as 0.
        /// </summary>
        public void Relayout(Tile groupTile, TileViewAttribute tileViewAttribute)
        {
            FSLogger.DebugC("Relayout FixedArea");
            JsonMap config = new JsonMap();
            if (null != groupTile?.CurrentElement?.UiExtensionObject)
            {
                config.Parse(groupTile.CurrentElement.UiExtensionObject);
            }
            this.tileViewAttribute = tileViewAttribute;
            // In portrait mode only portrait_focused_Scale is read. A missing portrait key falls
            // back to 1.2 even if focused_Scale is set.
            this.tileViewAttribute.FocusedScale = (float)((CurrentState.PortraitMode) ? (config.GetValueDbl(config.GetNode("portrait_focused_Scale")) ?? 1.2f) :
                (config.GetValueDbl(config.GetNode("focused_Scale")) ?? 1.2f));
            this.tileViewAttribute.SelectedScale = tileViewAttribute.FocusedScale;
            // The divider height follows the same pattern. A missing key falls back to ViewHeight
            // - 4 for the new attribute.
            divider.UnitSizeHeight = (CurrentState.PortraitMode) ? config.GetValueInt(config.GetNode("portrait_divider_height")) ?? (tileViewAttribute.ViewHeight - 4) :
                config.GetValueInt(config.GetNode("divider_height")) ?? (tileViewAttribute.ViewHeight - 4);
            divider.UpdateLayout();

            if (null != fixedItemTileView)
            {
                // The new attribute is pushed into the existing view and the stored model is
                // rebound, so sizes follow the new orientation without a fresh Update.
                fixedItemTileView.Attribute = tileViewAttribute;
                fixedItemTileView.TileType = fixedItemTileViewModel.Type;
                fixedItemTileView.BindData(fixedItemTileViewModel);
                fixedItemTileView.UpdateLayout();
            }
            itemLayout.LayoutParam.Padding.Left = (CurrentState.PortraitMode) ? config.GetValueInt(config.GetNode("portrait_padding_left")) ?? 10 :
                config.GetValueInt(config.GetNode("padding_left")) ?? 10;
            // The padding_right and portrait_padding_right keys set the gap between tile and
            // divider.
            itemLayout.LayoutParam.ItemGap =  (CurrentState.PortraitMode) ? config.GetValueInt(config.GetNode("portrait_padding_right")) ?? 3 :
                config.GetValueInt(config.GetNode("padding_right")) ?? 3;
            itemLayout.UnitSizeWidth = (itemLayout.LayoutParam.Padding.Left + itemLayout.LayoutParam.ItemGap) +
                (fixedItemTileView?.UnitSizeWidth ?? 0) +
                divider.UnitSizeWidth;
            itemLayout.UpdateLayout();

            // The padding_top keys set this layout's unit height. In landscape with no key it is
            // 3.
            paddingLayout.UnitSizeHeight = (CurrentState.PortraitMode) ? config.GetValueInt(config.GetNode("portrait_padding_top")) ?? 3 :
                config.GetValueInt(config.GetNode("padding_top")) ?? 3;
            paddingLayout.UpdateLayout();

            // The background is resized last, after the item layout width has been recomputed.
            bgLayout.UnitSizeWidth = itemLayout.UnitSizeWidth;
            bgLayout.UpdateLayout();
            config.Dispose();
        }

        private void Tile_FocusLost(object sender, EventArgs e)
        {
            // Does nothing until Update has bound a tile.
            if (null != fixedItemTileViewModel && null != fixedItemTileView)
            {
                FSLogger.InfoC("tile=%s1", s1: fixedItemTileViewModel.Tile?.ID);
                FocusLost?.Invoke(fixedItemTileView, fixedItemTileViewModel);
            }
        }

        private void Tile_FocusGained(object sender, EventArgs e)
        {
            if (null != fixedItemTileViewModel && null != fixedItemTileView)
            {
                // A focus-changed view event is broadcast before the FocusGained callback is
                // raised.
                ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.OnFocusChanged, new FocusState(FocusType.OnActived));
                FSLogger.InfoC("tile=%s1", s1: fixedItemTileViewModel.Tile?.ID);
                FocusGained?.Invoke(fixedItemTileView, fixedItemTileViewModel);
            }
        }

        /// <summary>
        /// Returns false before the first Update, since there is then no view to focus.
        /// </summary>
        public bool TrySetFocus()
        {
            if (null != fixedItemTileView)
            {
                FocusManager.Instance.SetCurrentFocusView(fixedItemTileView);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Property names match the JSON keys read above, each with its own default value.
        /// </summary>
        private class FixedAreaExtension
        {
            public int padding_top { get; set; } = 10;
            public int padding_left { get; set; } = 10;
            public int padding_right { get; set; } = 1;
            public float focused_Scale { get; set; } = 1.2f;
            public int divider_height { get; set; } = 36;
            public int portrait_padding_top { get; set; } = 9;
            public int portrait_padding_left { get; set; } = 5;
            public int portrait_padding_right { get; set; } = 1;
            public float portrait_focused_Scale { get; set; } = 1.2f;
            public int portrait_divider_height { get; set; } = 21;
        }
    }
}
