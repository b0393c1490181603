/*
 * Builds a two-line text tile variant with a main image at "1-2-2" and a first-line row of up to
 * five sub texts. The constructor registers empty tree slots for SubText2 to SubText5 and seeds
 * the tables the base class reads: a map of created sub texts, starting with SubText1 under key 1,
 * and per-count weight lists. UpdateCreatedOptionalSubTextAlign gives every created extra sub text
 * one alignment, chosen by UI direction. Destroy drops both tables after the base teardown.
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
    /// The class that includes the Data and UI of the Text Tile Preset "2x2 [2 line] Static Mode 02".
    /// </summary>
    public class CTextTileDoubleLine02 : TextTileDoubleLinePresetBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CTextTileDoubleLine02() : base()
        {
            // Main image & Sub texts
            AddToElementTree("1-2-2", null, MAINIMAGE);
            if (SubText1 != null)
            {
                // A weight of 3 matches the first entry of the two- and three-item weight lists
                // below.
                SubText1.LayoutParam.Weight = 3;
            }

            // These names must be set before SubText2 to SubText5 are first read, because the base
            // getters pass them to CreateSubText.
            SubText2ElementName = "SubText2";
            SubText3ElementName = "SubText3";
            SubText4ElementName = "SubText4";
            SubText5ElementName = "SubText5";
            AddToElementTree("1-2-3-2-2", null, SubText2ElementName);
            AddToElementTree("1-2-3-2-3", null, SubText3ElementName);
            AddToElementTree("1-2-3-2-4", null, SubText4ElementName);
            AddToElementTree("1-2-3-2-5", null, SubText5ElementName);

            // Only SubText1 is present, under key 1, so the count is 1 and the align loop runs no
            // iterations until a key 2 exists.
            firstLineCreatedSubTexts = new Dictionary<int, TextBox>()
            {
                { 1, SubText1 }
            };
            // Keyed by how many sub texts are shown, with one weight per sub text; each list sums
            // to 10, e.g. 3 and 7 for two, or 3, 3 and 4 for three.
            firstLineSubTextWeights = new Dictionary<int, List<int>>()
            {
                { 2, new List<int>() { 3, 7 } },
                { 3, new List<int>() { 3, 3, 4 } },
                { 4, new List<int>() { 2, 2, 3, 3 } },
                { 5, new List<int>() { 2, 2, 2, 2, 2 } }
            };
        }

        internal override void UpdateCreatedOptionalSubTextAlign(UIDirection uiDirection)
        {
            TizenHorizontalAlignment alignment = TizenHorizontalAlignment.Begin;

            // When the direction does not keep original settings, the extra sub texts flip from
            // Begin to End.
            if (false == Utility.NeedKeepOriginalSettings(uiDirection))
            {
                alignment = TizenHorizontalAlignment.End;
            }

            var maxSubTextCount = firstLineCreatedSubTexts.Count;
            // Starts at 2 so SubText1 keeps its own alignment. With keys 1, 2 and 3 the count is
            // 3, so keys 2 and 3 are set. Walking up to Count reaches every entry only when keys
            // run 1..N without gaps.
            for (int count = 2; count <= maxSubTextCount; ++count)
            {
                if (firstLineCreatedSubTexts.TryGetValue(count, out var subText))
                {
                    subText.HorizontalAlign = alignment;
                }
            }
        }

        internal override void Destroy()
        {
            base.Destroy();
            // The null-conditional calls keep a repeated Destroy from throwing once the tables are
            // already null.
            firstLineSubTextWeights?.Clear();
            firstLineSubTextWeights = null;
            firstLineCreatedSubTexts?.Clear();
            firstLineCreatedSubTexts = null;
        }
    }
}
