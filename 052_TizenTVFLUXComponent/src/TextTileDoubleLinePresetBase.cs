/*
 * Provides the shared skeleton for two-line text tiles: a single-line main text above a horizontal
 * sub-text row, plus progress bar, component and additional-info slots registered in an element
 * tree by path strings. The constructor sets default sizes and then builds one of two trees; the
 * Mode 04 tree nests text, sub texts and progress bar inside a vertical text column. SubText2 to
 * SubText5 are built on first read into the shared row, using element names that derived presets
 * set. UpdateTextAlign runs the base alignment and then the virtual hook for extra sub texts,
 * which does nothing here. Destroy drops the cached boxes and the row.
 */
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
    /// It's the base class of Text Tile Preset that has two lines.
    /// </summary>
    public class TextTileDoubleLinePresetBase : TextTilePreset
    {
        /// <summary>
        /// Backing fields for the lazy SubText2 to SubText5 getters; null means the box has not
        /// been built yet.
        /// </summary>
        internal TextBox subText2;
        internal TextBox subText3;
        internal TextBox subText4;
        internal TextBox subText5;

        /// <summary>
        /// The horizontal row that every extra sub text is created into; each getter passes it to
        /// CreateSubText.
        /// </summary>
        internal Layout subTextLayout;

        /// <summary>
        /// These stay empty until a derived constructor sets them; a getter read before that passes
        /// an empty name to CreateSubText.
        /// </summary>
        internal string SubText2ElementName = string.Empty;
        internal string SubText3ElementName = string.Empty;
        internal string SubText4ElementName = string.Empty;
        internal string SubText5ElementName = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public TextTileDoubleLinePresetBase() : base()
        {
            // Data comes first so the default tile height and main-image size are set before the
            // tree is built.
            InitializeData();
            InitializeUIElement();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isDoubleLine04">whether the preset is "Static Mode 04"</param>
        public TextTileDoubleLinePresetBase(bool isDoubleLine04) : base()
        {
            InitializeData();
            // Passing true selects the Mode 04 tree; the parameterless constructor uses the
            // default of false.
            InitializeUIElement(isDoubleLine04);
        }

        internal TextBox SubText2
        {
            get
            {
                // The box is built on the first read and cached; every later read returns the same
                // box.
                if (subText2 == null)
                {
                    subText2 = CreateSubText(subTextLayout, SubText2ElementName);
                }

                return subText2;
            }
        }

        internal TextBox SubText3
        {
            get
            {
                // Follows the same lazy pattern as SubText2, using SubText3ElementName.
                if (subText3 == null)
                {
                    subText3 = CreateSubText(subTextLayout, SubText3ElementName);
                }

                return subText3;
            }
        }

        internal TextBox SubText4
        {
            get
            {
                // Follows the same lazy pattern, using SubText4ElementName.
                if (subText4 == null)
                {
                    subText4 = CreateSubText(subTextLayout, SubText4ElementName);
                }

                return subText4;
            }
        }

        internal TextBox SubText5
        {
            get
            {
                // Follows the same lazy pattern, using SubText5ElementName.
                if (subText5 == null)
                {
                    subText5 = CreateSubText(subTextLayout, SubText5ElementName);
                }

                return subText5;
            }
        }

        internal override void Destroy()
        {
            // Base teardown runs first; the cached boxes and the row reference are dropped
            // afterwards.
            base.Destroy();

            subText2 = null;
            subText3 = null;
            subText4 = null;
            subText5 = null;
            subTextLayout = null;
        }

        internal override void UpdateTextAlign(UIDirection uiDirection)
        {
            base.UpdateTextAlign(uiDirection);

            // Virtual dispatch runs the derived preset's hook, so the extra sub texts it has
            // created are realigned after the base has aligned the shared texts.
            UpdateCreatedOptionalSubTextAlign(uiDirection);
        }

        internal override void UpdateMainText(UIDirection uiDirection)
        {
            // Begin when the direction keeps original settings, End otherwise; derived presets
            // that do not override this method follow the same rule.
            if (true == Utility.NeedKeepOriginalSettings(uiDirection))
            {
                MainText.HorizontalAlign = TizenHorizontalAlignment.Begin;
            }
            else
            {
                MainText.HorizontalAlign = TizenHorizontalAlignment.End;
            }
        }

        internal override void UpdateCreatedOptionalSubTextAlign(UIDirection uiDirection)
        {
            // There are no extra sub texts to align at this level; derived presets override this
            // hook.
            return;
        }

        private void InitializeData()
        {
            // Sets a tile height of 16 units and a 9 by 9 main image.
            TextTileDefaultSizeHeight = 16;
            MainImageUnitSizeWidth = 9;
            MainImageUnitSizeHeight = 9;
        }

        private void InitializeUIElement(bool isDoubleLine04 = false)
        {
            if (!isDoubleLine04)
            {
                // Default tree: main text at "1-2-3-1", sub-text row at "1-2-3-2" and progress bar
                // at "1-2-3-3", so the derived SubText2 to SubText5 paths start with "1-2-3-2".
                MainText = CreateMainText();
                // InfoArea
                AddToElementTree("1-2-3-1", MainText, "MainText");

                subTextLayout = CreateSubTextArea();
                // The same row is registered at one path under two names, SubTextLayout and
                // SubTextArea.
                AddToElementTree("1-2-3-2", subTextLayout, "SubTextLayout");
                AddToElementTree("1-2-3-2", subTextLayout, "SubTextArea");
                // SubText1's slot is registered empty first, then again with the created box at
                // the same path.
                AddToElementTree("1-2-3-2-1", null, "SubText1");
                SubText1 = CreateSubText("SubText1");
                AddToElementTree("1-2-3-2-1", SubText1, "SubText1");
                // ComponentArea and AdditionalInfo share one path inside the sub-text row.
                AddToElementTree("1-2-3-2-3", null, "ComponentArea");
                AddToElementTree("1-2-3-2-3", null, "AdditionalInfo");

                // ProgressInfo
                AddToElementTree("1-2-3-3", null, PROGRESSBAR);
                AddToElementTree("1-2-3-3", null, "ProgressInfo");
            }
            else
            {
                // Override infoarea to text & sub-text are attached successively in textlayout.
                if (MainInfoArea != null)
                {
                    // Sets a gap of 1 between the text column and the other items in MainInfoArea;
                    // the Mode 04 preset then makes that area a horizontal row.
                    MainInfoArea.LayoutParam.ItemGap = 1;
                }

                // Textarea
                var textLayout = new Layout(LayoutTypes.FlexV);
                // Width is Shared rather than FillToParent, and a gap of zero stacks the main text
                // directly on the sub-text row.
                textLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
                textLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                textLayout.LayoutParam.ItemGap = 0;
                textLayout.LayoutParam.Align = Aligns.LeftCenter;
                AddToElementTree("1-2-3-1", textLayout, "TextAreaLayout");

                // Each path below has one more level than in the default branch, because the text
                // column takes "1-2-3-1".
                MainText = CreateMainText();
                AddToElementTree("1-2-3-1-1", MainText, "MainText");

                subTextLayout = CreateSubTextArea();
                AddToElementTree("1-2-3-1-2", subTextLayout, "SubTextLayout");
                AddToElementTree("1-2-3-1-2", subTextLayout, "SubTextArea");
                AddToElementTree("1-2-3-1-2-1", null, "SubText1");
                SubText1 = CreateSubText("SubText1");
                AddToElementTree("1-2-3-1-2-1", SubText1, "SubText1");

                // ProgressInfo
                AddToElementTree("1-2-3-1-3", null, PROGRESSBAR);
                AddToElementTree("1-2-3-1-3", null, "ProgressInfo");

                // The component area moves up to "1-2-3-2", beside the text column instead of
                // inside the sub-text row.
                AddToElementTree("1-2-3-2", null, "ComponentArea");
                AddToElementTree("1-2-3-2", null, "AdditionalInfo");
            }
        }

        private TextBox CreateMainText()
        {
            var MainText = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T28, TizenHorizontalAlignment.Begin);
            // Width follows the parent and height comes from MainTextHeight; the Basic and Focused
            // states use different text weights, 600 and 700.
            MainText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            MainText.UnitSizeHeight = MainTextHeight;
            MainText.OverflowOption = 4;
            MainText.State.ChangeStatePropertyValueInternal(Basic, "TextWeight", "QuavilorOneUI_600");
            MainText.State.ChangeStatePropertyValueInternal(Focused, "TextWeight", "QuavilorOneUI_700");
            return MainText;
        }

        private Layout CreateSubTextArea()
        {
            // A horizontal flex row with a fixed height of 4 units, a gap of 1 between sub texts
            // and rearranging turned off.
            var subTextLayout = new Layout(LayoutTypes.FlexH);
            subTextLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            subTextLayout.UnitSizeHeight = 4;
            subTextLayout.LayoutParam.ItemGap = 1;
            subTextLayout.LayoutParam.Align = Aligns.Center;
            subTextLayout.LayoutParam.Rearrange = RearrangeRules.Off;

            return subTextLayout;
        }
    }
}
