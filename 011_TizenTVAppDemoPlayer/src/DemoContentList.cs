/*
 * Scans the demo content folder, sorts its files into four lists (landscape or portrait, video or
 * photo) and keeps them in a dictionary keyed by content type. InitPlayList then builds the
 * current playlist from the two lists that match the window orientation, or requests a panel
 * rotation or an exit when both are empty. CurContentIndex marks the playing item. Next and
 * previous moves follow the menu index held by DemoIndexManager: -1 leaves the index alone, 0
 * cycles through the list, and n selects item n-1. GetContentList must succeed first, because the
 * dictionary stays null until then and every count or playlist call reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Tizen.TV.App.DemoPlayer
{
	internal class DemoContentList
	{
		/// <summary>
		/// Returns false when no playlist was built for the current orientation. In that case it
		/// has either sent a rotation key, when a rotator exists, or set the no-files status and
		/// sent the exit event.
		/// </summary>
		public bool InitPlayList()
		{
			DemoLog.Info();
			CurPlayList.Clear();

			if (DemoWindowManager.GetInstance().IsPortraitMode())
			{
				if (DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_VIDEO].Count == 0 &&
					DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_PHOTO].Count == 0)
				{
					if (DemoAutoRotation.GetInstance().IsSupportRotator())
					{
						// The playlist stays empty here; false tells the caller not to start
						// playback.
						DemoAutoRotation.GetInstance().SendRotationVirtualKey();
						return false;
					}
					else
					{
						DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_NO_FILES);
						DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
						return false;
					}
				}
				// Videos are appended before photos, so with two portrait videos and one photo the
				// indices are 0 and 1 for the videos and 2 for the photo.
				CurPlayList.AddRange(DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_VIDEO]);
				CurPlayList.AddRange(DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_PHOTO]);
			}
			else
			{
				if (DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_VIDEO].Count == 0 &&
					DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_PHOTO].Count == 0)
				{
					if (DemoAutoRotation.GetInstance().IsSupportRotator())
					{
						DemoAutoRotation.GetInstance().SendRotationVirtualKey();
						return false;
					}
					else
					{
						DemoUtil.SetDemoPlayBackStatus(DemoCommon.ENDEMO_PLAYBACK_STATUS.DEMO_PLAYBACK_NO_FILES);
						DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
						return false;
					}
				}

				CurPlayList.AddRange(DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_VIDEO]);
				CurPlayList.AddRange(DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_PHOTO]);
			}
			// Runs after CurPlayList is filled, because the folder-mode bounds check compares the
			// menu index against the playlist count.
			InitMenuIndex();
			return true;
		}

		public void GetCurFileList(out List<string> curFileList)
		{
			DemoLog.Info();
			curFileList = new List<string>(CurPlayList.Select(Item => Item.ContentName).ToList());
		}

		public DemoContentInfo GetCurContentInfo()
		{
			DemoLog.Debug();
			// The subtitle path is refreshed on every call. With an empty playlist the indexer
			// below throws.
			UpdateSubtitlePath();
			return CurPlayList[CurContentIndex];
		}

		public bool IsVideoContent()
		{
			if (DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_VIDEO == CurPlayList[CurContentIndex].ContentType ||
				DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_VIDEO == CurPlayList[CurContentIndex].ContentType)
			{
				DemoLog.Info("Video Content");
				return true;
			}
			DemoLog.Info("Photo Content");
			return false;
		}

		public void MoveToPreviousContent()
		{
			switch (DemoMenuIndex.GetCurMenuIndex())
			{
				case -1:
					break;
				case 0:
					do
					{
						// Adding Count keeps the dividend non-negative, because C# % keeps the
						// sign of the dividend. With Count 3 and index 0, (0-1+3)%3 = 2 wraps to
						// the last item.
						CurContentIndex = (CurContentIndex - 1 + CurPlayList.Count) % CurPlayList.Count;
					}
					while (!CurPlayList[CurContentIndex].ContentAvailable);
					break;
				default:
					// Menu indices are 1-based, so menu index 3 selects playlist item 2. Previous
					// and next both stay on that chosen item.
					CurContentIndex = DemoMenuIndex.GetCurMenuIndex() - 1;
					break;
			}

			DemoLog.Info($"Previous Content Index = {CurContentIndex}");
		}

		public void MoveToNextContent()
		{
			switch (DemoMenuIndex.GetCurMenuIndex())
			{
				case -1:
					break;
				case 0:
					do
					{
						// With Count 3 and index 2, (2+1)%3 = 0 wraps to the first item.
						CurContentIndex = (CurContentIndex + 1) % CurPlayList.Count;
					}
					while (!CurPlayList[CurContentIndex].ContentAvailable);
					break;
				default:
					CurContentIndex = DemoMenuIndex.GetCurMenuIndex() - 1;
					break;
			}

			DemoLog.Info($"Next Content Index = {CurContentIndex}");
		}

		public int GetCurrentContentCount()
		{
			DemoLog.Info("Total Count = " + CurPlayList.Count);

			return CurPlayList.Count;
		}

		public int GetLandscapeContentCount()
		{
			return DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_VIDEO].Count +
					DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_PHOTO].Count;
		}

		public int GetPortraitContentCount()
		{
			return DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_VIDEO].Count +
					DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_PHOTO].Count;
		}

		/// <summary>
		/// Returns false when it has sent a rotation key or the exit event, and true when playback
		/// may go ahead in the current orientation.
		/// </summary>
		public bool CheckMenuIndex()
		{
			if (DemoDeviceManager.GetInstance().InternalDemoContent())
			{
				// The index manager is initialised before any menu index is read.
				DemoMenuIndex.InitIndexManager();

				if (DemoAutoRotation.GetInstance().IsSupportRotator())
				{
					// Request 1 asks for landscape and request 2 for portrait. Rotation happens
					// only if the window is in the other orientation and content for the requested
					// one exists. Any other value falls through to true.
					switch (DemoMenuIndex.GetDemoMenuIndex(DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_ROTATION_REQUEST))
					{
						case 1:
							if (DemoWindowManager.GetInstance().IsPortraitMode() && GetLandscapeContentCount() > 0)
							{
								DemoAutoRotation.GetInstance().SendRotationVirtualKey();
								return false;
							}
							break;
						case 2:
							if (!DemoWindowManager.GetInstance().IsPortraitMode() && GetPortraitContentCount() > 0)
							{
								DemoAutoRotation.GetInstance().SendRotationVirtualKey();
								return false;
							}
							break;
					};
				}
			}
			else
			{
				// Folder content plays only in landscape. A portrait window rotates when a rotator
				// exists and otherwise exits, and having no landscape content exits outright.
				if (GetLandscapeContentCount() > 0)
				{
					if (DemoWindowManager.GetInstance().IsPortraitMode())
					{
						if (DemoAutoRotation.GetInstance().IsSupportRotator())
						{
							DemoAutoRotation.GetInstance().SendRotationVirtualKey();
							return false; //landscape content need to be played in landscape window mode. The demo contents will be restarted after the panel rotation completion
						}
						DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null); //Exit demo player if landscape window mode and no landscape content
						return false;
					}
				}
				else
				{
					DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null); //Exit demo player if no landscape content for folder contents demo
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Resets a stored menu index that points beyond the available content. With two portrait
		/// items, menu index 3 becomes 0 (cycle), while index 2 is kept and maps to item 1. It then
		/// derives CurContentIndex from the menu index.
		/// </summary>
		private void InitMenuIndex()
		{
			DemoMenuIndex.InitDemoMenuIndex();

			if (DemoDeviceManager.GetInstance().InternalDemoContent())
			{
				if (DemoWindowManager.GetInstance().IsPortraitMode())
				{
					if (DemoMenuIndex.GetDemoMenuIndex(DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_PORTRAIT) > GetPortraitContentCount())
						DemoMenuIndex.SetDemoMenuIndex(0, DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_PORTRAIT);
				}
				else
				{
					if (DemoMenuIndex.GetDemoMenuIndex(DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_LANDSCAPE) > GetLandscapeContentCount())
						DemoMenuIndex.SetDemoMenuIndex(0, DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_LANDSCAPE);
				}
				// The rotation request is cleared after the orientation is settled, so a later
				// CheckMenuIndex will not hit case 1 or 2 again.
				DemoMenuIndex.SetDemoMenuIndex(0, DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_ROTATION_REQUEST);
			}
			else
			{
				if (DemoMenuIndex.GetCurMenuIndex() > CurPlayList.Count)
					DemoMenuIndex.SetDemoMenuIndex(0, DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_DEFAULT);
			}

			// Both -1 and 0 start at the first item; n starts at item n-1.
			if (DemoMenuIndex.GetCurMenuIndex() <= 0)
				CurContentIndex = 0;
			else
				CurContentIndex = DemoMenuIndex.GetCurMenuIndex() - 1;
		}

		/// <summary>
		/// A value of -1 is stored under the default mode, and any other value under the mode
		/// matching the current window orientation.
		/// </summary>
		public void SetMenuIndex(int menuIndex)
		{
			DemoCommon.ENDEMO_MENU_MODE mode = DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_DEFAULT;
			if (-1 == menuIndex)
				mode = DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_DEFAULT;
			else
			{
				if (DemoWindowManager.GetInstance().IsPortraitMode())
					mode = DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_PORTRAIT;
				else
					mode = DemoCommon.ENDEMO_MENU_MODE.DEMO_MENU_LANDSCAPE;
			}
			DemoMenuIndex.SetDemoMenuIndex(menuIndex, mode);
		}

		public int GetMenuIndex()
		{
			return DemoMenuIndex.GetCurMenuIndex();
		}

		/// <summary>
		/// Rebuilds the content dictionary from the folder. It returns true if any landscape or
		/// portrait content remains. It returns false on a null or empty path, on an empty result
		/// or on any exception; in those cases the exception is only logged.
		/// </summary>
		public bool GetContentList()
		{
			DemoLog.Info();

			try
			{
				string contentsPath = DemoDeviceManager.GetInstance().GetDemoContentPath();

				if (!string.IsNullOrEmpty(contentsPath))
				{
					List<DemoContentInfo> LandscapeVideoLibrary = new List<DemoContentInfo>();
					List<DemoContentInfo> LandscapePhotoLibrary = new List<DemoContentInfo>();
					List<DemoContentInfo> PortraitVideoLibrary = new List<DemoContentInfo>();
					List<DemoContentInfo> PortraitPhotoLibrary = new List<DemoContentInfo>();
					// The dictionary is replaced only after the path check, so an empty path
					// leaves the previous dictionary (or null) in place.
					DemoContentDictionary = new Dictionary<DemoCommon.ENDEMO_CONTENT_TYPE, List<DemoContentInfo>>();
					DirectoryInfo dir = new DirectoryInfo(contentsPath);
					FileInfo[] files = dir.GetFiles();
					foreach (FileInfo file in files)
					{
						DemoLog.Info("File Name:" + file.Name + " Full Path:" + file.FullName);
						// Files with no extension, or with one in neither extension list, are
						// skipped. Extensions are compared in lowercase.
						if (!string.IsNullOrEmpty(file.Extension))
						{
							if (DemoCommon.DEMO_VIDEO_EXTENSION.Contains(file.Extension.ToLowerInvariant()))
							{
								// The name is lowercased before the prefix test, so the prefix
								// constant must be lowercase to match.
								if (file.Name.ToLowerInvariant().StartsWith(DemoCommon.DEMO_PORTRAIT_CONTENT))
									PortraitVideoLibrary.Add(new DemoContentInfo(DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_VIDEO, file.Name, file.FullName));
								else
									LandscapeVideoLibrary.Add(new DemoContentInfo(DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_VIDEO, file.Name, file.FullName));
							}
							else if (DemoCommon.DEMO_PHOTO_EXTENSION.Contains(file.Extension.ToLowerInvariant()))
							{
								if (file.Name.ToLowerInvariant().StartsWith(DemoCommon.DEMO_PORTRAIT_CONTENT))
									PortraitPhotoLibrary.Add(new DemoContentInfo(DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_PHOTO, file.Name, file.FullName));
								else
									LandscapePhotoLibrary.Add(new DemoContentInfo(DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_PHOTO, file.Name, file.FullName));
							}
						}
					}

					DemoContentDictionary.Add(DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_VIDEO, LandscapeVideoLibrary);
					DemoContentDictionary.Add(DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_VIDEO, PortraitVideoLibrary);
					DemoContentDictionary.Add(DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_PHOTO, LandscapePhotoLibrary);
					DemoContentDictionary.Add(DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_PHOTO, PortraitPhotoLibrary);

					// For folder content only the landscape video list is kept. This matches
					// CheckMenuIndex, which plays folder content only in landscape.
					if (!DemoDeviceManager.GetInstance().InternalDemoContent())
					{
						DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_VIDEO].Clear();
						DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_PHOTO].Clear();
						DemoContentDictionary[DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_PHOTO].Clear();
					}

					// The counts read the lists after the clearing above, so folder content with
					// only photos returns false.
					return (GetLandscapeContentCount() > 0 || GetPortraitContentCount() > 0);
				}
			}
			catch (global::System.Exception e)
			{
				DemoLog.Error(e.Message);
			}

			return false;
		}

		/// <summary>
		/// For video items, looks in the content folder for files sharing the video's base name and
		/// stores the last one whose extension is a subtitle extension. Photos are left unchanged.
		/// </summary>
		void UpdateSubtitlePath()
		{
			DemoLog.Info();
			if (DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_LANDSCAPE_VIDEO == CurPlayList[CurContentIndex].ContentType ||
				DemoCommon.ENDEMO_CONTENT_TYPE.DEMO_CONTENT_PORTRAIT_VIDEO == CurPlayList[CurContentIndex].ContentType)
			{
				try
				{
					string searchPattern = CurPlayList[CurContentIndex].ContentName;
					// For "clip.mp4" the pattern becomes "clip.*". A name without a dot gives
					// LastIndexOf -1, Substring(0, 0) and the pattern "*", which matches every
					// file in the folder.
					searchPattern = searchPattern.Substring(0, searchPattern.LastIndexOf(".") + 1) + "*";

					DirectoryInfo dir = new DirectoryInfo(DemoDeviceManager.GetInstance().GetDemoContentPath());
					FileInfo[] files = dir.GetFiles(searchPattern);
					foreach (FileInfo file in files)
					{
						if (!string.IsNullOrEmpty(file.Extension) && DemoCommon.DEMO_SUBTITLE_EXTENSION.Contains(file.Extension.ToLowerInvariant()))
						{
							DemoLog.Info("Subtitle File Path: " + file.FullName);
							// Each match overwrites the previous one, and if nothing matches the
							// earlier value is kept.
							CurPlayList[CurContentIndex].SubtitlePath = file.FullName;
						}
					}
				}
				catch (global::System.Exception e)
				{
					DemoLog.Error(e.Message);
				}
			}
		}

		/// <summary>
		/// This indexes CurPlayList, not the dictionary lists.
		/// </summary>
		private int CurContentIndex = 0;
		private Dictionary<DemoCommon.ENDEMO_CONTENT_TYPE, List<DemoContentInfo>> DemoContentDictionary = null;
		private List<DemoContentInfo> CurPlayList = new List<DemoContentInfo>();
		private DemoIndexManager DemoMenuIndex = new DemoIndexManager();
	}
}
