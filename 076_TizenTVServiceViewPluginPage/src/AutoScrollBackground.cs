/*
 * Keeps one background layout per layer in the scroll view's background area and matches their
 * number to the length of the layer list it receives. New backgrounds are added in order and
 * pushed below their siblings, and extra ones are removed from the end. Index lookups go both ways
 * through GetBackgroundLayer and GetCount. High-contrast changes reapply the colour of every
 * background before handing off to the base class, and Destroy disposes them all.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using System.Collections.Generic;
using Color = Tizen.NUI.Color;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class AutoScrollBackground : BaseBackground
    {
        /// <summary>
        /// Entry i is the background of layer i in the latest list passed to UpdateLayerBackground.
        /// </summary>
        private List<Layout> layerBackgroundList = new List<Layout>();

        public AutoScrollBackground(BaseScrollView scrollView) : base(scrollView)
        {
        }

        public override void OnHighContrastChanged()
        {
            FSLogger.DebugC("ContentLayerBackground.OnHighContrastChanged");

            // Reapplies the focused colour to each background, then the bottom one is set
            // separately.
            for (int position = 0; position < layerBackgroundList.Count; position++)
            {
                SetLayerBGColor(true, position);
            }
            SetBottomLayerBgColor();
            base.OnHighContrastChanged();
        }

        /// <summary>
        /// The bottom background is the last entry; an empty list leaves nothing to change.
        /// </summary>
        private void SetBottomLayerBgColor()
        {
            Layout bLayer = null;
            if (layerBackgroundList.Count > 0)
            {
                bLayer = layerBackgroundList[layerBackgroundList.Count - 1];
            }
            if (bLayer != null)
            {
                bLayer.BackgroundColor = Color.Transparent;
            }
        }

        public void SetLayerBGColor(bool focused, int index)
        {
            Layout layer = null;
            // An index at or past the end finds no layer, so the call does nothing.
            if (layerBackgroundList.Count > index)
                layer = layerBackgroundList[index];

            if (layer != null)
            {
                // Even and odd positions are handled separately, and positions 0 and 1 get one
                // more rule when unfocused.
                switch (index % 2)
                {
                    case 0: layer.BackgroundColor = Color.Transparent; break;
                    case 1: layer.BackgroundColor = Color.Transparent; break;
                }

                if (!focused)
                {
                    if (index == 0 || index == 1)
                        layer.BackgroundColor = Color.Transparent;
                }
            }
        }

        public override Layout GetBackgroundLayer(int index)
        {
            if (layerBackgroundList.Count > index && index >= 0)
            {
                return layerBackgroundList[index];
            }
            else return null;
        }

        public override void Destroy()
        {
            foreach (Layout layer in layerBackgroundList)
            {
                layer.Dispose();
            }
            layerBackgroundList.Clear();

            base.Destroy();
        }

        /// <summary>
        /// Reverse lookup: returns the list position of a tracked background, so the third one
        /// gives 2; a non-Layout view or an unknown layout gives -1.
        /// </summary>
        public override int GetCount(View view)
        {
            View lay = view as Layout;
            if (lay != null)
            {
                Layout target = lay as Layout;
                if (layerBackgroundList.Contains(target))
                {
                    return layerBackgroundList.IndexOf(target);
                }
            }
            return -1;
        }

        public override void UpdateLayerBackground(
                IReadOnlyList<TileViewModel> layerList, bool isDim = false
                )
        {
            // A null or empty list returns at once, so existing backgrounds are kept rather than
            // removed.
            if ((layerList?.Count ?? 0) == 0)
            {
                return;
            }

            if (layerList.Count > layerBackgroundList.Count)
            {
                // Adds only the missing entries: with 2 backgrounds and 5 layers, positions 2, 3
                // and 4 are created, each inserted at the current end of the list.
                for (int position = layerBackgroundList.Count; position < layerList.Count; position++)
                {
                    Layout bgFrame = new Layout(LayoutTypes.FlexV)
                    {
                        Name = "contentLayerBackgroundFrame"
                    };
                    bgFrame.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                    bgFrame.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Shared;
                    bgFrame.ThemeBackgroundColorChip = "CC_BG200";
                    bgFrame.UnitSizeHeight = VPGUIConfig.DEFAULT_LAYER_HEIGHT;
                    bgFrame.UpdateLayout();
                    layerBackgroundList.Insert(position, bgFrame);
                    bgScrollView.GetBGLayout().Add(bgFrame);
                    SetLayerBGColor(true, position);
                    // Moves the new frame behind its siblings in the background layout.
                    bgFrame.LowerToBottom();
                }
            }
            else if (layerList.Count < layerBackgroundList.Count)
            {
                // Removes from the end so each RemoveAt index stays valid: with 5 backgrounds and
                // 3 layers, positions 4 and 3 go, in that order.
                for (int position = layerBackgroundList.Count - 1; position >= layerList.Count; position--)
                {
                    Layout bgFrame = layerBackgroundList[position];
                    // Detaches the frame from the scroll view's background before disposing it.
                    bgScrollView.GetBGLayout().Remove(bgFrame);
                    EraseUtil.DisposeAndErase(ref bgFrame);
                    layerBackgroundList.RemoveAt(position);
                }
            }
            FSLogger.InfoC("LayerCount : %d1", layerBackgroundList.Count);
        }
    }
}
