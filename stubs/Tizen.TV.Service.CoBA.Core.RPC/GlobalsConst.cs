// Stand-in for the window-manager RPC provider's constants (Tizen.TV.Service.CoBA.Core.RPC.WMGR.Provider.GlobalsConst).
namespace Tizen.TV.Service.CoBA.Core.RPC.WMGR.Provider
{
    public static class GlobalsConst
    {
        // The first screen markers the home's other callers write and read (010's NUIApp, 034, 065).
        public const string FIRSTSCREEN_DONE_TRIGGER = "/tmp/firstscreen_done";
        public const string FIRSTSCREEN_READY_TRIGGER = "/tmp/firstscreen_ready";
        // The home's own package.
        public const string PACKAGE_NAME = "com.quavilor.tv.csfs";
        // No file gives these: this build's names.
        public const string PACKAGE_NAME_BUILTIN_WEB = "com.quavilor.tv.builtin-web";
        public const string AOV_APP_ID = "com.quavilor.tv.aov";
        public const string BP_OPERATION_MAIN = "http://tizen.org/appcontrol/operation/main";
    }
}
