using System;
using System.Collections.Generic;
using System.Linq;

using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.Common
{
	/// <summary>
	/// Apps open on the TV are grouped by chunks of activity enclosing their times on the 
	/// screen and categorized in stacks called tasks. Tasks on the TV form a recents list
	/// that can be accessed by the user to revisit previously open apps and this list 
	/// holds all the information about apps upon transition from one app to another.
	/// </summary>
	public sealed class CommonApp
	{
		/// <summary>
		/// Whether the app is in the foreground or NOT
		/// </summary>
		/// <param name="appId">The id of the intended app.</param>
		/// <returns>The intended app stays on the foreground</returns>
		public static bool IsForeground(string appId)
		{
			FSPrivilegeUtil.PrivilegeChecker();

			// The check time is refreshed only by a call that refetched the recent list, so the
			// cached list and foreground app expire 100000 time units after that refetch.
			bool refreshed = (FSLogger.CurrentTime() - checkTime) > 100000;
			bool isForeground = _IsForeground(appId);
			if (refreshed)
			{
				checkTime = FSLogger.CurrentTime();
			}
			return isForeground;
		}

		/// <summary>
		/// This is internal function for IsForeground
		/// Whether the app is in the foreground or NOT
		/// </summary>
		/// <param name="appId">The id of the intended app.</param>
		/// <returns>The intended app stays on the foreground</returns>
		private static bool _IsForeground(string appId)
		{
			// Refetching the recent list is skipped while the last check is younger than 100000
			// units of FSLogger.CurrentTime.
			if( ( FSLogger.CurrentTime() -checkTime) > 100000 ){
				using(new CheckTime("GetRecentApplication", "_IsForeground")){
					lock(autolock){
						try{
							// On failure the previous list stays in place and the method falls
							// through to the cached checks below.
							recentApplicationsInfo = ApplicationManager.GetRecentApplications();
							if(recentApplicationsInfo == null)
							{
								FSLogger.DebugC("GetRecentApplications is null", null, null, null, null, null, null, null, null, null); //CallerMethodName("_IsForeground")]
								return false;
							}
							foreach (RecentApplicationInfo recentApp in recentApplicationsInfo)
							{
								FSLogger.DebugC("   Check Foreground : %s1", recentApp.ApplicationId); //CallerMethodName("_IsForeground")]
							}
						}
						catch (Exception e){
							FSLogger.Error(e); //CallerMethodName("_IsForeground")]
						}
					}
				}
			}

			// A cached answer is used only while it is fresh and non-empty; a stale one is cleared
			// so the running-context query below runs again.
			if(((FSLogger.CurrentTime() -checkTime) < 100000) && !string.IsNullOrEmpty(foregroundApp) )
			{
				bool ret = (foregroundApp == appId);
				FSLogger.DebugC(" IsForeground App:%s1, currentApp:%s2, ret:%s3", foregroundApp, appId, ret?"T":"F", null, null, null, null, null, null, null); //CallerMethodName("_IsForeground")]
				return ret;
			}
			else
			{
				foregroundApp = "";
			}

			lock(autolock){
				// An app missing from the recent list is reported as not foreground without
				// building a running context.
				RecentApplicationInfo tfRecentApp = recentApplicationsInfo?.FirstOrDefault(data => data.ApplicationId.Equals(appId));
				if(tfRecentApp == null)
				{
					FSLogger.DebugC(" App /%s1/ is not found in RecentApp", appId, null, null, null, null, null, null, null, null, null); //CallerMethodName("_IsForeground")]
					return false;
				}
			}

			try {
				// Building a running context for an app that is not running throws, and the throw
				// is logged and treated as not foreground.
				using(new CheckTime("IsForeground", true, "_IsForeground")){
					using(var appRunningContext = new ApplicationRunningContext(appId)){
						FSLogger.DebugC("##IsForeground : %s1 %s2", appId, FSLogger.GetEnumName(appRunningContext.State), null, null, null, null, null, null, null); //CallerMethodName("_IsForeground")]

						if(appRunningContext.State == ApplicationRunningContext.AppState.Foreground)
						{
							// Only a positive answer is cached; a background result leaves
							// foregroundApp empty, so the next call asks again.
							foregroundApp = appId;
							return true;
						}
					}
				}
			}
			catch (Exception e)
			{
				FSLogger.DebugC("##IsForeground : %s1 is not running : %s2", appId, e.Message, null, null, null, null, null, null, null); //CallerMethodName("_IsForeground")]
			}

			return false;
		}

		/// <summary>
		/// Whether the app is already runnning or NOT.
		/// </summary>
		/// <param name="appId">The id of the intended app.</param>
		/// <returns>Whether the given app is currently running or not.</returns>
		public static bool IsRunning(string appId)
		{
			FSPrivilegeUtil.PrivilegeChecker();

			try {
				using(new CheckDeadlock("IsRunning", "IsRunning")){

					FSLogger.DebugC("appId: %s1", appId); //CallerMethodName("IsRunning")]
					// An invalid or empty id raises ArgumentException, which is logged at debug
					// level and read as not running.
					if (ApplicationManager.IsRunning(appId))
					{
						FSLogger.DebugC("[%s1] is already running!", appId); //CallerMethodName("IsRunning")]
						return true;
					}
				}
			}
			catch (ArgumentException e) {
				FSLogger.DebugC("ArgumentException: %s1", e.Message); //CallerMethodName("IsRunning")]
			}
			catch (Exception e) {
				FSLogger.Exception(e); //CallerMethodName("IsRunning")]
			}
			return false;
		}

		/// <summary>
		/// Whether the app is already installed or NOT.
		/// </summary>
		/// <param name="appId">The id of the intended app.</param>
		/// <returns>Whether the app is already installed or NOT.</returns>
		public static bool IsInstalled(string appId)
		{
			FSPrivilegeUtil.PrivilegeChecker();

			bool ret = false;
			try {
				using(new CheckDeadlock("IsInstalled", "IsInstalled")){
					ApplicationInfo appInfo = ApplicationManager.GetInstalledApplication(appId);
					if (appInfo != null)
					{
						ret = true;
						// The info object is needed only for the null test, so it is released at
						// once.
						appInfo.Dispose();
					}
				}
			}
			catch (Exception e) {
				FSLogger.Error(e); //CallerMethodName("IsInstalled")]
			}

			FSLogger.InfoC("  [%s1] - Installed:%s2", appId, (ret?"T":"F"), null, null, null, null, null, null, null); //CallerMethodName("IsInstalled")]
			return ret;
		}

		/// <summary>
		/// Shared state for IsForeground; the recent list is read and written only under autolock.
		/// </summary>
		private static string foregroundApp = "";
		private static long checkTime = 0;
		private static IEnumerable<RecentApplicationInfo> recentApplicationsInfo = null;
		private static object autolock = new object();
	}
}
