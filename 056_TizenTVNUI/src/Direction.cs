namespace Tizen.TV.NUI
{
    /// <summary>
    /// Direction enumeration for focus changes event notification
    /// </summary>
    /// <since_tizen> 7 </since_tizen>
    public enum Direction
    {
        /// <summary>
        /// Up Direction
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        Up,

        /// <summary>
        /// Down Direction
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        Down,

        /// <summary>
        /// Left Direction
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        Left,

        /// <summary>
        /// Right Direction
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        Right
    }
}
