using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The view of a full banner's pages: one page fills the view at a time, the pages before and after it wait out
    /// of sight beside it (mirrored in a right-to-left UI), and moving the focus slides them by a page. In looping
    /// mode the focus goes round from the last page to the first.
    /// </summary>
    internal class FullBannerView : ComponentBase
    {
        private readonly BasicBannerBridge bridge;
        private readonly bool looping;
        private readonly Component arrowLeft;
        private readonly Component arrowRight;
        private readonly List<BannerItem> pages = new List<BannerItem>();
        private readonly FluxAnimationPlayer moveAnimation = new FluxAnimationPlayer(MotionTypes.Basic_01);
        private readonly FluxAnimationPlayer focusedAnimation = new FluxAnimationPlayer(MotionTypes.FocusIn_01);
        private readonly FluxAnimationPlayer unFocusedAnimation = new FluxAnimationPlayer(MotionTypes.Basic_01);

        internal FullBannerView(BasicBannerBridge bridge, bool looping, Component arrowLeft, Component arrowRight)
        {
            this.bridge = bridge;
            this.looping = looping;
            this.arrowLeft = arrowLeft;
            this.arrowRight = arrowRight;
            ClippingMode = ClippingModeType.ClipChildren;
        }

        /// <summary>The index of the page shown.</summary>
        internal int FocusedIndex { get; set; }

        /// <summary>The number of pages.</summary>
        internal int itemCount => bridge?.GetItemCount() ?? 0;

        /// <summary>Whether the pages changed since the last layout (they are made again from the bridge).</summary>
        internal bool ItemChanged { get; set; }

        /// <summary>The width of a page, in units.</summary>
        internal int BannerItemWidth { get; set; }

        private float PageWidth => BannerItemWidth > 0 ? DisplayMetrics.Instance.UnitToPixel(BannerItemWidth) : SizeWidth;

        public override void UpdateLayout()
        {
            if (ItemChanged)
            {
                RebuildPages();
                ItemChanged = false;
            }
            if (FocusedIndex >= pages.Count)
            {
                FocusedIndex = Math.Max(0, pages.Count - 1);
            }
            Size2D itemSize = bridge?.ItemSize2D;
            foreach (BannerItem page in pages)
            {
                if (itemSize != null)
                {
                    page.SizeWidth = itemSize.Width;
                    page.SizeHeight = itemSize.Height;
                    page.Layouter.SizeWidth = itemSize.Width;
                    page.Layouter.SizeHeight = itemSize.Height;
                }
                page.PositionX = PagePosition(page.ItemIndex);
                page.Item?.UpdateLayout();
            }
        }

        /// <summary>Moves the focus one page left or right ("Left", "Right"), sliding the pages.</summary>
        internal void MoveFocus(string direction)
        {
            int count = pages.Count;
            if (count == 0 || (direction != "Left" && direction != "Right"))
            {
                return;
            }
            bool forward = (direction == "Right") != (UIDirection == UIDirection.RTL);
            int next = FocusedIndex + (forward ? 1 : -1);
            if (looping)
            {
                next = (next + count) % count;
            }
            if (next < 0 || next >= count || next == FocusedIndex)
            {
                return;
            }
            moveAnimation.Reset(FluxAnimationPlayer.EndActions.StopFinal);
            FocusedIndex = next;
            foreach (BannerItem page in pages)
            {
                moveAnimation.AnimateTo(page, "PositionX", PagePosition(page.ItemIndex));
            }
            moveAnimation.Play();
        }

        /// <summary>Adds the motion of the page at an index taking the focused look (or the normal one).</summary>
        internal void AddFocusedAnimation(int index, bool focused)
        {
            AddStateAnimation(focusedAnimation, index, focused);
        }

        internal void AddUnFocusedAnimation(int index, bool focused)
        {
            AddStateAnimation(unFocusedAnimation, index, focused);
        }

        internal void PlayFocusedAnimation()
        {
            unFocusedAnimation.Stop(FluxAnimationPlayer.EndActions.StopFinal);
            focusedAnimation.Play();
        }

        internal void PlayUnFocusedAnimation()
        {
            focusedAnimation.Stop(FluxAnimationPlayer.EndActions.StopFinal);
            unFocusedAnimation.Play();
        }

        /// <summary>The height of the tallest page's item, in pixels.</summary>
        internal int ItemRealHeight()
        {
            float height = 0;
            foreach (BannerItem page in pages)
            {
                if (page.Item != null)
                {
                    height = Math.Max(height, page.Item.SizeHeight);
                }
            }
            return (int)height;
        }

        /// <summary>Takes the page at an index away; the pages after it move up by one.</summary>
        internal void RemoveItem(int index)
        {
            BannerItem page = pages.Find(p => p.ItemIndex == index);
            if (page == null)
            {
                return;
            }
            pages.Remove(page);
            page.Unparent();
            foreach (BannerItem other in pages)
            {
                if (other.ItemIndex > index)
                {
                    other.ItemIndex--;
                }
            }
        }

        private void AddStateAnimation(FluxAnimationPlayer player, int index, bool focused)
        {
            player.Reset(FluxAnimationPlayer.EndActions.StopFinal);
            BannerItem page = pages.Find(p => p.ItemIndex == index);
            if (page?.Item is Component item)
            {
                item.ChangeState(focused ? StateUtility.Focused : StateUtility.Normal);
            }
        }

        private float PagePosition(int index)
        {
            float x = (index - FocusedIndex) * PageWidth;
            return UIDirection == UIDirection.RTL ? -x : x;
        }

        private void RebuildPages()
        {
            foreach (BannerItem page in pages)
            {
                page.Item?.Unparent();
                page.Unparent();
            }
            pages.Clear();
            for (int index = 0; index < itemCount; index++)
            {
                BannerItem page = new BannerItem(index, bridge.GetItem(index));
                pages.Add(page);
                Add(page);
            }
            arrowLeft?.RaiseToTop();
            arrowRight?.RaiseToTop();
        }
    }
}
