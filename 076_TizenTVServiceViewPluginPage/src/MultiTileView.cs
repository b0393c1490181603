/*
 * Shows a group of two or three tiles as overlapping icons above a centered title that states the
 * count. The constructor builds a vertical background layout holding an image area with three
 * fixed icon slots and a title text box, with every size chosen by portrait or landscape mode.
 * BindData fills the slots from a MultiTileViewModel, narrows the view to the icons it uses and
 * records which tiles lack an unfocused icon. OnFocused reads those flags to darken such icons.
 * DisposeItem removes and disposes the slots, then the containers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.Tv.App.CoBA.Edenview.ResourceGUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// TileView for Hero, Banner, and so on which consist of a lot of Tiles.
    /// </summary>
    internal class MultiTileView : TileViewWrapper
    {

        /// <summary>
        /// description of background size (width * height) : UX design including 8pixel Blank in the left / right of content.
        /// </summary>
        UnitSize backgroundSize = Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode ? new UnitSize(24, 13) : new UnitSize(38, 19);
        /// <summary>
        /// description of image area size (width * height) : this image area include tile image
        /// </summary>
        UnitSize imageAreaSize = Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode ? new UnitSize(18, 8) : new UnitSize(29, 13);
        /// <summary>
        /// Each icon slot is square, and its inner image is set one unit smaller per side, so 13x13
        /// in landscape gives a 12x12 image.
        /// </summary>
        UnitSize imageTileSize = Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode ? new UnitSize(8, 8) : new UnitSize(13, 13);
        /// <summary>
        /// The title spans the full background width. Background height equals image height plus
        /// the 1-unit item gap plus text height: 13+1+5=19 in landscape and 8+1+4=13 in portrait.
        /// </summary>
        UnitSize textSize = Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode ? new UnitSize(24, 4) : new UnitSize(38, 5);

        /// <summary>
        /// Exactly three slots are created in the constructor. Two-tile binds use slots 1 and 2 and
        /// hide slot 0.
        /// </summary>
        readonly List<ImageTileBasic> imageTiles = new List<ImageTileBasic>();
        Component imageArea = null;
        Layout bgLayout = null;
        TextBox title = null;
        /// <summary>
        /// One flag per slot, set in BindData and read in OnFocused. A flag is true when that tile
        /// has no unfocused icon.
        /// </summary>
        List<bool> noUnfocusedImage = null;

        /// <summary>
        /// This is the horizontal step between neighbouring icons. It is smaller than the slot
        /// width (8 against 13, or 5 against 8), so the icons overlap.
        /// </summary>
        readonly int overlapImageSize = Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode ? 5 : 8;
        /// <summary>
        /// This extra width is added beyond the image area when BindData computes the view width.
        /// </summary>
        readonly int arrowGap = Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode ? 7 : 9;

        /// <summary>
        /// Height is fixed at construction. Width starts at the background width and is replaced in
        /// BindData only for two or three tiles.
        /// </summary>
        UnitSize viewSize = null;


        public MultiTileView(TileViewAttribute attribute) : base(attribute)
        {
            FSLogger.DebugC("MultiTileView");

            // Without an attribute, the height falls back to the default content height.
            viewSize = new UnitSize(backgroundSize.Width, attribute == null ? VPGUIConfig.DEFAULT_CONTENT_HEIGHT : attribute.ViewHeight);

            /// set round corner for Tile without stroke 
            RoundCornerStrokeEnabled = false;

            bgLayout = new Layout(LayoutTypes.FlexV) { Name = "textFlexV", 
                UnitSize = backgroundSize, ParentOrigin = ParentOrigin.Center, PivotPoint = PivotPoint.Center, PositionUsesPivotPoint = true };
            bgLayout.LayoutParam.ItemGap = 1;
            bgLayout.LayoutParam.Align = Aligns.Center;
            bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

            this.Add(bgLayout);

            imageArea = new Component() { UnitSize = imageAreaSize};
            bgLayout.Add(imageArea);

            // Slots are not focusable. Their focused look is driven directly by OnFocused instead.
            var imageTile1 = new ImageTileBasic("C_ImageTileBasic_03") { Name = "MoveablTile",  Focusable = false,
                UnitSize = imageTileSize };
            // A focused scale of 1 keeps the slots from enlarging when focused.
            imageTile1.UpdateStateProperty(StateUtility.Focused, "Scale", new Vector3(1f, 1f, 1f));

            imageTiles.Add(imageTile1);
            imageArea.Add(imageTile1);

            if (imageTile1.GetElement("MainImage") is ImageBox imageBoxElement_1)
            {
                imageBoxElement_1.UnitSize = new UnitSize(imageTileSize.Width - 1, imageTileSize.Height - 1);
                imageBoxElement_1.PivotPoint = PivotPoint.Center;
                imageBoxElement_1.ParentOrigin = ParentOrigin.Center;
                imageBoxElement_1.PositionUsesPivotPoint = true;
            }

            var imageTile2 = new ImageTileBasic("C_ImageTileBasic_03") { Name = "MoveablTile",  Focusable = false,
                UnitSize = imageTileSize };
            imageTile2.UpdateStateProperty(StateUtility.Focused, "Scale", new Vector3(1f, 1f, 1f));          

            imageTiles.Add(imageTile2);
            imageArea.Add(imageTile2);

            if (imageTile2.GetElement("MainImage") is ImageBox imageBoxElement_2)
            {
                imageBoxElement_2.UnitSize = new UnitSize(imageTileSize.Width - 1, imageTileSize.Height - 1);
                imageBoxElement_2.PivotPoint = PivotPoint.Center;
                imageBoxElement_2.ParentOrigin = ParentOrigin.Center;
                imageBoxElement_2.PositionUsesPivotPoint = true;
            }

            var imageTile3 = new ImageTileBasic("C_ImageTileBasic_03") { Name = "MoveablTile", Focusable = false,
                UnitSize = imageTileSize };
            imageTile3.UpdateStateProperty(StateUtility.Focused, "Scale", new Vector3(1f, 1f, 1f));

            imageTiles.Add(imageTile3);
            imageArea.Add(imageTile3);

            if (imageTile3.GetElement("MainImage") is ImageBox imageBoxElement_3)
            {
                imageBoxElement_3.UnitSize = new UnitSize(imageTileSize.Width - 1, imageTileSize.Height - 1);
                imageBoxElement_3.PivotPoint = PivotPoint.Center;
                imageBoxElement_3.ParentOrigin = ParentOrigin.Center;
                imageBoxElement_3.PositionUsesPivotPoint = true;
            }

            title = new TextBox("C_TextBoxSingleLine_01") { Name = "title", UnitSize = textSize,
                ThemeTextColorChip = "CC_Basic190",
                PointSize = Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode ? Constant.T16: Constant.T24,
                TextWeight = Constant.QuavilorOneUI_600,
                HorizontalAlign = HorizontalAlignment.Center,
                VerticalAlign = VerticalAlignment.Center,
                OverflowOption = 2
            };

            title.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            title.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;

            bgLayout.Add(title);
            bgLayout.UpdateLayout();

            // All flags start false, so focusing before any bind applies no overlay.
            noUnfocusedImage = new List<bool> { false, false, false }; 
        }

        public override void BindData(TileViewModel data)
        {
            base.BindData(data);

            tvm = data;            

            if (data is MultiTileViewModel tileViewModel)
            {
                List<Tile> tiles = tileViewModel.Tiles;

                // The count is formatted into the localized mixed-items text.
                string tileText = string.Format(ResourceTts.Text(ResourceTts.TextType.MixItems), tiles.Count);
                title.Text = tileText;
                               
                // In landscape, three tiles give an image area of 13+8*2=29 and a view width of
                // 29+9=38, while two tiles give 21 and 30. Any other count leaves the width and
                // the slots as an earlier bind set them.
                if (tiles.Count == 2 || tiles.Count == 3)
                {
                    var _imageAreaWidth = imageTileSize.Width + overlapImageSize * (tiles.Count - 1);
                    viewSize.Width = _imageAreaWidth + arrowGap;
                    imageArea.UnitSizeWidth = _imageAreaWidth;
                }

                // With two tiles, slot 1 sits at x 0 and slot 2 at one step, and slot 0 is hidden
                // with its flag cleared.
                if (tiles.Count == 2)
                {
                    imageTiles[0].Hide();
                    noUnfocusedImage[0] = false;

                    for (int i = 0; i < tiles.Count; i++)
                    {
                        imageTiles[i + 1].MainImageResourceURL = tiles[i].CurrentElement?.FocusedIcon;
                        // Opacity rises by 0.2 per slot toward the last tile, which is fully
                        // opaque. Two tiles give 0.8 and 1.0, and three tiles give 0.6, 0.8 and
                        // 1.0.
                        imageTiles[i + 1].Opacity = 1f - (tiles.Count - i - 1) * 0.2f;
                        imageTiles[i + 1].UnitPositionX = i * overlapImageSize;
                        imageTiles[i + 1].Show();

                        imageTiles[i + 1].UpdateLayout();

                        // A null or empty unfocused icon marks the slot for darkening on focus.
                        noUnfocusedImage[i + 1] = string.IsNullOrEmpty(tiles[i].CurrentElement?.UnfocusedIcon);

                        FSLogger.DebugC($"MultiLauncherView.BindData FocusedIcon = {tiles[i].CurrentElement?.FocusedIcon}, Opacity = {imageTiles[i + 1].Opacity}, PositionX = {imageTiles[i + 1].UnitPositionX}");
                    }
                }
                else if (tiles.Count == 3)
                {
                    // With three tiles, every slot is used, at x 0, 8 and 16 in landscape.
                    for (int i = 0; i < tiles.Count; i++)
                    {
                        imageTiles[i].MainImageResourceURL = tiles[i].CurrentElement?.FocusedIcon;
                        imageTiles[i].Opacity = 1f - (tiles.Count - i - 1) * 0.2f;
                        imageTiles[i].UnitPositionX = i * overlapImageSize;
                        imageTiles[i].Show();
                        imageTiles[i].UpdateLayout();

                        noUnfocusedImage[i] = string.IsNullOrEmpty(tiles[i].CurrentElement?.UnfocusedIcon);

                        FSLogger.DebugC($"MultiLauncherView.BindData FocusedIcon = {tiles[i].CurrentElement?.FocusedIcon}, Opacity = {imageTiles[i].Opacity}, PositionX = {imageTiles[i].UnitPositionX}");
                    }
                }

                FSLogger.DebugC($"MultiLauncherView.BindData tiles.Count = {tiles.Count}, title.Text = {tileText}");

                bgLayout.UpdateLayout();
                title.UpdateLayout();

                // The view size is applied after the children are laid out, and SizeChanged runs
                // last.
                this.UnitSize = viewSize;

                this.UpdateLayout();

                SizeChanged();
            }
            else
            {
                // Any other model type is only logged, so the view keeps its previous contents.
                FSLogger.ErrorC("MultiTileViewModel is null");
            }            
        }

        public override void OnFocused(TileViewModel tile, string tts = null)
        {
            base.OnFocused(tile, tts);

            // All three slots are visited whatever the tile count, including a hidden slot 0.
            for (int i = 0; i < 3; i++)
            {
                imageTiles[i].SetFocus();

                if (noUnfocusedImage[i])
                {
                    if (imageTiles[i].GetElement("MainImage") is ImageBox imageBox)
                    {
                        // A black overlay goes on the main image of slots whose tile had no
                        // unfocused icon.
                        imageBox.OverlayColor = Color.Black;
                    }
                }
            }

            title.SetFocus();
        }

        public override void DisposeItem()
        {
            // The title is released first. The slots are then detached from the image area before
            // each is disposed and nulled, so a repeated call skips them.
            EraseUtil.DisposeAndEraseComponent(ref title);

            for (int i = 0; i < 3; i++)
            {
                if (imageTiles[i] != null)
                {
                    imageArea.Remove(imageTiles[i]);
                    imageTiles[i].Dispose();
                    imageTiles[i] = null;
                }
            }
            // The image area is disposed only after its children, then the background layout that
            // held it.
            EraseUtil.DisposeAndEraseComponent(ref imageArea);

            EraseUtil.DisposeAndEraseLayout(ref bgLayout);

            base.DisposeItem();
        }
    }    
}
