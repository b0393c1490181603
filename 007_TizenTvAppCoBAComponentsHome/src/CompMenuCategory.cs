using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Cache to filter components in CompMenuCategory
    /// </summary>
    public class CompMenuCategoryCache : ComponentCache
    {
        public CompMenuCategoryCache()
        { }

        /// <summary>
        /// Menu Category Filter
        /// </summary>
        /// <param name="items">component id array</param>
        /// <returns></returns>
        public override bool GetItems(out string[] items)
        {
            var itemList = new List<string>();
            // The order of these IDs is the order of the array returned to the cache.
            itemList.Add("d/topmenu"); // component whose id starts with d/
            itemList.Add("s/source"); // component whose id starts with s/
            itemList.Add("s/setting"); // component whose id starts with s/
            itemList.Add("s/exit"); // component whose id starts with s/
            itemList.Add("d/demo"); // component whose id starts with d/

            // The filter always returns true and always yields the same five IDs. It never returns
            // an empty list.
            items = itemList.ToArray();
            return true;
        }
    }

    // Element of menu category
    public class CompMenuCategoryElement : Element
    {
        public CompMenuCategoryElement(Entity parent, string json = null)
            : base(parent, json)
        { }

        /// <summary>
        /// Update UI Json
        /// </summary>
        public override void Update()
        {
            var json = new Dictionary<string, object>() {
                { "title", ResourceTab.Text(ResourceTab.TextType.MENU) },
                { "focused_icon", ResourceTab.Image(ResourceTab.ImageType.SIDEBAR_MENU_ICON) },
                { "type", "SysMultiLayer" },
                { "keep_view", true }
            };
            // The color table reuses the media category's resource, so both categories share one
            // color table.
            var extension = new Dictionary<string, object>() {
                { "bp_id", "com.quavilor.tv.home.sidebar" },
                { "arrow_url", ResourceTab.Image(ResourceTab.ImageType.BG_ARROW_ICON) },
                { "color_table", ResourceTab.Image(ResourceTab.ImageType.MEDIA_COLOR_TABLE) },
                { "full_mode", FSSystemProperty.IsEdenProfile },
                { "menu_colorchip", "CC_Home_Option" },
                { "preloading", true },
                { "sync_range", 6 }
            };
            json.Add("extension", extension);
            UIJson = JsonMap.Serialize(json);
        }
    }
}
