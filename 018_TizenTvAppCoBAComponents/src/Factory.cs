using System;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Applications;
using CompHomeNotification = Tizen.Tv.App.CoBA.Components.HomeNotification.CompHomeNotification;
using Globals = Tizen.Tv.App.CoBA.Components.HomeNotification.Globals;
using System.Runtime.Loader;
using Tizen.Tv.App.CoBA.Components.HomeNotification;

namespace Tizen.Tv.App.CoBA.Components {
	/// <summary>
	/// Registers the home notification tile and loads its resource assembly once per factory
	/// instance.
	/// </summary>
	public class Factory : IComponentFactory {
		private bool flagLoadResource = false;
		private void LoadResources(){
			// A successful load is never repeated; a failed load leaves the flag false so the next
			// GetComponents call tries again.
			if(flagLoadResource == true){
				return;
			}
			// 해당 DLL 파일을 사전에 Load 해두어야 Json Binder 에서 Resource dll을 정상적으로 찾기게 됨.
			try {
				string basePath = Globals.SHARED_LIB_PATH;
				// The resource DLL must be loaded into the default context before the JSON binder
				// looks up resource types, or the lookup fails.
				AssemblyLoadContext.Default.LoadFromAssemblyPath(basePath + Globals.RESOURCE_LOGIC_DLL);
				flagLoadResource = true;
			} catch (Exception ex) {
				FSLogger.Error(ex);
			}
		}
		public bool GetComponents(ref ComponentVersionManager cvm){
			FSLogger.DebugC("Sample GetComponents");
			// ClassId가 다를 경우 다른 기능을 하는 Tile
			cvm.Add (CompHomeNotification.CLASS_ID, new ComponentAgent (CompHomeNotification.Alloc, 2));
			LoadResources ();
			return true;
		}
	}
}
