using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A scroll bar a list shows its position on: a track with a thumb of ThumbSize that sits at CurrentValue
    /// within MinValue..MaxValue (the thumb's left edge moves over the track less the thumb).
    /// </summary>
    public class ScrollBar : View
    {
        private readonly View thumb = new View();
        private uint minValue;
        private uint maxValue;
        private uint currentValue;

        public ScrollBar()
        {
            Add(thumb);
        }

        /// <summary>The size of the thumb.</summary>
        public Size ThumbSize
        {
            get
            {
                return thumb.Size;
            }
            set
            {
                thumb.Size = value;
                PlaceThumb();
            }
        }

        public uint MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                minValue = value;
                PlaceThumb();
            }
        }

        public uint MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
                PlaceThumb();
            }
        }

        public uint CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                currentValue = value;
                PlaceThumb();
            }
        }

        private void PlaceThumb()
        {
            float ratio = maxValue > minValue ? (float)((double)currentValue - minValue) / (maxValue - minValue) : 0;
            ratio = ratio < 0 ? 0 : (ratio > 1 ? 1 : ratio);
            thumb.PositionX = (SizeWidth - thumb.SizeWidth) * ratio;
        }
    }
}
