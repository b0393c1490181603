/*
 * Builds a two-line text tile variant that adds the main image and SubText2 to SubText5 slots,
 * spreads sub-text weights more evenly and sets the last sub text apart. Besides the weights, it
 * supplies a per-count alignment table in which every entry is Begin except the last, which is
 * End. UpdateCreatedOptionalSubTextAlign applies the same split at runtime and swaps the two
 * alignments when the UI direction does not keep original settings. Destroy releases all three
 * tables after the base teardown.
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
    /// The class that includes the Data and UI of the Text Tile Preset "2x2 [2 line] Static Mode 03".
    /// </summary>
    public class CTextTileDoubleLine03 : TextTileDoubleLinePresetBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CTextTileDoubleLine03() : base()
        {
            // Main image & Sub texts
            AddToElementTree("1-2-2", null, MAINIMAGE);

            // These names must be set before SubText2 to SubText5 are first read, since the base
            // getters hand them to CreateSubText when building each box.
            SubText2ElementName = "SubText2";
            SubText3ElementName = "SubText3";
            SubText4ElementName = "SubText4";
            SubText5ElementName = "SubText5";
            AddToElementTree("1-2-3-2-2", null, SubText2ElementName);
            AddToElementTree("1-2-3-2-3", null, SubText3ElementName);
            AddToElementTree("1-2-3-2-4", null, SubText4ElementName);
            AddToElementTree("1-2-3-2-5", null, SubText5ElementName);

            // Only SubText1 is present at construction, under key 1, so the align loop has nothing
            // to do until a key 2 is added.
            firstLineCreatedSubTexts = new Dictionary<int, TextBox>()
            {
                { 1, SubText1 }
            };
            // Picked by how many sub texts are shown; each list sums to 10, e.g. two sub texts
            // split 5 and 5, and three split 4, 3 and 3.
            firstLineSubTextWeights = new Dictionary<int, List<int>>()
            {
                { 2, new List<int>() { 5, 5 } },
                { 3, new List<int>() { 4, 3, 3 } },
                { 4, new List<int>() { 3, 3, 2, 2 } },
                { 5, new List<int>() { 2, 2, 2, 2, 2 } }
            };
            // Uses the same keys as the weight table; for four sub texts the list is Begin, Begin,
            // Begin, End, so only the last entry differs.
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
            TizenHorizontalAlignment alignment = TizenHorizontalAlignment.Begin;
            TizenHorizontalAlignment lastTextAlignment = TizenHorizontalAlignment.End;
            // In the other direction both values swap: the extra sub texts become End and the last
            // one becomes Begin.
            if (false == Utility.NeedKeepOriginalSettings(uiDirection))
            {
                alignment = TizenHorizontalAlignment.End;
                lastTextAlignment = TizenHorizontalAlignment.Begin;
            }

            var maxSubTextCount = firstLineCreatedSubTexts.Count;
            // With keys 1 to 3 and original settings kept, key 2 gets Begin and key 3, being the
            // last, gets End; SubText1 at key 1 is never touched. The last entry is found by
            // comparing with Count, which holds only when keys have no gaps.
            for (int count = 2; count <= maxSubTextCount; ++count)
            {
                if (firstLineCreatedSubTexts.TryGetValue(count, out var subText))
                {
                    // The continue stops the general alignment on the next line from overwriting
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

        internal override void Destroy()
        {
            base.Destroy();
            // The null-conditional calls let a second Destroy run without throwing on tables that
            // are already null.
            firstLineSubTextWeights?.Clear();
            firstLineSubTextWeights = null;
            firstLineSubTextHorizontalAlignments?.Clear();
            firstLineSubTextHorizontalAlignments = null;
            firstLineCreatedSubTexts?.Clear();
            firstLineCreatedSubTexts = null;
        }
    }
}
