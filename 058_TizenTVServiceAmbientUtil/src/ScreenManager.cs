namespace Tizen.TV.Service.Ambient.Util
{
    /// <summary>
    /// a class to access to TV System Feature (such as lux sensor)
    /// </summary>
    public static class ScreenManager
    {
        /// <summary>
        /// set Lux Limit for AI Picture
        /// </summary>
        /// <param name="value"></param>
        public static int SetLuxLimit(int value)
        {
            int ret = Tizen.TV.System.Screen.ScreenAPI.ScreenManagerSetLuxLimit(value);
            Log.Error(DEFINE.COMMON.LOG_TAG, "value : " + value.ToString() + " ret : " + ret.ToString());
            return ret;
        }
    }
}
