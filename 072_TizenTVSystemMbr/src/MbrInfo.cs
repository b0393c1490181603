/*
 * Plain data holders that Mbr fills from the native layer's JSON. ActivityInfo holds an activity
 * count plus fixed slots of ActivityInfoUnit, and each unit holds one activity's fields and two
 * key-support maps.
 */
namespace Tizen.TV.System.Mbr
{
    public class ActivityInfoUnit
    {
        public MbrActivityIndex activityIndex { get; set; }
        public MbrActivityMode activityMode { get; set; }
        public int videoSource { get; set; }
        public string activityName { get; set; }
        public MbrDeviceType firstDeviceType { get; set; }
        public string firstBrand { get; set; }
        public MbrDeviceType secondDeviceType { get; set; }
        public string secondBrand { get; set; }
        public string codesetForFirst { get; set; }
        public string codesetForSecond { get; set; }
        public int firstMBRSettingMethod { get; set; }
        public int secondMBRSettingMethod { get; set; }
        /// <summary>
        /// Sized 80 to match the fixed loop in Mbr.JsonStringParse, which writes entries 0 through
        /// 79 of both maps.
        /// </summary>
        public bool[] supportedKeyMapForFirst = new bool[80];
        public bool[] supportedKeyMapForSecond = new bool[80];
    }
    public class ActivityInfo
    {
        public int activityNumber { get; set; }
        /// <summary>
        /// Mbr fills only the first activityNumber slots, so the slots after them stay null.
        /// </summary>
        public ActivityInfoUnit[] activityInfoUnit = new ActivityInfoUnit[8];
    }
}
