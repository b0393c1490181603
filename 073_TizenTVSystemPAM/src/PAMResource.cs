namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// display plane a picture can be shown on
    /// </summary>
    public enum PAMResource
    {
        MainScaler,
        SubScaler,
        Graphics,
    }
}
