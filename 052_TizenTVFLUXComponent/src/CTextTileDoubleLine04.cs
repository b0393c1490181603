/*
 * Builds the "Static Mode 04" two-line text tile, which asks the base for its alternate tree. In
 * that tree the main text, sub-text row and progress bar are stacked inside one text-area column,
 * and the component area sits at "1-2-3-2". The constructor then turns MainInfoArea into a
 * horizontal flex row with rearranging off. It registers the main image and the SubText2 to
 * SubText5 slots under the deeper "1-2-3-1-2" path and seeds the weight and alignment tables.
 * Alignment works as in the Mode 03 variant: the extra sub texts share one alignment except the
 * last, and the pair swaps when the direction does not keep original settings.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using static Tizen.TV.FLUX.Component.Constant;
using static Tizen.TV.FLUX.Component.StateUtility;
using TizenHorizontalAlignment = Tizen.NUI.HorizontalAlignment;
using TizenVerticalAlignment = Tizen.NUI.VerticalAlignment;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The class that includes the Data and UI of the Text Tile Preset "2x2 [2 line] Static Mode 04".
    /// </summary>
    public class CTextTileDoubleLine04 : TextTileDoubleLinePresetBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CTextTileDoubleLine04() : base(true)
        {
            // Override InfoArea's layout to text and sub-texts are attached successively.
            MainInfoArea.LayoutParam.type = LayoutTypes.FlexH;
            // By this point the base constructor's Mode 04 branch has already set MainInfoArea's
            // item gap to 1; these two lines complete that row's layout.
            MainInfoArea.LayoutParam.Rearrange = RearrangeRules.Off;

            // Main image & Sub texts
            AddToElementTree("1-2-2", null, MAINIMAGE);

            // Set after the base constructor but before the SubText2 to SubText5 getters are first
            // read, since those getters hand these names to CreateSubText.
            SubText2ElementName = "SubText2";
            SubText3ElementName = "SubText3";
            SubText4ElementName = "SubText4";
            SubText5ElementName = "SubText5";
            // These paths sit under "1-2-3-1-2", where the base's Mode 04 branch registered the
            // sub-text row, rather than under "1-2-3-2" as in the other two-line variants.
            AddToElementTree("1-2-3-1-2-2", null, SubText2ElementName);
            AddToElementTree("1-2-3-1-2-3", null, SubText3ElementName);
            AddToElementTree("1-2-3-1-2-4", null, SubText4ElementName);
            AddToElementTree("1-2-3-1-2-5", null, SubText5ElementName);

            // Only SubText1 is present to start with, under key 1, so the align loop runs no
            // iterations until a key 2 exists.
            firstLineCreatedSubTexts = new Dictionary<int, TextBox>()
            {
                { 1, SubText1 }
            };
            // Picked by sub-text count; each list sums to 10, e.g. three sub texts split 4, 3 and
            // 3.
            firstLineSubTextWeights = new Dictionary<int, List<int>>()
            {
                { 2, new List<int>() { 5, 5 } },
                { 3, new List<int>() { 4, 3, 3 } },
                { 4, new List<int>() { 3, 3, 2, 2 } },
                { 5, new List<int>() { 2, 2, 2, 2, 2 } }
            };
            // Every list ends in End and holds Begin elsewhere, which matches the split applied at
            // runtime below.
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
            // When the direction does not keep original settings the pair swaps: End for the extra
            // sub texts, Begin for the last one.
            if (!Utility.NeedKeepOriginalSettings(uiDirection))
            {
                alignment = TizenHorizontalAlignment.End;
                lastTextAlignment = TizenHorizontalAlignment.Begin;
            }

            var maxSubTextCount = firstLineCreatedSubTexts.Count;
            // With keys 1 to 4, the loop visits 2, 3 and 4, and key 4 equals the count, so it gets
            // lastTextAlignment. Finding the true last entry this way depends on keys running 1..N
            // with no gaps.
            for (int count = 2; count <= maxSubTextCount; ++count)
            {
                if (firstLineCreatedSubTexts.TryGetValue(count, out var subText))
                {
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
            // The null-conditional clears let Destroy run again without throwing after the tables
            // are set to null.
            firstLineSubTextWeights?.Clear();
            firstLineSubTextWeights = null;
            firstLineSubTextHorizontalAlignments?.Clear();
            firstLineSubTextHorizontalAlignments = null;
            firstLineCreatedSubTexts?.Clear();
            firstLineCreatedSubTexts = null;
        }
    }
}
