using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>
        /// An item of the list: its place (group, index, rect), its view, the divider after it and the animations
        /// that move and scale it.
        /// </summary>
        protected class Item
        {
            public int groupIndex;
            public int index;
            public Rect rect = new Rect(0, 0, 0, 0);
            public View itemView;
            public View divider;
            public ImageView dividerContent;
            public Animation itemPosXAni;
            public Animation dividerPosXAni;
            public Animation scaleUpAni;
            public Animation scaleDnAni;
            public EventHandler itemPosXHandler;
            public EventHandler scaleUpHandler;
            public EventHandler scaleDnHandler;
            public bool IsScaled;

            /// <summary>Stops the item's animations with the given end action.</summary>
            public void StopAllAni(Animation.EndActions action)
            {
                foreach (Animation ani in new[] { itemPosXAni, dividerPosXAni, scaleUpAni, scaleDnAni })
                {
                    if (ani != null)
                    {
                        ani.EndAction = action;
                        ani.Stop();
                    }
                }
            }

            /// <summary>Stops the item's scale animations where they are.</summary>
            public void StopScaleAni()
            {
                foreach (Animation ani in new[] { scaleUpAni, scaleDnAni })
                {
                    if (ani != null && ani.State == Animation.States.Playing)
                    {
                        ani.Stop();
                    }
                }
            }

            public void ShowDivider()
            {
                divider?.Show();
            }

            public void HideDivider()
            {
                divider?.Hide();
            }

            /// <summary>Places the item's view at its rect, moved by the offset (mirrored right to left).</summary>
            public void ResetItemPosition(float offset, bool bAni, bool isRTL, bool bCheckOffset = false)
            {
                MoveTo(itemView, itemPosXAni, rect.X + offset, bAni, isRTL, rect.Width);
                ResetDividerPosition(offset, bAni, isRTL);
            }

            /// <summary>Places the focused item's view: it grows both ways, so it moves by half the offset (without scaling it stays at its rect); its divider moves by the offset.</summary>
            public void ResetFocusItemPosition(float offset, bool bAni, bool isRTL, bool noScale)
            {
                MoveTo(itemView, itemPosXAni, rect.X + (noScale ? 0 : offset / 2), bAni, isRTL, rect.Width);
                ResetDividerPosition(offset, bAni, isRTL);
            }

            /// <summary>Places the divider after the item's rect, moved by the offset.</summary>
            public void ResetDividerPosition(float offset, bool bAni, bool isRTL)
            {
                MoveTo(divider, dividerPosXAni, rect.X + rect.Width + offset, bAni, isRTL, 0);
            }

            /// <summary>Puts the item's view at its rect at once.</summary>
            public void RelayoutItemView(float offset, bool isRTL)
            {
                if (itemView != null)
                {
                    itemView.PositionY = rect.Y;
                }
                ResetItemPosition(offset, false, isRTL);
            }

            private static void MoveTo(View view, Animation ani, float x, bool bAni, bool isRTL, float width)
            {
                if (view == null)
                {
                    return;
                }
                float posX = isRTL && view.Parent != null ? view.Parent.SizeWidth - x - width : x;
                if (bAni && ani != null)
                {
                    ani.Stop();
                    ani.Clear();
                    ani.AnimateTo(view, "PositionX", posX);
                    ani.Play();
                }
                else
                {
                    view.PositionX = posX;
                }
            }
        }
    }
}
