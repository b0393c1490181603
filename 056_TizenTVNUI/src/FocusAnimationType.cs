namespace Tizen.TV.NUI
{
    /// <summary>
    /// Focus animation kinds; Elastic is the only one, so it is also the default value.
    /// </summary>
    public enum FocusAnimationType
    {
        Elastic,
    }
}
