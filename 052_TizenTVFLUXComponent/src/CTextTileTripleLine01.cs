/*
 * Sets up a three-line text tile variant by supplying weight tables for two independent sub-text
 * rows, one per line, and aligning whatever extra sub texts each row has created.
 * UpdateCreatedOptionalSubTextAlign runs the first-line pass and then the second-line pass. Both
 * passes give every entry from key 2 upward the same alignment: Begin when the direction keeps
 * original settings and End otherwise. Neither pass touches key 1.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.Applications;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using static Tizen.TV.FLUX.Component.Constant;
using static Tizen.TV.FLUX.Component.StateUtility;
using TizenHorizontalAlignment = Tizen.NUI.HorizontalAlignment;
using TizenVerticalAlignment = Tizen.NUI.VerticalAlignment;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The class that includes the Data and UI of the Text Tile Preset "2x3 [3 line] Static Mode 01".
    /// </summary>
    public class CTextTileTripleLine01 : TextTileTripleLinePresetBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CTextTileTripleLine01() : base()
        {
            // The first row gives more room to its later sub texts: two shown split 3 and 7. Each
            // list sums to 10.
            firstLineSubTextWeights = new Dictionary<int, List<int>>()
            {
                { 2, new List<int>() { 3, 7 } },
                { 3, new List<int>() { 3, 3, 4 } },
                { 4, new List<int>() { 2, 2, 3, 3 } },
                { 5, new List<int>() { 2, 2, 2, 2, 2 } }
            };
            // The second row splits more evenly, e.g. 5 and 5 for two sub texts, or 4, 3 and 3 for
            // three.
            secondLineSubTextWeights = new Dictionary<int, List<int>>()
            {
                { 2, new List<int>() { 5, 5 } },
                { 3, new List<int>() { 4, 3, 3 } },
                { 4, new List<int>() { 3, 3, 2, 2 } },
                { 5, new List<int>() { 2, 2, 2, 2, 2 } }
            };
        }

        internal override void UpdateCreatedOptionalSubTextAlign(UIDirection uiDirection)
        {
            UpdateCreatedFirstLineSubTextAlign(uiDirection);
            UpdateCreatedSecondLineSubTextAlign(uiDirection);
        }

        private void UpdateCreatedFirstLineSubTextAlign(UIDirection uiDirection)
        {
            TizenHorizontalAlignment alignment = TizenHorizontalAlignment.Begin;
            // When the direction does not keep original settings, the first row's extra sub texts
            // switch from Begin to End.
            if (false == Utility.NeedKeepOriginalSettings(uiDirection))
            {
                alignment = TizenHorizontalAlignment.End;
            }

            var maxSubTextCount = firstLineCreatedSubTexts.Count;
            // Walks keys 2 to Count, so key 1 keeps its own alignment; a map holding keys 1 to 3
            // has keys 2 and 3 set. Every entry is reached only when keys have no gaps.
            for (int count = 2; count <= maxSubTextCount; ++count)
            {
                if (firstLineCreatedSubTexts.TryGetValue(count, out var subText))
                {
                    subText.HorizontalAlign = alignment;
                }
            }
        }

        private void UpdateCreatedSecondLineSubTextAlign(UIDirection uiDirection)
        {
            TizenHorizontalAlignment alignment = TizenHorizontalAlignment.Begin;
            // The same direction rule as the first row, applied on its own.
            if (false == Utility.NeedKeepOriginalSettings(uiDirection))
            {
                alignment = TizenHorizontalAlignment.End;
            }

            var maxSubTextCount = secondLineCreatedSubTexts.Count;
            // The same walk, over the second-line map; it is independent of the first map, so the
            // two rows can hold different counts.
            for (int count = 2; count <= maxSubTextCount; ++count)
            {
                if (secondLineCreatedSubTexts.TryGetValue(count, out var subText))
                {
                    subText.HorizontalAlign = alignment;
                }
            }
        }
    }
}
