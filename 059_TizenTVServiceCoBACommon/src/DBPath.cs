/*
 * Builds the database file path once under DB.PATH_DATA and debug-logs it on every read.
 */
using Tizen.Applications;


namespace Tizen.TV.Service.CoBA.Common
{
    class DBPath : Singleton<DBPath>
    {
        static string _path = DB.PATH_DATA + "/coba.db";
        public static string Path
        {
            get
            {
                FSLogger.DebugC(_path);
                return _path;
            }
        }
    }
}
