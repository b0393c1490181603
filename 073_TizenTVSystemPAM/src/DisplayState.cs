namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// whether the manager shows a picture
    /// </summary>
    public enum DisplayState
    {
        HideState,
        ShowState,
    }
}
