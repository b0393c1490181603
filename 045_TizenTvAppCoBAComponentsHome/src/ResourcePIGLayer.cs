/*
 * Builds the JSON for a home preview layer header and resolves its localized title strings.
 * GeneratePreviewLayer serializes a "Layer" UIJsonNoExtension holding the title and separator
 * flag, and returns null for null input.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class UIDataPreviewLayer
    {
        public string titleText = null;
        public bool useSeperator = true;
    }

    public static class ResourcePIGLayer
    {
        public enum TextType
        {
            None = 0,
            OnNow,
            Recent,
            RecommendForYou
        }

        /// <summary>
        /// None and unknown values return null, unlike the other Text helpers, which return an
        /// empty string.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.OnNow:

                    return ResourceHelper.Text("COM_TV_SID_ON_NOW");

                case TextType.Recent:
                    return ResourceHelper.Text("TV_SID_UNIVERSAL_RECENT_KR_USE");

                case TextType.RecommendForYou:
                    return ResourceHelper.Text("COM_TV_SID_EDEN_RECOMMENDED_FOR_YOU");
            }

            return null;
        }

        public static string GeneratePreviewLayer(UIDataPreviewLayer layerData)
        {
            if (layerData == null)
            {
                return null;
            }

            UIJsonNoExtension json = new UIJsonNoExtension("Layer");
            json.title = layerData.titleText;
            // useSeperator defaults to true in UIDataPreviewLayer, so separators appear unless a
            // caller clears it.
            json.item_separator = layerData.useSeperator;

            return json.ToJson();
        }
    }
}
