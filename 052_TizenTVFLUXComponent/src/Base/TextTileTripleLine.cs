using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A text tile of three lines: the main text, then two lines of sub texts (the first line's
    /// "SubText1-1", "SubText1-2", the second line's "SubText2-1" elements of its preset).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextTileTripleLine : TextTileBase
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TextTileTripleLine(string preset, bool enableUIPlate = true) : base(preset, enableUIPlate)
        {
        }

        private string GetSubText(string elementName)
        {
            return (GetElement(elementName) as TextBox)?.Text;
        }

        private void SetSubText(string elementName, string value)
        {
            if (GetElement(elementName) is TextBox subText)
            {
                subText.Text = value;
            }
        }

        /// <summary>Properties of the sub texts by name (those each takes).</summary>
        public Dictionary<string, object> SubText1_1PropertyMap
        {
            set => SetPropertyToPart(GetElement("SubText1-1") as TextBox, value);
        }

        public Dictionary<string, object> SubText1_2PropertyMap
        {
            set => SetPropertyToPart(GetElement("SubText1-2") as TextBox, value);
        }

        public Dictionary<string, object> SubText2_1PropertyMap
        {
            set => SetPropertyToPart(GetElement("SubText2-1") as TextBox, value);
        }

        /// <summary>The first sub text of the first sub line.</summary>
        public string SubText1_1
        {
            get => GetSubText("SubText1-1");
            set => SetSubText("SubText1-1", value);
        }

        /// <summary>The second sub text of the first sub line.</summary>
        public string SubText1_2
        {
            get => GetSubText("SubText1-2");
            set => SetSubText("SubText1-2", value);
        }

        /// <summary>The first sub text of the second sub line.</summary>
        public string SubText2_1
        {
            get => GetSubText("SubText2-1");
            set => SetSubText("SubText2-1", value);
        }
    }
}
