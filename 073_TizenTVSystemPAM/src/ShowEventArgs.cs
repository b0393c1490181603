using System;

namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// result of an engine's Show
    /// </summary>
    public class ShowEventArgs : EventArgs
    {
        /// <summary>
        /// true when nothing new was shown (the engine already showed that picture)
        /// </summary>
        public bool skipped;

        public ShowEventArgs(bool skipped)
        {
            this.skipped = skipped;
        }
    }
}
