using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// A setting tile as the list shows it: its entity, the UI JSON of its current element and of each element, and
    /// where its tile stands in the list.
    /// </summary>
    internal class EntityData
    {
        public Entity entity;
        /// <summary>The UI JSON of the entity's current element.</summary>
        public UIData currentData;
        /// <summary>The index of the current element among the entity's elements.</summary>
        public int currentIndex;
        /// <summary>The UI JSON of each element, in the entity's order.</summary>
        public List<UIData> UiDataList;
        public int itemIndex = -1;
        public int groupIndex = -1;

        public EntityData(Entity entity)
        {
            this.entity = entity;
            Refresh();
        }

        /// <summary>Reads the elements' UI JSON again (after the entity was updated).</summary>
        public void Refresh()
        {
            UiDataList = new List<UIData>();
            currentIndex = 0;
            currentData = null;
            Element[] elements = entity?.Elements;
            for (int i = 0; elements != null && i < elements.Length; i++)
            {
                UIData data = UIData.Parse(elements[i]?.UIJson);
                UiDataList.Add(data);
                if (elements[i] != null && elements[i] == entity.CurrentElement)
                {
                    currentIndex = i;
                    currentData = data;
                }
            }
            if (currentData == null)
            {
                currentData = entity?.CurrentElement != null ? UIData.Parse(entity.CurrentElement.UIJson) : (UiDataList.Count > 0 ? UiDataList[0] : null);
            }
        }
    }

    /// <summary>
    /// The UI JSON of a setting tile's element (the keys 044's tiles write: title, subtitle, icons, type, separator and
    /// the extension).
    /// </summary>
    internal class UIData
    {
        public string title { get; set; }
        public string subtitle { get; set; }
        public string focused_icon { get; set; }
        public string unfocused_icon { get; set; }
        public string type { get; set; }
        public bool item_separator { get; set; }
        public UIExtension extension { get; set; }

        public class UIExtension
        {
            public bool dim { get; set; }
            public bool animation_support { get; set; }
            public int focused_icon_animation_count { get; set; }
            public int focused_icon_animation_start_index { get; set; }
            public int focused_icon_animation_end_index { get; set; }
            public int unfocused_icon_index { get; set; }
            public bool support_marker { get; set; }
            public string subtitle_tts { get; set; }
        }

        /// <summary>The element's UI JSON read; null when it has none or it does not parse.</summary>
        public static UIData Parse(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<UIData>(json);
            }
            catch (JsonException e)
            {
                CommLogger.Error($"UI JSON does not parse: {e.Message}");
                return null;
            }
        }
    }
}
