/*
 * Holds the launcher dictionary key and the KPI service name that the EPG components share.
 */
namespace Tizen.Tv.App.CoBA.Components.EPG
{
    public static class Const
    {
        public static readonly string EPG_LAUNCHER = "epg_launcher";

        public static readonly string KPI_SERVICE_NAME = "24_smarthub";
    }
}
