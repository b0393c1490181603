namespace Tizen.TV.Service.SourceList
{
    /// <summary>
    /// A class that contains information of the sources detected.
    /// </summary>
    public class SourceItem
    {
        /// <summary>
        /// SourceItem constructor.
        /// </summary>
        /// <param name="sourceType">Type of Source</param>
        /// <param name="editName">edit name of the source</param>
        /// <param name="detectedName">name of detected source</param>
        /// <param name="iconPath">icon path</param>
        /// <param name="uniqueKey">unique key of source</param>
        /// <param name="connectionState">connect state</param>
        /// <param name="powerState">power state</param>
        /// <param name="mbrActivityIndex">1 based UI MBR Index</param>
        public SourceItem(int sourceType, string editName, string detectedName, string iconPath, string uniqueKey, bool connectionState, int powerState, int mbrActivityIndex)
        {
            // Public constructor: the launcher icon paths, settingMethod and editState stay at
            // their defaults (null and 0).
            this.sourceType = sourceType;
            this.editName = editName;
            this.detectedName = detectedName;
            this.iconPath = iconPath;
            this.uniqueKey = uniqueKey;
            this.connectionState = connectionState;
            this.powerState = powerState;
            this.mbrActivityIndex = mbrActivityIndex;
        }
        /// <summary>
        /// Leaves settingMethod and editState at 0.
        /// </summary>
        internal SourceItem(int sourceType, string editName, string detectedName, string iconPath, string uniqueKey, bool connectionState, int powerState, int mbrActivityIndex, string launcherFocusedIconPath, string launcherUnfocusedIconPath)
        {
            this.sourceType = sourceType;
            this.editName = editName;
            this.detectedName = detectedName;
            this.iconPath = iconPath;
            this.uniqueKey = uniqueKey;
            this.connectionState = connectionState;
            this.powerState = powerState;
            this.mbrActivityIndex = mbrActivityIndex;
            this.launcherFocusedIconPath = launcherFocusedIconPath;
            this.launcherUnfocusedIconPath = launcherUnfocusedIconPath;
        }
        /// <summary>
        /// Same as the launcher overload, and also sets settingMethod; editState stays 0.
        /// </summary>
        internal SourceItem(int sourceType, string editName, string detectedName, string iconPath, string uniqueKey, bool connectionState, int powerState, int mbrActivityIndex, int settingMethod, string launcherFocusedIconPath, string launcherUnfocusedIconPath)
        {
            this.sourceType = sourceType;
            this.editName = editName;
            this.detectedName = detectedName;
            this.iconPath = iconPath;
            this.uniqueKey = uniqueKey;
            this.connectionState = connectionState;
            this.powerState = powerState;
            this.mbrActivityIndex = mbrActivityIndex;
            this.launcherFocusedIconPath = launcherFocusedIconPath;
            this.launcherUnfocusedIconPath = launcherUnfocusedIconPath;
            this.settingMethod = settingMethod;
        }
        /// <summary>
        /// Full overload, used by SourceItemConverter so every field read from JSON reaches the
        /// item.
        /// </summary>
        internal SourceItem(int sourceType, string editName, string detectedName, string iconPath, string uniqueKey, bool connectionState, int powerState, int mbrActivityIndex, int settingMethod, string launcherFocusedIconPath, string launcherUnfocusedIconPath, int editState)
        {
            this.sourceType = sourceType;
            this.editName = editName;
            this.detectedName = detectedName;
            this.iconPath = iconPath;
            this.uniqueKey = uniqueKey;
            this.connectionState = connectionState;
            this.powerState = powerState;
            this.mbrActivityIndex = mbrActivityIndex;
            this.launcherFocusedIconPath = launcherFocusedIconPath;
            this.launcherUnfocusedIconPath = launcherUnfocusedIconPath;
            this.settingMethod = settingMethod;
            this.editState = editState;
        }
        /// <summary>
        /// source type.
        /// </summary>
        public int sourceType { get; }
        /// <summary>
        /// edit name of source
        /// </summary>
        public string editName { get; set; }
        /// <summary>
        /// detected name of source
        /// </summary>
        public string detectedName { get; set; }
        /// <summary>
        /// icon path of source
        /// </summary>
        public string iconPath { get; }
        /// <summary>
        /// unique key of source
        /// </summary>
        public string uniqueKey { get; }
        /// <summary>
        /// connect state of source
        /// </summary>
        public bool connectionState { get; }
        /// <summary>
        /// power state of source
        /// </summary>
        public int powerState { get; }
        /// <summary>
        /// 1 based ui mbr index
        /// </summary>
        public int mbrActivityIndex { get; }
        /// <summary>
        /// launcher focused icon path of source
        /// </summary>
        public string launcherFocusedIconPath { get; }
        /// <summary>
        /// launcher unfocused icon path of source
        /// </summary>
        public string launcherUnfocusedIconPath { get; }
        /// <summary>
        /// source connection setting method
        /// </summary>
        public int settingMethod { get; }
        /// <summary>
        /// ui edit state
        /// </summary>
        public int editState { get; }

    }
}
