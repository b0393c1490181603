namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>The popups' image files under the resource images folder (names no file gives: this build's).</summary>
    internal static class ImgDef
    {
        public const string m_cec_volume_m = "m_cec_volume_m.png";
        public const string m_popup_dtv_48 = "m_popup_dtv_48.png";
        public const string m_popup_watch_tv_48 = "m_popup_watch_tv_48.png";
    }
}
