/*
 * Shows a tile whose only content is a background layout that fills the view and is painted with a
 * theme color chip, with no image or text. The constructor builds that layout. BindData makes the
 * view square from the attribute's view height and copies that size to the background. The focus
 * handlers log the tile ID and defer to the base class. DisposeItem releases the background before
 * the base teardown, and GetButton reports that the item has no button.
 */
using System;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class EmptyTileView : TileViewWrapper, IBannerItem
    {
        readonly string backgroundColorchip = "CC_Point11100";

        Layout bgLayout = null;

        public EmptyTileView(TileViewAttribute attribute) : base(attribute)
        {
            HighContrastStrokeEnabled = false;
            DefaultSelectMotionEnabled = true;

            bgLayout = new Layout(LayoutTypes.FlexH);
            bgLayout.ThemeBackgroundColorChip = backgroundColorchip;
            bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;

            Add(bgLayout);

            bgLayout.UpdateLayout();
        }

        public override void OnFocused(TileViewModel tile, string tts = null)
        {
            FSLogger.InfoC($"{tile?.Tile?.ID}");
            base.OnFocused(tile, tts);
        }

        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            FSLogger.InfoC($"{tile?.Tile?.ID}");
            // The caller's selected flag is ignored, so the base class always sees an unselected
            // unfocus.
            base.OnUnfocused(tile, false);
        }

        public override void BindData(TileViewModel data)
        {
            // The element is read before base.BindData runs. A null element is only logged as an
            // exception, and binding then goes on to size the view anyway.
            TileElement tileElement = data.CurrentElement;
            base.BindData(data);

            if (tileElement == null)
            {
                FSLogger.Exception(new Exception("tile element should not be null"));
            }

            // Both sides use ViewHeight, so a view height of 10 gives a 10x10 tile.
            UnitSize = new UnitSize(Attribute.ViewHeight, Attribute.ViewHeight);

            if (bgLayout != null)
            {
                bgLayout.UnitSize = UnitSize;
            }

            SizeChanged();
            this.UpdateLayout();

            FSLogger.InfoC($"Tile size = {UnitSizeWidth}, {UnitSizeHeight}");

        }

        public override void DisposeItem()
        {
            // The background is disposed and its field cleared before the base teardown, so a
            // later call finds a null field.
            EraseUtil.DisposeAndErase(ref bgLayout);
            base.DisposeItem();
        }

        public View GetButton()
        {
            return null;
        }
    }
}
