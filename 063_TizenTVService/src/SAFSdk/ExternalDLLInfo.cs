/*
 * Holds one plugin descriptor: owning app, plugin kind, module key, library file name, its
 * location and class name, each starting as an empty string.
 */
namespace Tizen.TV.Service.SAFSdk
{
    public class ExternalDLLInfo
    {
        public string appID;

        public string dlltype;

        public string moduleName;

        public string libName;

        public string libPath;

        public string className;

        public ExternalDLLInfo()
        {
            appID = "";
            dlltype = "";
            moduleName = "";
            libName = "";
            libPath = "";
            className = "";
        }
    }
}
