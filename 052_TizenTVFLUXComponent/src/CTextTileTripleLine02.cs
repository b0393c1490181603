/*
 * Sets up another three-line text tile variant: its first sub-text row sets the last entry apart,
 * while the second row aligns all its extra entries alike. The constructor supplies weight tables
 * for both rows and an alignment table for the first row only, in which each list is Begin apart
 * from a final End. UpdateCreatedOptionalSubTextAlign first runs the first-line pass, which keeps
 * that Begin/End split and swaps it when the direction does not keep original settings. It then
 * runs the second-line pass, which sets one alignment for every entry from key 2.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.TV.UIFW.UIConfig;
using static Tizen.TV.FLUX.Component.Constant;
using static Tizen.TV.FLUX.Component.StateUtility;
using TizenHorizontalAlignment = Tizen.NUI.HorizontalAlignment;
using TizenVerticalAlignment = Tizen.NUI.VerticalAlignment;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The class that includes the Data and UI of the Text Tile Preset "2x3 [3 line] Static Mode 02".
    /// </summary>
    public class CTextTileTripleLine02 : TextTileTripleLinePresetBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CTextTileTripleLine02() : base()
        {
            // Both rows use the same even split, each list summing to 10: from 5 and 5 for two sub
            // texts down to 2 each for five.
            firstLineSubTextWeights = new Dictionary<int, List<int>>()
            {
                { 2, new List<int>() { 5, 5 } },
                { 3, new List<int>() { 4, 3, 3 } },
                { 4, new List<int>() { 3, 3, 2, 2 } },
                { 5, new List<int>() { 2, 2, 2, 2, 2 } }
            };
            secondLineSubTextWeights = new Dictionary<int, List<int>>()
            {
                { 2, new List<int>() { 5, 5 } },
                { 3, new List<int>() { 4, 3, 3 } },
                { 4, new List<int>() { 3, 3, 2, 2 } },
                { 5, new List<int>() { 2, 2, 2, 2, 2 } }
            };
            // Applies to the first row only; for three sub texts the list is Begin, Begin, End.
            firstLineSubTextHorizontalAlignments = new Dictionary<int, List<TizenHorizontalAlignment>>()
            {
                { 2, new List<TizenHorizontalAlignment>() { TizenHorizontalAlignment.Begin, TizenHorizontalAlignment.End } },
                { 3, new List<TizenHorizontalAlignment>() { TizenHorizontalAlignment.Begin, TizenHorizontalAlignment.Begin, TizenHorizontalAlignment.End } },
                { 4, new List<TizenHorizontalAlignment>() { TizenHorizontalAlignment.Begin, TizenHorizontalAlignment.Begin, TizenHorizontalAlignment.Begin, TizenHorizontalAlignment.End } },
                { 5, new List<TizenHorizontalAlignment>() { TizenHorizontalAlignment.Begin, TizenHorizontalAlignment.Begin, TizenHorizontalAlignment.Begin, TizenHorizontalAlignment.Begin, TizenHorizontalAlignment.End } }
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
            // lastTextAlignment goes to the highest key and alignment to the other extra entries;
            // both values swap when original settings are not kept.
            TizenHorizontalAlignment lastTextAlignment = TizenHorizontalAlignment.End;
            if (false == Utility.NeedKeepOriginalSettings(uiDirection))
            {
                alignment = TizenHorizontalAlignment.End;
                lastTextAlignment = TizenHorizontalAlignment.Begin;
            }

            var maxSubTextCount = firstLineCreatedSubTexts.Count;
            // With keys 1 to 4 and original settings kept, keys 2 and 3 get Begin and key 4 gets
            // End, while key 1 is skipped. The last entry is found by comparing with Count, which
            // holds only when keys run 1..N without gaps.
            for (int count = 2; count <= maxSubTextCount; ++count)
            {
                if (firstLineCreatedSubTexts.TryGetValue(count, out var subText))
                {
                    // The continue keeps the general alignment on the next line from overwriting
                    // the last entry.
                    if (count == maxSubTextCount)
                    {
                        subText.HorizontalAlign = lastTextAlignment;
                        continue;
                    }

                    subText.HorizontalAlign = alignment;
                }
            }
        }

        private void UpdateCreatedSecondLineSubTextAlign(UIDirection UIDirection)
        {
            TizenHorizontalAlignment alignment = TizenHorizontalAlignment.Begin;
            // The second row has no special last entry, so only one alignment is chosen here.
            if (false == Utility.NeedKeepOriginalSettings(UIDirection))
            {
                alignment = TizenHorizontalAlignment.End;
            }

            var maxSubTextCount = secondLineCreatedSubTexts.Count;
            // Every key from 2 upward gets the same alignment; with keys 1 to 3, keys 2 and 3 are
            // set.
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
