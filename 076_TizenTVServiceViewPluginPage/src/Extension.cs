/*
 * Plain property holder named after the button and subtitle keys of UI-extension JSON.
 */
namespace Tizen.TV.Service.ViewPlugin.Page
{
    class Extension
    {
        public string btn_text { get; set; }
        public bool support_marker { get; set; }
        public string subtitle_tts { get; set; }
    }
}
