// Stand-in for the TV's UI configuration library (Tizen.TV.UIFW.UIConfig.ResourceUtility): the path of a package's
// resource file, under the package's shared/res folder (packages folder of the package-manager stand-in).
using Tizen.Applications;

namespace Tizen.TV.UIFW.UIConfig
{
    public static class ResourceUtility
    {
        public static string GetResourcePath(string packageId, string fileName)
        {
            string root = PackageManager.GetPackage(packageId)?.RootPath;
            return (root ?? "") + "/shared/res/" + fileName;
        }
    }
}
