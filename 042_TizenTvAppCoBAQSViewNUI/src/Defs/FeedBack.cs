namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>The focus sound of a tile. No file names the sound or the player the TV uses for it: it is logged.</summary>
    internal static class FeedBack
    {
        public static void PlayFocusSound()
        {
            CommLogger.Info("[FEEDBACK] focus sound");
        }
    }
}
