/*
 * Holds one entity's UI fields, deserialized by VPViewBase.GetUIData from the element's UIJson.
 * Keys that are absent keep the null or zero initializers shown here.
 */
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using System.Text.Json;

namespace Tizen.TV.Service.ViewPlugin
{
    class UIData
    {
        public string stored_id { get; set; } = null;
        public string title { get; set; } = null;
        public string subtitle { get; set; } = null;
        public string subtitle2 { get; set; } = null;
        public string title_icon { get; set; } = null;
        public string focused_icon { get; set; } = null;
        public string unfocused_icon { get; set; } = null;
        public string focused_bg_icon { get; set; } = null;
        public string unfocused_bg_icon { get; set; } = null;
        /// <summary>
        /// Declared as object, this holds a JsonElement, and GetHomeExtension parses it a second
        /// time from its ToString text.
        /// </summary>
        public object extension { get; set; } = null;
        public int image_height { get; set; } = 0;
        public int image_width { get; set; } = 0;
    }
}
