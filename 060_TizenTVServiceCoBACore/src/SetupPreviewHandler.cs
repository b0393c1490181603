/*
 * Loads an optional setup-preview plugin for an installed web app and forwards calls to it through
 * reflection. The constructor looks up the app by store id or app id, and a plugin counts as
 * present only when its metadata value is exactly "true" and a package root path is found.
 * LoadSetupPreview then loads SetupPreview.dll from that package, creates an instance of the type
 * named "SetupPreview", and indexes its public methods by name. The four public methods look up
 * their target by position in methodNames. If loading failed, they log the error and return a
 * default value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.Core
{
	internal sealed class SetupPreviewHandler : ISetupPreview
	{
		public bool HasSetupPreview { get; private set; } = false;
		private string storeId = null;
		private string metadataValue = null;
		private string setupPreviewPkgRootPath = null;

		private readonly string SETUP_PREVIEW_METADATA_KEY = "http://developer.quavilor.com/tizen/metadata/support-fs-setup-preview";
		private readonly string SETUP_PREVIEW_TYPE = "SetupPreview";

		/// <summary>
		/// The order is fixed: indexes 0 to 3 are used by NeedToShowSetupPreview, UIData,
		/// ActionData and SetRefreshCallback in that order.
		/// </summary>
		private readonly List<string> methodNames = new List<string>()
		{
			"NeedToShowSetupPreview",
			"UIData",
			"ActionData",
			"SetRefreshCallback"
		};
		private Dictionary<string, MethodInfo> methods = null;
		private object realObject = null;

		public SetupPreviewHandler(string id, WebAppSetup.WebAppType type)
		{
			using (new CheckTime("SetupPreviewHandler:" + id))
			{
				storeId = id;
				if (type == WebAppSetup.WebAppType.StoreId)
				{
					CheckSetupPreviewMetadata(storeId);
				}
				else if (type == WebAppSetup.WebAppType.AppId)
				{
					CheckSetupPreviewMetadataByAppId(storeId);
				}
				else
				{
					FSLogger.Exception(new Exception("Unknown type"));
				}
				// The metadata check may already have set HasSetupPreview to true, but the load
				// result replaces it, so the property is true only when the plugin instance was
				// actually created.
				HasSetupPreview = LoadSetupPreview();
			}
		}

		~SetupPreviewHandler()
		{
			methods = null;
			realObject = null;
		}

		private void CheckSetupPreviewMetadataByAppId(string appid)
		{
			try
			{
				var info = Singleton<WebAppCommon>.GetInstance().GetInstalledApplication(appid);
				// Any exception during the lookup is caught below and leaves HasSetupPreview
				// false, and so does a null info.
				metadataValue = info?.Metadata[SETUP_PREVIEW_METADATA_KEY];
				if (metadataValue == "true")
				{
					HasSetupPreview = true;
					FSLogger.DebugC("[%s1] includes [%s2]", appid, metadataValue);
					setupPreviewPkgRootPath = PackageManagerAgent.GetInstance().Path(info.PackageId);
					FSLogger.DebugC("ROOT path: %s1", setupPreviewPkgRootPath);
				}
			}
			catch (Exception e)
			{
				FSLogger.DebugC("no data this service %s1: %s2", appid, e.Message);
			}
		}

		private bool CheckSetupPreviewMetadata(string storeId)
		{
			try
			{
				var info = Singleton<WebAppCommon>.GetInstance().GetInstalledApplicationByStoreId(storeId);
				metadataValue = info?.Metadata[SETUP_PREVIEW_METADATA_KEY];
				if (metadataValue == "true")
				{
					HasSetupPreview = true;
					FSLogger.DebugC("[%s1] includes [%s2]", storeId, metadataValue);
					setupPreviewPkgRootPath = PackageManagerAgent.GetInstance().Path(info.PackageId);
					FSLogger.DebugC("ROOT path: %s1", setupPreviewPkgRootPath);
					return true;
				}
			}
			catch (Exception e)
			{
				FSLogger.DebugC("no data this service %s1: %s2", storeId, e.Message);
			}
			return false;
		}

		private bool LoadSetupPreview()
		{
			// All three values come from the metadata check, so this fails when the check failed
			// or the app had no "true" flag.
			if (true != HasSetupPreview || string.IsNullOrEmpty(metadataValue) || string.IsNullOrEmpty(setupPreviewPkgRootPath))
			{
				FSLogger.DebugC("%s1 Invalid SetupPreview data, %s2, %s3, %s4",
								storeId, HasSetupPreview ? "T" : "F", metadataValue, setupPreviewPkgRootPath);
				return false;
			}
			try
			{
				var libDllPath = setupPreviewPkgRootPath + "/shared/res/SetupPreview.dll";
				methods = new Dictionary<string, MethodInfo>();
				realObject = AssemblyLoader.CreateByName(libDllPath, SETUP_PREVIEW_TYPE);
				// The dictionary is keyed by name alone, so two public methods with the same name
				// make Add throw; the catch then clears both fields and loading reports false.
				foreach (MethodInfo info in realObject.GetType().GetMethods())
				{
					methods.Add(info.Name, info);
				}
				return true;
			}
			catch (Exception e)
			{
				FSLogger.ErrorC("Exception  %s1: %s2", storeId, e.Message);
				methods = null;
				realObject = null;
			}
			return false;
		}

		public bool NeedToShowSetupPreview()
		{
			bool needToShow = false;
			try
			{
				if (null == methods)
				{
					throw new NullReferenceException("  " + storeId + " no method info");
				}
				FSLogger.DebugC("%s1", methodNames[0]);
				object result = methods[methodNames[0]].Invoke(realObject, null);
				// A null result counts as false, and so does a missing method or a failed invoke,
				// because the catch leaves needToShow at its initial value.
				needToShow = result != null ? (bool)result : false;
				FSLogger.DebugC("Result: %s1  [%s2]", storeId, needToShow ?"T":"F");
			}
			catch (Exception e)
			{
				FSLogger.ErrorC("MESSAGE  %s1:%s2", storeId, e.Message);
			}
			return needToShow;
		}

		public void UIData(out Dictionary<string, string> uiData)
		{
			try
			{
				if (null == methods)
				{
					throw new NullReferenceException("no method info");
				}
				object[] arguments = new object[1];
				// Invoke writes the plugin's out value back into arguments[0], which is why the
				// array is read after the call.
				methods[methodNames[1]].Invoke(realObject, arguments);
				uiData = (Dictionary<string, string>)arguments[0];
				// A null dictionary from the plugin makes this loop throw, and the catch then
				// returns an empty dictionary.
				foreach (var kvp in uiData)
				{
					FSLogger.DebugC("  [%s1 : %s2]", kvp.Key, kvp.Value);
				}
			}
			catch (Exception e)
			{
				FSLogger.Error(e);
				uiData = new Dictionary<string, string>();
			}
		}

		public void ActionData(out string actionType, out string application, out Dictionary<string, string> payload)
		{
			try
			{
				if (null == methods)
				{
					throw new NullReferenceException("no method info");
				}
				// The three slots receive the plugin's out values in the order actionType,
				// application, payload.
				object[] arguments = new object[3];
				methods[methodNames[2]].Invoke(realObject, arguments);
				actionType = (string)arguments[0];
				application = (string)arguments[1];
				payload = (Dictionary<string, string>)arguments[2];
				FSLogger.DebugC("  ActionType: [%s1]", actionType);
				FSLogger.DebugC("  Application to Launch: [%s1]", application);
				// If payload is null, this loop throws and the catch sets all three outputs to
				// null, even when actionType and application were read.
				foreach (var kvp in payload)
				{
					FSLogger.DebugC("  [%s1 : %s2]", kvp.Key, kvp.Value);
				}
			}
			catch (Exception e)
			{
				FSLogger.Error(e);
				actionType = null;
				application = null;
				payload = null;
			}
		}

		public void SetRefreshCallback(Action callback)
		{
			try
			{
				if (null == methods)
				{
					throw new NullReferenceException("no method info");
				}
				FSLogger.DebugC("");
				object[] args = { callback };
				// The callback is passed on as is, and failures are only logged, so the caller is
				// not told whether registration succeeded.
				methods[methodNames[3]].Invoke(realObject, args);
			}
			catch (Exception e)
			{
				FSLogger.Error(e);
			}
		}
	}
}
