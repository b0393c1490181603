/*
 * Draws one collapsed sidebar tile that stands for a group of sub tiles, and switches between a
 * folded look (one overlay icon on a themed background) and an expanded look (the sub tiles shown
 * with shifted titles). UpdateFocusedVisual and UpdateNormalVisual share one animation object and
 * the focusedSidebar flag, and SetSystemTilePosition reapplies whichever look is current whenever
 * a sub tile is added, removed or raises SetPosition. Touch and hover handlers recolor the icon
 * background, and the hover handler is detached while expanded so the background stays at its base
 * color.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System;
using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class CompositeTileView : SideBarItemTileView
    {
        /// <summary>
        /// Sub tiles are shown in the expanded look and hidden in the folded one; the entry at
        /// index 0 also gets its own vertical offsets.
        /// </summary>
        private List<SystemTileView> listItems = new List<SystemTileView>();
        /// <summary>
        /// This one animation serves both transitions, so each transition stops and clears it first
        /// to keep tweens from the other state from running on.
        /// </summary>
        private FluxAnimation compositeTileViewAni = null;
        /// <summary>
        /// Horizontal title shift in units; it is subtracted under RTL and added otherwise.
        /// </summary>
        private readonly int titleLeftPadding = 3;

        private Layout compositeIconLayout = null;
        private ImageBox compositeIcon = null;
        /// <summary>
        /// Remembers the last look applied so SetSystemTilePosition can reapply it without
        /// animation.
        /// </summary>
        private bool focusedSidebar = false;
        internal Layout IconBGLayout = null;
        /// <summary>
        /// Starts true because the constructor subscribes OnHoverEvent; the two visual methods use
        /// it to avoid adding or removing the handler twice.
        /// </summary>
        private bool bIsHoverEventAdded= true;

        public CompositeTileView(string presetName = "SideBarItemTileViewPreset") : base(presetName)
        {

            // Touch and gesture events are not dispatched further from this view; OnTouchEvent is
            // still attached below.
            DispatchTouchEvents = false;
            DispatchGestureEvents = false;

            this.image.UnitSize = new UnitSize(0, 12);

            this.compositeIconLayout = new Layout(LayoutTypes.Frame)
            {
                Name = "compositeIconLayout",
                PivotPoint = PivotPoint.TopCenter,
                ParentOrigin = ParentOrigin.TopCenter,
                PositionUsesPivotPoint = true
            };
            this.compositeIconLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            this.compositeIconLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            this.compositeIconLayout.LayoutParam.Align = Aligns.Center;
            this.Add(compositeIconLayout);

            /* Sub Tile Background Color(BG200) */
            this.IconBGLayout = new Layout()
            {
                Name = "IconBGLayout",
                UnitSize = new UnitSize(GUIDef.SIDEBAR_FOLDED_WIDTH, 9)
            };
            this.IconBGLayout.LayoutParam.Align = Aligns.Center;            
            this.IconBGLayout.ThemeBackgroundColorChip = "CC_BG200";
            (this.IconBGLayout as View).LeaveRequired = true;
            (this.IconBGLayout as View).HoverEvent += OnHoverEvent;           
            this.compositeIconLayout.Add(this.IconBGLayout);

            /* Composite Overlay Icon */
            this.compositeIcon = new ImageBox()
            {
                UnitSize = new UnitSize(5, 5)
            };                        
            this.IconBGLayout.Add(this.compositeIcon);
            
            /* Animations */
            this.compositeTileViewAni = new FluxAnimation(500)
            {
                DefaultAlphaFunction = GUIDef.ALPHAFUNCTION_FLUX_BASIC,
                EndAction = Animation.EndActions.StopFinal
            };

            this.TouchEvent += OnTouchEvent;
        }

        /// <summary>
        /// Only the primary mouse button changes the color: pressing sets the hover chip and
        /// releasing restores CC_BG200. Returning false leaves the event unconsumed.
        /// </summary>
        protected override bool OnTouchEvent(object source, View.TouchEventArgs e)
        {
            if (e.Touch.GetMouseButton(0) == MouseButton.Primary)
            {
                if (e.Touch.GetState(0) == PointStateType.Down)
                {
                    IconBGLayout.ThemeBackgroundColorChip = "CC_Hover300";
                }
                else if (e.Touch.GetState(0) == PointStateType.Up)
                {
                    IconBGLayout.ThemeBackgroundColorChip = "CC_BG200";
                }
            }
            return false;
        }
        /// <summary>
        /// Down and Motion highlight the background, while Leave and Interrupted restore it; any
        /// other state leaves the color as it is. The handler is attached only while the tile is
        /// folded.
        /// </summary>
        protected override bool OnHoverEvent(object source, Tizen.NUI.BaseComponents.View.HoverEventArgs e)
        {
            PointStateType stateType = e.Hover.GetState(0);
            FSLogger.InfoC("stateType : %s1", stateType.ToString());
            switch (stateType)
            {
                case PointStateType.Down:
                case PointStateType.Motion:
                    {
                        IconBGLayout.ThemeBackgroundColorChip = "CC_Hover300";
                        break;
                    }
                case PointStateType.Leave:
                case PointStateType.Interrupted:
                    {
                        IconBGLayout.ThemeBackgroundColorChip = "CC_BG200";
                        break;
                    }
            }
            return false;
        }

        /// <summary>
        /// The preset is applied only when it is non-empty. The color chip is cleared first so that
        /// the preset governs the overlay color.
        /// </summary>
        public override void PageChanged(string selectedIcon = null, string systemColorPreset = null)
        {
            if (this.compositeIcon != null && !string.IsNullOrEmpty(systemColorPreset))
            {
                this.compositeIcon.ThemeColor["OverlayColor"].ColorChip = null;
                this.compositeIcon.ThemeColor["OverlayColor"].ColorPreset = systemColorPreset;
            }
        }

        /// <summary>
        /// The sizes are set before the base binding runs, and the layout is refreshed after the
        /// icon URL is synced.
        /// </summary>
        public override void BindData(TileViewModel data)
        {
            this.UnitSize = new UnitSize(GUIDef.SIDEBAR_FOLDED_WIDTH, 0);
            this.compositeIconLayout.UnitSize = new UnitSize(GUIDef.SIDEBAR_FOLDED_WIDTH, 16);

            base.BindData(data);

            // The URL is assigned only when it differs, so rebinding the same data does not reload
            // the image.
            if (this.compositeIcon.ResourceUrl != this.ImageResourceUrl)
            {
                this.compositeIcon.ResourceUrl = this.ImageResourceUrl;
            }

            this.compositeIconLayout.UpdateLayout();
        }

        public override void DisposeItem()
        {
            (this.IconBGLayout as View).HoverEvent -= OnHoverEvent;
            EraseUtil.DisposeAndEraseAni(ref compositeTileViewAni);
            EraseUtil.DisposeAndErase(ref compositeIcon);
            EraseUtil.DisposeAndErase(ref IconBGLayout);
            EraseUtil.DisposeAndErase(ref compositeIconLayout);

            base.DisposeItem();
        }

        /* Setting visual for SystemTile's Item */
        private void SetSystemTilePosition()
        {
            // Reapplies the current look with no animation, so the sub tiles snap into place.
            if (this.focusedSidebar)
            {
                this.UpdateFocusedVisual(false);
            }
            else
            {
                this.UpdateNormalVisual(false);
            }
        }

        /// <summary>
        /// Null and duplicate tiles are not added a second time, but the visual is still reapplied
        /// and the tile is still raised in either case.
        /// </summary>
        public void AddSubTileView(SystemTileView tileView)
        {
            if (tileView != null && !this.listItems.Contains(tileView))
            {
                this.listItems.Add(tileView);
                // The subscription lets a sub tile ask this view to reapply the current look.
                tileView.SetPosition += SetSystemTilePosition;
            }
            SetSystemTilePosition();
            this.RaiseToTop();
        }

        public void RemoveSubTileView(SystemTileView tileView)
        {
            if (tileView != null && this.listItems.Contains(tileView))
            {
                this.listItems.Remove(tileView);
                tileView.SetPosition -= SetSystemTilePosition;
            }

            // Once this view is disposed, no visual is reapplied, because its children may already
            // be erased.
            if (!this.Disposed)
            {
                SetSystemTilePosition();
            }
        }

        private void AllAnimationClear()
        {
            this.compositeTileViewAni.Stop();
            this.compositeTileViewAni.Clear();
        }

        /// <summary>
        /// Expands the tile. For each sub tile it shifts the title by the padding, then either
        /// queues tweens on the shared animation or sets the values directly. It then shows the
        /// tile, hides the overlay icon and plays the animation only when withAni is true.
        /// </summary>
        public override void UpdateFocusedVisual(bool withAni)
        {
            AllAnimationClear();
            this.focusedSidebar = true;

            // The hover handler is removed while expanded, and the background is reset so that a
            // highlight active at that moment does not stay.
            if (bIsHoverEventAdded)
            {
                (this.IconBGLayout as View).HoverEvent -= OnHoverEvent;
                bIsHoverEventAdded = false;
                IconBGLayout.ThemeBackgroundColorChip = "CC_BG200";
            }

            for (int i = 0; i < listItems.Count; i++)
            {
                SystemTileView temp = listItems[i];
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    temp.title.UnitPositionX -= titleLeftPadding;
                }
                else
                {
                    temp.title.UnitPositionX += titleLeftPadding;
                }
                if (withAni)
                {
                    this.compositeTileViewAni.AnimateTo(temp.rootLayout, "Opacity", 1.0f, 0, 200);
                    this.compositeTileViewAni.AnimateTo(temp.title, "UnitPositionX", titleLeftPadding, 0, 500);
                    // Only the first sub tile moves vertically, to a UnitPositionY of 2.
                    if (i == 0)
                    {
                        this.compositeTileViewAni.AnimateTo(temp.image, "UnitPositionY", 2, 0, 500);
                        this.compositeTileViewAni.AnimateTo(temp.title, "UnitPositionY", 2, 0, 500);
                    }
                }
                else
                {
                    temp.rootLayout.Opacity = 1.0f;
                    temp.title.UnitPositionX = titleLeftPadding;
                    if (i == 0)
                    {
                        temp.title.UnitPositionY = 0;
                        temp.image.UnitPositionY = 0;
                        temp.title.UnitPositionY = 2;
                        temp.image.UnitPositionY = 2;
                    }
                }
                temp.Show();
            }

            // The overlay icon is hidden right away, even on the animated path.
            this.compositeIcon.Opacity = 0.0f;

            if (withAni)
            {
                this.compositeTileViewAni.Play();
            }
        }

        /// <summary>
        /// Folds the tile back. It restores the hover handler, fades each sub tile out and hides
        /// it, moves the first one's title and image to a UnitPositionY of 7, fades the overlay
        /// icon back in and raises this view.
        /// </summary>
        public override void UpdateNormalVisual(bool withAni)
        {
            AllAnimationClear();
            this.focusedSidebar = false;

            if (!bIsHoverEventAdded)
            {
                (this.IconBGLayout as View).HoverEvent += OnHoverEvent;
                bIsHoverEventAdded = true;
            }

            for (int i = 0; i < listItems.Count; i++)
            {
                SystemTileView temp = listItems[i];
                // The target is computed from the title's current X. For example, in LTR a title
                // at 3 gets a newPosition of 3 + 3 = 6, and under RTL it gets 0.
                int newPosition = 0;
                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    newPosition = temp.title.UnitPositionX - titleLeftPadding;
                }
                else
                {
                    newPosition = temp.title.UnitPositionX + titleLeftPadding;
                }

                if (withAni)
                {
                    // Sub tiles fade out with a 100 argument, shorter than the 500 used for the
                    // title movement.
                    this.compositeTileViewAni.AnimateTo(temp.rootLayout, "Opacity", 0.0f, 0, 100);
                    this.compositeTileViewAni.AnimateTo(temp.title, "UnitPositionX", newPosition, 0, 500);
                    
                    if (i == 0)
                    {
                        this.compositeTileViewAni.AnimateTo(temp.title, "UnitPositionY", 7, 0, 500);
                        this.compositeTileViewAni.AnimateTo(temp.image, "UnitPositionY", 7, 0, 500);
                    }
                }
                else
                {
                    temp.rootLayout.Opacity = 0.0f;
                    temp.title.UnitPositionX = newPosition;
                    if (i == 0)
                    {
                        temp.title.UnitPositionY = 7;
                        temp.image.UnitPositionY = 7;
                    }
                }
                // Hide is called as soon as the tweens are queued, not when they finish.
                temp.Hide();
            }

            if (withAni)
            {
                this.compositeTileViewAni.AnimateTo(this.compositeIcon, "Opacity", 1.0f, 0, 500);
                this.compositeTileViewAni.Play();
            }
            else
            {
                this.compositeIcon.Opacity = 1.0f;
            }

            // Raising the view keeps the folded tile above its neighbours.
            this.RaiseToTop();
        }

    }
}
