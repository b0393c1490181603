// Stand-in for the TV's UI configuration library (Tizen.TV.UIFW.UIConfig.ResourceUtility): the path of a package's or the platform's common resource file.
using Tizen.Applications;

namespace Tizen.TV.UIFW.UIConfig
{
    public static class ResourceUtility
    {
        /// <summary>
        /// The sizes a common resource comes in. No file shows how a size selects a file: the stand-in has one
        /// folder for all sizes.
        /// </summary>
        public enum ResourceSizes
        {
            High,
            Small,
            Size1,
            FHD,
        }

        /// <summary>Whether the FLUX framework's resources are in use; kept as set.</summary>
        public static bool IsFlux { get; set; }

        /// <summary>Whether the high-contrast resources are in use; kept as set.</summary>
        public static bool IsHighContrast { get; set; }

        /// <summary>Whether the 4K (scale 2) resources are in use; kept as set.</summary>
        public static bool IsHighDimension { get; set; }

        /// <summary>A file of a package's shared/res folder (packages folder of the package-manager stand-in).</summary>
        public static string GetResourcePath(string packageId, string fileName)
        {
            string root = "";
            try
            {
                root = PackageManager.GetPackage(packageId).RootPath;
            }
            catch (global::System.ArgumentException)
            {
            }
            return root + "/shared/res/" + fileName;
        }

        /// <summary>
        /// A common resource of the platform: under the folder TV_COMMON_RESOURCES_DIR names, else
        /// /usr/share/resources/image (the folder 044 names for the platform's loading images).
        /// </summary>
        public static string GetCommonResourcePath(string name, ResourceSizes size = ResourceSizes.High)
        {
            string dir = global::System.Environment.GetEnvironmentVariable("TV_COMMON_RESOURCES_DIR");
            return (string.IsNullOrEmpty(dir) ? "/usr/share/resources/image" : dir) + "/" + name;
        }

        /// <summary>A service's icon among the common resources: the folder of its tag under them.</summary>
        public static string GetCommonServiceResourcePath(string serviceTag, string iconName)
        {
            return GetCommonResourcePath(serviceTag + "/" + iconName);
        }
    }
}
