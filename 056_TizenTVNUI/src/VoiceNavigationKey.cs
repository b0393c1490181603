namespace Tizen.TV.NUI
{
    /// <summary>
    /// Enumeration for voice navigation key
    /// </summary>
    /// <since_tizen> 7 </since_tizen>
    public enum VoiceNavigationKey
    {
        /// <summary>
        /// Move to previous left item
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        Left,

        /// <summary>
        /// Move to next right item
        /// </summary>
        /// <since_tizen> 7 </since_tizen>          
        Right,

        /// <summary>
        /// Move to upper item
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        Up,

        /// <summary>
        /// Move to lower item
        /// </summary>
        /// <since_tizen> 7 </since_tizen>         
        Down,

        /// <summary>
        /// Move to previous item
        /// </summary>
        /// <since_tizen> 7 </since_tizen>       
        Previous,

        /// <summary>
        /// Move to next item
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        Next,

        /// <summary>
        /// Move to first
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        MoveToFirst,

        /// <summary>
        /// Move to last
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        MoveToLast,

        /// <summary>
        /// Select UI control
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        Select,

        /// <summary>
        /// Select Nth item
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        SelectNth,

        /// <summary>
        /// Page to left
        /// </summary>
        /// <since_tizen> 7 </since_tizen>         
        PageLeft,

        /// <summary>
        /// Page to right
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        PageRight,

        /// <summary>
        /// Page to up
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        PageUp,
        
        /// <summary>
        /// Page to down
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        PageDown,

        /// <summary>
        /// Page to previous
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        PreviousPage,

        /// <summary>        
        /// Page to Next
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        NextPage,

        /// <summary>
        /// Move left by N
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        MoveLeftByN,

        /// <summary>
        /// Move right by N
        /// </summary>
        /// <since_tizen> 7 </since_tizen>          
        MoveRightByN,

        /// <summary>
        /// Move up by N
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        MoveUpByN,

        /// <summary>
        /// Move down by N
        /// </summary>
        /// <since_tizen> 7 </since_tizen>        
        MoveDownByN,

        /// <summary>
        /// Move to Nth item
        /// </summary>
        /// <since_tizen> 7 </since_tizen>       
        MoveToNth
    }
}
