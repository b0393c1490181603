/*
 * The card used by all three tiles. The constructor looks up the elements that the registered
 * preset created under the shared names, and the properties write straight into those elements.
 * Dispose releases the elements before the base card.
 */
using Tizen.TV.FLUX.Component;
using Tizen.NUI;

namespace Tizen.TV.Service.ViewPlugin
{
    class EPGTileCard : RoundedCard
    {
        TextBox maintext = null;
        ImageBox mainImage = null;
        ImageBox iconImage = null;
        private string genreId = "";

        /// <summary>
        /// Each tile's CreateCard registers the preset name just before it calls this constructor.
        /// </summary>
        public EPGTileCard(string preset, bool isUIPlateSharing = true) : base(preset, isUIPlateSharing, 2)
        {
            maintext = GetElement(Const.ELEMENT_MAIN_TEXT) as TextBox;
            mainImage = GetElement(Const.ELEMENT_MAIN_IMAGE) as ImageBox;
            iconImage = GetElement(Const.ELEMENT_ICON_IMAGE) as ImageBox;
        }

        protected override void Dispose(DisposeTypes type)
        {
            // Release your own resources here
            maintext?.Dispose();
            maintext = null;
            iconImage?.Dispose();
            iconImage = null;
            mainImage?.Dispose();
            mainImage = null;

            // Call the base class Dispose(DisposeTypes) to release base classes
            base.Dispose(type);
        }

        /// <summary>
        /// The getters return null when an element is missing or already disposed, and the setters
        /// write through to the element.
        /// </summary>
        public string ImageUrl { get => mainImage?.ResourceUrl; set => mainImage.ResourceUrl = value; }
        public string ImageUrlIcon { get => iconImage?.ResourceUrl; set => iconImage.ResourceUrl = value; }
        public string MainText { get => maintext?.Text; set => maintext.Text = value; }
        /// <summary>
        /// Starts empty, but becomes null when an update's JSON has no genre_id key.
        /// </summary>
        public string GenreId { get => genreId; set => genreId = value; }
    }
}
