using System;

namespace Tizen.TV.Service.Settings
{
    /// <summary>
    /// This class provides the getter functions of the obtained data when SettingsBlockedMenuListChanged is fired.
    /// </summary>
    public class SettingsBlockedMenuListEventArgs : EventArgs
    {
        /// <summary>
        /// Sets the status of SettingsBlockedMenu(Enable / Disable)
        /// </summary>
        public SettingsBlockedMenuListType Status
        {
            // Set from the raw native status integer by a cast, so a status outside the two enum
            // members still arrives here as an unnamed value.
            get;
            internal set;
        }

        /// <summary>
        /// Sets the list of menu ids for which the event needs to be registered
        /// </summary>
        public string[] MenuIDList
        {
            // Built by splitting the JSON array text on commas, so each entry keeps its JSON
            // quotes and any spaces after a comma.
            get;
            internal set;
        }
    }
}
