/*
 * Holds package-wide constants and resolves the package root path lazily through the package
 * manager.
 */
using Tizen.TV.Service.CoBA.Common;
using Package = Tizen.Applications.Package;
using PackageManager = Tizen.Applications.PackageManager;

namespace Tizen.Tv.App.CoBA.Components.HomeNotification {
	public static class Globals {
		public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.home-notification";
		static string basePath = null;
		public static string BASE_PATH {
			get {
				// If the package is not found, basePath stays null, so the lookup repeats on the
				// next access.
				if(basePath == null){
					Package package = PackageManager.GetPackage(PACKAGE_ID);
					basePath = package?.RootPath;
					FSLogger.DebugC("[%s1] Base Path : [%s2]", s1: PACKAGE_ID, s2: basePath);
				}
				return basePath;
			}
		}
		/// <summary>
		/// Static initializers run in textual order, so PACKAGE_ID is set before this reads
		/// BASE_PATH. The value is computed only once.
		/// </summary>
		public static readonly string SHARED_LIB_PATH =  BASE_PATH + "/shared/res/";
		public static readonly string RESOURCE_LOGIC_DLL = "ResourceHomeNotification.dll";
	}
}
