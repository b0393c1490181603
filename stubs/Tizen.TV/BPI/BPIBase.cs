// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): what a presentation (a BPIBase type with a static Alloc) does for the core.
using System;
using Tizen.TV.Service.CoBA.BPI.Library;

namespace Tizen.TV.Service.CoBA.BPI
{
    public interface BPIBase
    {
        void Create();

        void Start();

        void Stop();

        void Pause();

        /// <summary>Keeps the app, whose lifecycle the presentation relays to it.</summary>
        void RegisterApp(BPIMain app);

        /// <summary>Runs the presentation's app loop with the program's arguments.</summary>
        void RunApplication(string[] args);

        void SetResourceRootDir(string dir);

        int MainThreadID();

        LibraryBase GetLibrary();

        void RegisterEvent(OnBPIListener listener);

        void UnregisterEvent(OnBPIListener listener);

        RemoteType RemoteType();

        object AddItem(object parent, Entity entity);

        object InsertItem(object parent, object previous, Entity entity);

        bool UpdateItem(object curr, Entity entity);

        bool RemoveItem(object curr);

        bool MoveItem(object parent, object previous, object curr);

        bool RequestMove(object obj, bool timeout = false);

        bool SetFocus(object curr);

        bool IsVisible(object curr);

        Entity FocusedEntity();

        IDisposable NewBulkOperation();

        void VisibleChange(bool visible, bool ani = true, DimType type = DimType.Full, bool keepVisible = false);

        void SetWindowVisible(bool visible, bool keepVisible = false);

        void ShowMessageBox(MessageBox msgBox);

        void ShowToastPopup(ToastPopup toastPopup);

        void ShowToastDebugPopup(ToastPopup toastPopup);

        void RegisterWidget(ExternalWidget widget);

        void UnregisterWidget(ExternalWidget widget);

        void SetGetURLHandler(GetPathHandler handler);

        void SetCheckShowStatusHandler(CheckShowStatusHandler handler);

        void NotifyDownloadDone(string url);
    }
}
