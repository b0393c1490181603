using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a text tile: a root ("1") holding the info area ("1-2"), which holds the selection control
    /// ("1-2-1"), the main image ("1-2-2"), the main info area of texts ("1-2-3") and the component area ("1-2-4").
    /// Elements registered empty (the main image, sub texts, progress bar, component area) are made on first use.
    /// </summary>
    public class TextTilePreset : PresetBase
    {
        /// <summary>The element names of the main image and the progress bar.</summary>
        internal const string MAINIMAGE = "MainImage";
        internal const string PROGRESSBAR = "ProgressBar";

        internal Layout RootLayout = null;
        internal Layout InfoArea = null;
        internal Layout MainInfoArea = null;
        internal TextBox MainText = null;

        /// <summary>The tile's size in units and its main image's and main text's size.</summary>
        internal int TextTileDefaultSizeWidth = 0;
        internal int TextTileDefaultSizeHeight = 0;
        internal int MainImageUnitSizeWidth = 0;
        internal int MainImageUnitSizeHeight = 0;
        internal int MainTextHeight = 5;

        /// <summary>Whether sub texts are made only when they are first used.</summary>
        internal bool EnableSubTextCreateOnDemand = false;

        /// <summary>The first line's sub texts made so far by position (1-based), their weights and alignments by sub text count.</summary>
        internal Dictionary<int, TextBox> firstLineCreatedSubTexts = new Dictionary<int, TextBox>();
        internal Dictionary<int, List<int>> firstLineSubTextWeights = null;
        internal Dictionary<int, List<HorizontalAlignment>> firstLineSubTextHorizontalAlignments = null;

        private TextBox subText1;
        private ImageBox mainImage;
        private ProgressBarWide progressBar;
        private Component componentArea;

        public TextTilePreset() : base()
        {
            RootLayout = new Layout(LayoutTypes.Frame) { Name = "RootLayout" };
            AddToElementTree("1", RootLayout, "RootLayout");

            InfoArea = new Layout(LayoutTypes.FlexH) { Name = "InfoArea" };
            InfoArea.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            InfoArea.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            InfoArea.LayoutParam.ItemGap = 1;
            InfoArea.LayoutParam.Align = Aligns.LeftCenter;
            AddToElementTree("1-2", InfoArea, "InfoArea");

            MainInfoArea = new Layout(LayoutTypes.FlexV) { Name = "MainInfoArea" };
            MainInfoArea.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            MainInfoArea.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            MainInfoArea.LayoutParam.Align = Aligns.LeftCenter;
            AddToElementTree("1-2-3", MainInfoArea, "MainInfoArea");
        }

        /// <summary>The first sub text, made (where the preset has a place for it) on first use.</summary>
        internal TextBox SubText1
        {
            get
            {
                if (subText1 == null && GetElementId("SubText1") is string id)
                {
                    subText1 = CreateSubText("SubText1");
                    AddToElementTree(id, subText1, "SubText1");
                    firstLineCreatedSubTexts[1] = subText1;
                }
                return subText1;
            }
            set
            {
                subText1 = value;
            }
        }

        /// <summary>The first sub text as it is (null while not made).</summary>
        internal TextBox SubText1Obj => subText1;

        /// <summary>The main image, made (where the preset has a place for it) on first use.</summary>
        internal ImageBox MainImage
        {
            get
            {
                if (mainImage == null && GetElementId(MAINIMAGE) is string id)
                {
                    mainImage = new ImageBox() { Name = MAINIMAGE };
                    mainImage.UnitSizeWidth = MainImageUnitSizeWidth;
                    mainImage.UnitSizeHeight = MainImageUnitSizeHeight;
                    AddToElementTree(id, mainImage, MAINIMAGE);
                }
                return mainImage;
            }
        }

        /// <summary>The main image as it is (null while not made).</summary>
        internal ImageBox MainImageObj => mainImage;

        internal ImageBox GetMainImage()
        {
            return mainImage;
        }

        /// <summary>The progress bar, made (where the preset has a place for it) on first use.</summary>
        internal ProgressBarWide ProgressBar
        {
            get
            {
                if (progressBar == null && GetElementId(PROGRESSBAR) is string id)
                {
                    progressBar = new ProgressBarWide() { Name = PROGRESSBAR };
                    progressBar.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    AddToElementTree(id, progressBar, PROGRESSBAR);
                }
                return progressBar;
            }
        }

        /// <summary>The progress bar as it is (null while not made).</summary>
        internal ProgressBarWide ProgressBarObj => progressBar;

        /// <summary>The area for a component inside the tile, made (where the preset has a place for it) on first use.</summary>
        internal Component ComponentArea
        {
            get
            {
                if (componentArea == null && GetElementId("ComponentArea") is string id)
                {
                    componentArea = CreateComponentArea("ComponentArea");
                    AddToElementTree(id, componentArea, "ComponentArea");
                }
                return componentArea;
            }
        }

        internal Component GetComponentArea()
        {
            return componentArea;
        }

        /// <summary>The selection controls a tile may hold.</summary>
        internal CheckBox CheckBox => GetElement("CheckBox") as CheckBox;

        internal Component Radio => GetElement("Radio") as Component;

        internal Component Switch => GetElement("Switch") as Component;

        /// <summary>Makes the check box a tile asks for by name, first in the info area ("1-2-1").</summary>
        internal void CreateCheckBox()
        {
            if (CheckBox == null && InfoArea != null)
            {
                AddToElementTree("1-2-1", new CheckBox() { UnitSizeWidth = 5, UnitSizeHeight = 5 }, "CheckBox");
                CheckBox.LowerToBottom();
            }
        }

        /// <summary>A sub text (not yet placed).</summary>
        internal TextBox CreateSubText(string name)
        {
            var subText = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info180", Constant.T20, HorizontalAlignment.Begin);
            subText.Name = name;
            subText.UnitSizeHeight = 4;
            subText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            return subText;
        }

        /// <summary>A sub text placed in a layout under the next free id of that layout.</summary>
        internal TextBox CreateSubText(Layout layout, string name)
        {
            var subText = CreateSubText(name);
            string layoutId = null;
            foreach (var pair in elements)
            {
                if (pair.Value == layout)
                {
                    layoutId = pair.Key;
                    break;
                }
            }
            string id = GetElementId(name);
            if (id == null && layoutId != null)
            {
                id = layoutId + "-" + (layout.ChildCount + 1);
            }
            if (id != null)
            {
                AddToElementTree(id, subText, name);
            }
            if (subText.GetParent() == null)
            {
                layout?.Add(subText);
            }
            return subText;
        }

        /// <summary>Adds an element to the element of its parent id (when it has no parent yet).</summary>
        internal void AddToParent(ComponentBase element)
        {
            if (element == null || element.GetParent() != null)
            {
                return;
            }
            foreach (var pair in elements)
            {
                if (pair.Value == element)
                {
                    int last = pair.Key.LastIndexOf('-');
                    if (last > 0 && elements.TryGetValue(pair.Key.Substring(0, last), out ComponentBase parent) && parent != null)
                    {
                        parent.Add(element);
                    }
                    return;
                }
            }
        }

        /// <summary>Aligns the texts for a UI direction: the main text, the first sub text, all texts, the optional sub texts.</summary>
        internal virtual void UpdateMainText(UIDirection UIDirection)
        {
        }

        internal virtual void UpdateSubText1(UIDirection UIDirection)
        {
        }

        internal virtual void UpdateTextAlign(UIDirection uiDirection)
        {
            if (MainText != null)
            {
                UpdateMainText(uiDirection);
            }
            if (subText1 != null)
            {
                UpdateSubText1(uiDirection);
            }
        }

        internal virtual void UpdateCreatedOptionalSubTextAlign(UIDirection uiDirection)
        {
        }

        internal override void Destroy()
        {
            base.Destroy();
            RootLayout = null;
            InfoArea = null;
            MainInfoArea = null;
            MainText = null;
            subText1 = null;
            mainImage = null;
            progressBar = null;
            componentArea = null;
            firstLineCreatedSubTexts?.Clear();
        }
    }
}
