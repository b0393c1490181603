namespace Tizen.TV.Service.CoBA.Core
{
	using global::System.Diagnostics;
	using global::System.Linq;
	using global::System.Collections.Generic;

	using Tizen.Applications;
	using Tizen.TV.Service.CoBA.Common;

	/// <summary>
	/// Facade over one static PreviewManagerDBST shared by all instances. The backend is created
	/// with the first instance and destroyed when the reference count falls back to zero.
	/// </summary>
	public sealed class PreviewManager
	{
		private static PreviewManagerDBST singleton = null;
		private static int referenceCount = 0;
		private static readonly object autolock = new object();
		/// <summary>
		/// Holds component ids registered through UpdateMediaList. CheckInMedia looks ids up here,
		/// and the list itself is the lock object.
		/// </summary>
		private static List<string> mediaChildList = new global::System.Collections.Generic.List<string>();
		
		/// <summary>
		/// Public static flag that this class never reads.
		/// </summary>
		public static bool UseCache = true;

		public PreviewManager()
		{
			lock(autolock)
			{
				referenceCount++;

				// The first instance also creates the static GetInstance instance, which raises
				// referenceCount to 2. Because that instance stays referenced, the count cannot
				// drop back to zero, so the backend stays alive after the first instance is
				// collected. The recursive construction works because C# lock is reentrant on the
				// same thread.
				if (referenceCount == 1)
				{
					singleton = new PreviewManagerDBST();
					singleton.Create();
					PreviewManager.GetInstance();
				}

				FSLogger.Debug("PreviewManager Constructor Ref:" + referenceCount);
			}
		}

		/// <summary>
		/// Runs on the finalizer thread. Destroy is reached only when referenceCount goes back to
		/// zero.
		/// </summary>
		~PreviewManager()
		{
			lock(autolock)
			{
				referenceCount--;
				FSLogger.Debug("PreviewManager Destructor Ref:" + referenceCount);

				if (referenceCount == 0)
				{
					singleton.Destroy();
					singleton = null;
				}
			}
		}

		/// <summary>
		/// GetInstance Singleton Pattern Usage
		/// </summary>
		private static PreviewManager instance = null;
		/// <summary>
		/// The null check is not locked. It is also entered from inside the constructor while
		/// instance is still null, and the nested constructor assigns instance first, after which
		/// the outer call returns that same object.
		/// </summary>
		public static PreviewManager GetInstance()
		{
			if(instance == null)
			{
				instance = new PreviewManager();
			}

			return instance;
		}

		/// <summary>
        /// By using it, component will be not preloaded for fast controlled
        /// Clear all the preloaded component
        /// </summary>
		public static void Clear()
		{
			FSLogger.Debug();
			singleton?.Clear();
		}

		/// <summary>
		/// Enables synchronization with CoBAContent Cahce.
		/// </summary>
		public static void EnableSync()
		{
			FSLogger.Debug();

			PreviewManagerDBST.ContentDBSync = true;
			singleton?.StartListen();
		}

		/// <summary>
		/// Disables synchronization with CoBAContent DB.
		/// </summary>
		public static void DisableSync()
		{
			FSLogger.Debug();
			
			singleton?.StopListen();
			PreviewManagerDBST.ContentDBSync = false;
		}

		/// <summary>
		/// Sets the component of the store id.
		/// When save is true, component is stored in db. (auto save)
		/// </summary>
		public void Set(string id, string values, bool save)
		{
			FSLogger.Debug("id:" + id + ", values:" + values);
			singleton.Set(id, values, save);
		}
		
		/// <summary>
		/// Adds key/value attributes to the component of the store id.
		/// When save is true, component is stored in db. (auto save)
		/// </summary>
		public void Set(string id, string key, string value, bool save = true)
		{
			FSLogger.Debug("id:" + id + ", key:" + key + ", value:" + value);
			singleton.Set(id, key, value, save);
		}
		
		/// <summary>
		/// Sets component of the store id including childs.
		/// When save is true, component is stored in db. (auto save)
		/// </summary>
		public bool SetChilds(string id, List<string> childs, bool save)
		{
			FSLogger.Debug("SetChlids:" + id);
			return singleton.SetChilds(id, childs, save);
		}
		
		/// <summary>
		/// Gets the value of the key for the store id.
		/// </summary>
		public bool Get(string id, string key, ref string value)
		{
			return singleton.Get(id, key, ref value);
		}
		
		/// <summary>
		/// Gets the component of the store id. (order by childs)
		/// </summary>
		public string Data(string id)
		{
			FSLogger.Debug("Data:" + id);
			return singleton.Data(id);
		}
		
		/// <summary>
		/// Gets the component of the store id.
		/// </summary>
		public string DataWithPreloading(string id)
		{
			FSLogger.Debug("DataWithPreloading:" + id);
			return singleton.Data(id);
		}

		/// <summary>
		/// Gets the childs list of the store id. (order by childs)
		/// </summary>
		public string[] Childs(string id)
		{
			FSLogger.Debug("Childs:" + id);
			return singleton.Childs(id);
		}
		
		/// <summary>
		/// Save in db all component.
		/// </summary>
		public void Save()
		{
			FSLogger.Debug();
			singleton.SaveForce();
		}
		
		/// <summary>
		/// Remove from db, cache and memory components of the store id including childs.
		/// When save is true, remove occured in db.
		/// </summary>
		public void Remove(string id, bool save)
		{
			singleton.Remove(id, save);
		}
		
		/// <summary>
		/// Update the component of the store id. (save db)
		/// </summary>
		public void Update(string id)
		{
			FSLogger.Debug("API Update" + id);
			singleton.Update(id);
		}
		
		/// <summary>
		/// Registers contents status listener for storeId.
		/// For all changes -> monitor = "*"
		/// For only meta change -> monitor = "meta"
		/// For only preview change -> monitor = "preview"
		/// Only contents status listener is registered, you can also receive content meta change and preview change.
		/// </summary>
		public void RegisterContentStatusListener(IContentStatusListener handler, string monitor)
		{
			singleton.RegisterContentStatusListener(handler, monitor);
		}
		
		/// <summary>
		/// Unregisters contents status listener for storeId.
		/// </summary>
		public void UnregisterContentStatusListener(IContentStatusListener handler, string monitor)
		{
			singleton.UnregisterContentStatusListener(handler, monitor);
		}
		
		/// <summary>
		/// Notify the id to client(OTHERS)
		/// </summary>
		public void Notify(string id)
		{
			singleton.Notify(id);
		}
		
		/// <summary>
		/// Print tree with all datas. (not recommended)
		/// </summary>
		public void PrintTree()
		{
			singleton.PrintTree();
		}

		/// <summary>
		/// Returns all of keys.
		/// </summary>
		public List<string> Keys()
		{
			return singleton.Keys();
		}

		/// <summary>
		/// It removes all component from cache. 
		/// </summary>
		public void Finish()
		{
			singleton.Finish();
		}
		
		/// <summary>
		/// Clears the all the components cached in memory.
		/// </summary>
		public void ClearMemory()
		{
			singleton.ClearMemory();
		}

		/// <summary>
		/// Removes id from memory.
		/// </summary>
		public void RemoveFromMemroy(string id)
		{
			singleton.RemoveFromMemory(id);
		}

		/// <summary>
		/// Removing an id that is absent does nothing. Adding the same id twice stores it twice,
		/// and each Remove then drops only one copy.
		/// </summary>
		internal static void UpdateMediaList(string id, bool add)
		{
			FSLogger.Debug(id + ", " + (add?"T":"F"));
			lock(mediaChildList)
			{
				if(add)
				{
					mediaChildList.Add(id);
				}
				else
				{
					mediaChildList.Remove(id);
				}
			}
		}

		/// <summary>
		/// Only the component id built from the "d/webapp.row" parent and storeId is checked, so
		/// the match must be exact against the ids added through UpdateMediaList.
		/// </summary>
		internal static bool CheckInMedia(string storeId)
		{
			string checkId = Component.ComponentID("d/webapp.row", storeId);
			FSLogger.Debug(checkId);

			lock(mediaChildList)
			{	if(mediaChildList.Contains(checkId))
				{
					FSLogger.Debug(storeId + " is in media");
					return true;
				}
				else
				{
					FSLogger.Debug(storeId + " is not in media");
					return false;
				}
			}
		}
	}
}
