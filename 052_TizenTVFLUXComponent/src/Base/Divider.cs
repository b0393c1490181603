using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A divider: a line across the component's width, drawn as a main line over a sub line of one pixel each (theme
    /// colours "MainColor" and "SubColor").
    /// </summary>
    public class Divider : Component
    {
        private const string MainThemeColor = "MainColor";
        private const string SubThemeColor = "SubColor";
        private readonly View mainLine = new View() { Name = "MainLine" };
        private readonly View subLine = new View() { Name = "SubLine" };

        public Divider(string preset) : base(preset)
        {
            Focusable = false;
            Add(mainLine);
            Add(subLine);
            UpdateLayout();
        }

        /// <summary>The main line's colour.</summary>
        public Color MainColor
        {
            get => mainLine.BackgroundColor;
            set => mainLine.BackgroundColor = value;
        }

        /// <summary>The sub line's colour.</summary>
        public Color SubColor
        {
            get => subLine.BackgroundColor;
            set => subLine.BackgroundColor = value;
        }

        public override void UpdateLayout()
        {
            base.UpdateLayout();
            mainLine.SizeWidth = SizeWidth;
            mainLine.SizeHeight = 1;
            subLine.SizeWidth = SizeWidth;
            subLine.SizeHeight = 1;
            subLine.PositionY = 1;
        }

        public override bool SetColorByPropertyInternal(string property, Color color)
        {
            switch (property)
            {
                case MainThemeColor:
                    MainColor = color;
                    return true;
                case SubThemeColor:
                    SubColor = color;
                    return true;
                default:
                    return base.SetColorByPropertyInternal(property, color);
            }
        }

        /// <summary>The colour chip (by name) of the main line.</summary>
        public string MainColorChip
        {
            get => ThemeColor[MainThemeColor].ColorChip;
            set => ThemeColor[MainThemeColor].ColorChip = value;
        }

        /// <summary>The colour chip (by name) of the sub line.</summary>
        public string SubColorChip
        {
            get => ThemeColor[SubThemeColor].ColorChip;
            set => ThemeColor[SubThemeColor].ColorChip = value;
        }

        /// <summary>The space around the lines, in units (kept).</summary>
        public Extents UnitPadding { get; set; } = new Extents(0, 0, 0, 0);
    }
}
