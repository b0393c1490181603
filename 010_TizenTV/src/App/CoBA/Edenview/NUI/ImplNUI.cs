/*
 * Implements the BPI interface for the NUI view as a thin adapter. Widget registration, message
 * boxes and toast popups are forwarded to the WidgetManager that Singleton resolves at each call.
 * A visibility change sets the auto-hide setting and raises a popup-visible view event, and Pause
 * asks for a self-hide. Most other members do nothing or return fixed defaults (false, null, -1 or
 * zero). The library object is created on the first GetLibrary call and reused afterwards.
 */
using System;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.BusinessData;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using View = Tizen.NUI.BaseComponents.View;


namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
	public class ImplNUI : BPIBase
	{
		public ImplNUI() { }

		public void RegisterWidget(ExternalWidget widget)
		{
			Singleton.Resolve<WidgetManager>().RegisterWidget(widget);
		}

		public void UnregisterWidget(ExternalWidget widget)
		{
			Singleton.Resolve<WidgetManager>().UnregisterWidget(widget);
		}

		public void VisibleChange(bool visible, bool ani = true, DimType type = DimType.Band, bool keepVisible = false)
		{
			// Auto-hide is turned off only when the popup is being shown and the caller asks to
			// keep it visible. For example, visible=true with keepVisible=false gives
			// SetAutoHide(true), and any hide call gives SetAutoHide(true).
			GUIDef.SetAutoHide(!(visible && keepVisible));
			// The ani argument is not used here. Only visibility and dim type reach listeners
			// through the EVENT_POPUP_VISIBLE event.
			ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_POPUP_VISIBLE, new ViewEventArgs(visible, type));
		}

		public void ShowMessageBox(MessageBox msgBox)
		{
			Singleton.Resolve<WidgetManager>().ShowMessageBox(msgBox);
		}

		public void ShowToastPopup(ToastPopup toastPopup)
		{
			Singleton.Resolve<WidgetManager>().ShowToastPopup(toastPopup);
		}

		public void ShowToastDebugPopup(ToastPopup toastPopup)
		{
			Singleton.Resolve<WidgetManager>().ShowToastDebugPopup(toastPopup);
		}

		public void Create() { }

		public void Destroy() { }

		public void Start() { }

		public void Stop() { }

		public void Pause()
		{
			// If no SelfHide handler has been assigned, the null-conditional call does nothing, so
			// Pause has no effect.
			GUIDef.SelfHide?.Invoke(true);
		}

		/// <summary>
		/// Window visibility has no effect here. VisibleChange is the path that changes popup
		/// visibility.
		/// </summary>
		public void SetWindowVisible(bool visible, bool keepVisible) { }

		public bool SetFocus(object curr)
		{
			return false;
		}

		public bool IsOnScreen(object curr)
		{
			return false;
		}

		public bool IsVisible(object curr)
		{
			return false;
		}

		public bool ShowMenu()
		{
			return false;       // 필요 없음, ViewModel에서 처리함.
		}

		public Entity FocusedEntity()
		{
			return null;
		}

		public void SetGetURLHandler(GetPathHandler handler) { }

		public void SetCheckShowStatusHandler(CheckShowStatusHandler handler) { }

		public void SetUseDoneImageHandler(UseDoneImageHandler handler) { }

		public void SetResourceRootDir(string dir) { }

		public void NotifyDownloadDone(string url) { }

		public void RegisterApp(BPIMain app) { }

		public void RunApplication(string[] args) { }

		/// <summary>
		/// Returns the RemoteType value whose underlying number is zero.
		/// </summary>
		public RemoteType RemoteType() => 0;


		private LibraryImpl library = null;
		/// <summary>
		/// Each call after the first returns the same LibraryImpl instance that is kept in the
		/// library field.
		/// </summary>
		public LibraryBase GetLibrary()
		{
			if (library == null)
			{
				library = new LibraryImpl();
			}
			return library;
		}

		public DirectoryInfo DirInfo()
		{
			return null;
		}

		public ApplicationInfo AppInfo()
		{
			return null;
		}

		public bool IsMenuVisible()
		{
			return false;
		}

		public bool IsMessageBoxVisible()
		{
			return false;
		}

		public bool IsMovingMode()
		{
			return false;       // 필요 없음, ViewModel에서 처리함.
		}

		public bool RegisterViewFactory(object viewFactory)
		{
			return false;
		}

		public bool UnregisterViewFactory(object viewFactory)
		{
			return false;
		}

		public IDisposable NewBulkOperation()
		{
			// 필요 없음.
			return null;
		}

		public void Show(VisibleType type) { }

		public void Hide(VisibleType type) { }

		/// <summary>
		/// -1 is returned as a fixed value, because this adapter does not expose a window.
		/// </summary>
		public int WindowID()
		{
			return -1;
		}

		public void RegisterEvent(OnBPIListener listener) { }

		public void UnregisterEvent(OnBPIListener listener) { }

		/// <summary>
		/// Item management calls (add, insert, update, remove, move) create nothing and always
		/// report failure, with null or false.
		/// </summary>
		public object AddItem(object parent, Entity entity)
		{
			return null;
		}

		public object InsertItem(object parent, object previous, Entity entity)
		{
			return null;
		}

		public bool UpdateItem(object curr, Entity entity)
		{
			return false;
		}

		public bool RemoveItem(object curr)
		{
			return false;
		}

		public bool MoveItem(object parentObj, object previous, object curr)
		{
			return false;
		}

		public bool RequestMove(object obj, bool timeout = false)
		{
			return false;
		}

		/// <summary>
		/// The main thread id is not tracked here, so callers always get -1.
		/// </summary>
		public int MainThreadID()
		{
			return -1;
		}

	}
}
