namespace Tizen.TV.NUI
{
    /// <summary>
    /// Enumeration for the direction of specifying align
    /// </summary>
    /// <remarks>
    /// <since_tizen> 7 </since_tizen>
    /// </remarks>
    public enum Orientation
    {
        /// <summary>
        /// Horizontal direction
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        Hortizontal, 

        /// <summary>
        /// Vertical direction
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        Vertical, 
    }

    /// <summary>
    /// Enumeration for the position to specify align
    /// </summary>
    /// <since_tizen> 7 </since_tizen>
    public enum Dock
    {
        /// <summary>
        /// Left
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        Left, 

        /// <summary>
        /// Top
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        Top, 

        /// <summary>
        /// Right
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        Right, 

        /// <summary>
        /// Botton
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        Bottom, 
    }

    /// <summary>
    ///  Enumeration for enlarge type.
    /// </summary>
    /// <since_tizen> 7 </since_tizen>
    public enum EnlargeType
    {
        /// <summary>
        /// Enlarge all
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        All, 

        /// <summary>
        /// Enlarge text only
        /// </summary>
        /// <since_tizen> 7 </since_tizen>
        TextOnly,
    }
}
