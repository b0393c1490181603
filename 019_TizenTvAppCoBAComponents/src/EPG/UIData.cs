/*
 * Holds settable, nullable string properties, a JSON object and an integer index, with no logic of
 * its own.
 */
using System.Text.Json.Nodes;
namespace Tizen.Tv.App.CoBA.Components.EPG
{
    class UIData
    {
        public string? title { get; set; }
        public string? type { get; set; }
        public string? focused_icon { get; set; }
        public string? focused_bg_icon { get; set; }
        public string? genre_id { get; set; }
        public JsonObject? extension { get; set; }
        /// <summary>
        /// Defaults to zero when never set, since it is not nullable.
        /// </summary>
        public int index { get; set; }
    }
}
