namespace Tizen.TV.Graphics.Avatar
{
    /// <summary>
    /// The part of the avatar its container shows.
    /// </summary>
    public enum FocusAreas
    {
        FullBody,
        UpperBody,
        Face,
    }
}
