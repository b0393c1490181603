/*
 * Runs a menu category component that shows one element, tracks which child has focus, and puts
 * the TV input source back to the one in use before a preview. Run registers for BPI events and
 * for changes to a show-status key, and OnExit removes both. When the show status turns "partial",
 * RestoreSource reads the pre-preview and current sources through short-lived source controls. It
 * then either sets the source at once or, if the TV service reports inactive, watches the
 * full-screen app key and sets the source once the viewer app is full screen. preSource carries
 * the pending source between RestoreSource and that key callback, with Source.MAX meaning none is
 * pending.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompMenuCategory : Component, OnBPIListener
    {
        public static readonly string CLASS_ID = "d/menu.category";
        /// <summary>
        /// Show-status key, watched for as long as the component runs; a value of "partial" starts
        /// a source restore.
        /// </summary>
        private readonly string VconfEdenShowStatus = "memory/eden/show_status";
        /// <summary>
        /// Full-screen app key, watched only while a restore waits for the viewer app and unwatched
        /// again once it changes.
        /// </summary>
        private readonly string VconfCurrentFullScreen = "memory/appfw/current_fullscreen_appid";
        /// <summary>
        /// ID of the child that currently has focus, or empty; read on TV_MENU_RETURN to pick the
        /// asynchronous source config value.
        /// </summary>
        private string focusedChild = "";

        // FOR MultiView
        private Source preSource = Source.MAX;

        public CompMenuCategory(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            LaunchAppOnSelect = false;
            ForceFullLoad = true;
            // Child ids come from CompMenuCategoryCache through this control; the single element
            // is also the current one.
            m_control = new ComponentControl(this, new CompMenuCategoryCache());
            Elements = new Element[] { new CompMenuCategoryElement(this) };
            CurrentElement = Elements[0];
        }
        ~CompMenuCategory()
        {
        }

        public override void OnExit()
        {
            // Undoes both registrations made in Run, in reverse order, before the base exit runs.
            Vconf.IgnoreKeyChanged(VconfEdenShowStatus, OnVconfCallBack);

            // for multiview, unregister BPI event
            BPIFactory.GetInstance().UnregisterEvent(this);

            base.OnExit();
        }

        public override void Run(int syncCount = 0)
        {
            // Passes a fixed sync count of 1 to the base whatever the caller gives, then registers
            // for BPI events and the show-status key.
            base.Run(1);

            // for multiview, register BPI event
            BPIFactory.GetInstance().RegisterEvent(this);

            Vconf.NotifyKeyChanged(VconfEdenShowStatus, OnVconfCallBack, IntPtr.Zero);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompMenuCategory(parent, instanceId);
        }

        public override void OnChildEvent(ChildEvent type, Component comp)
        {
            base.OnChildEvent(type, comp);
            FSLogger.Debug($"{type}, {comp.ID}");
            // Base handling runs first. Selected then reports a KPI, and focus events keep
            // focusedChild current. Adding the "s/source" child hands it this component's ID as
            // user data. Other event types are only logged.
            switch (type)
            {
                case ChildEvent.Selected:
                    OnChildSelected(comp);
                    break;
                case ChildEvent.FocusGained:
                    focusedChild = comp.ID;
                    break;
                case ChildEvent.FocusLost:
                    focusedChild = "";
                    break;
                case ChildEvent.Add:
                    {
                        if (comp.ID == "s/source")
                        {
                            comp.SetUserData(ID);
                        }
                        break;
                    }
            }
        }

        // for multiview
        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.InfoC("%s1", s1: e.GetEnumName());
            // Only TV_MENU_RETURN is acted on; every other event falls through to the default and
            // is ignored.
            switch (e)
            {
                case BPIEvent.TV_MENU_RETURN:
                    {
                        /* This case is added to enter the wait state until the fullScreen application becomes the tv.
                           Before this case was added, source was switched while fullscreen was changed,
                           so source was switched from tv immediately after it was changed to tv.
                           This is now fixed, but it is a safer measure to apply when exiting the input selection.
                         */
                        string sourceName = "";
                        // For example, if "s/setting" had focus, the asynchronous source config
                        // gets the settings value. With no mapped child focused, nothing is
                        // written.
                        if(focusedChild == "s/source")
                            sourceName = "eden_connected_devices_auto";
                        else if (focusedChild == "s/setting")
                            sourceName = "eden_settings_auto";
                        // Focus is cleared whether or not a value was mapped, so a later return
                        // does not reuse a stale child.
                        focusedChild = "";
                        if (!string.IsNullOrEmpty(sourceName))
                            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.Asynchronous_Source, sourceName);
                        break;
                    }
                default:
                    break;
            }
        }

        private void OnChildSelected(Component comp)
        {
            KPIManager.SendSelect(comp);
        }

        private void OnVconfCallBack(IntPtr node, IntPtr userData)
        {
            // Copies the native key node into a managed struct and reads its name and string value
            // as ANSI strings. This one callback serves both keys, which it tells apart by name.
            VconfKeyNode keyNode = global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            string key = global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(keyNode.keyname);
            string value = global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(keyNode.strValue);
            FSLogger.DebugC("keyNode name: %s1, value: %s2", s1: key, s2: value);
            // A "partial" show status starts a restore; any other show-status value does nothing.
            if (key == VconfEdenShowStatus && value == "partial")
            {
                RestoreSource();
            }
            else if (key == VconfCurrentFullScreen)
            {
                // Reached only after RestoreSource began watching this key. The pending source is
                // applied only when the new full-screen app is the viewer app. Either way the
                // watch is one-shot: the key is unwatched and preSource reset below.
                if (preSource != Source.MAX && value.Equals("org.tizen.tv-viewer"))
                {
                    SyncSource(preSource);
                }    
                else 
                {
                    FSLogger.InfoC("[No SyncSource] curFullApp: %s1", s1: value);
                }
                Vconf.IgnoreKeyChanged(VconfCurrentFullScreen, OnVconfCallBack);
                preSource = Source.MAX;
            }
        }

        /// <summary>
        /// Example: if the pre-preview source is A and the current one is B, SetSource(A) runs at
        /// once. If they match and the service reports inactive, the full-screen key decides. The
        /// viewer app sets the source now. The other fixed app id returns early and leaves the
        /// watch and preSource in place. Any other app drops the restore.
        /// </summary>
        public void RestoreSource()
        {
            Source currentSource = GetCurrentSource();
            preSource = GetBeforePreviewSource();
            FSLogger.InfoC("BeforePreviewSource: %s1, CurrentSource: %s2", s1: preSource.GetEnumName(), s2: currentSource.GetEnumName());
            // Source.MAX means the pre-preview source could not be read, so there is nothing to
            // restore.
            if (preSource == Source.MAX)
            {
                return;
            }

            // A failed current-source read also returns Source.MAX, which differs from the
            // already-checked preSource and so leads to a SetSource call.
            if (currentSource != preSource)
            {
                SyncSource(preSource);
            }
            else if (!IsTVSActive())
            {
                // Watching starts before the key is read, so a change right after the read still
                // reaches OnVconfCallBack.
                Vconf.NotifyKeyChanged(VconfCurrentFullScreen, OnVconfCallBack, IntPtr.Zero);
                string curFullApp = Vconf.GetString(VconfCurrentFullScreen);
                if (curFullApp.Equals("org.tizen.tv-viewer"))
                {
                    SyncSource(preSource);
                }
                else if(curFullApp.Equals("com.quavilor.tv.csfs")) 
                {
                    // Returns without unwatching or clearing preSource, so the callback applies or
                    // drops the restore when the full-screen app next changes.
                    FSLogger.InfoC("[No SyncSource] curFullApp is csfs -> waiting until change other app");
                    return;
                }
                else 
                {
                    FSLogger.InfoC("[No SyncSource] curFullApp: %s1", s1: curFullApp);
                }
                Vconf.IgnoreKeyChanged(VconfCurrentFullScreen, OnVconfCallBack);
            }
            // Reached on every path except the two early returns, so a finished restore leaves
            // nothing pending.
            preSource = Source.MAX;
        }

        /// <summary>
        /// Returns the service's answer only when IsActive reports OK. Any other code or an
        /// exception yields true, which makes RestoreSource skip the full-screen wait.
        /// </summary>
        private bool IsTVSActive()
        {
            try
            {
                // The using blocks dispose the timing scopes and the source control on exit,
                // including the early return from inside them.
                using (var checkScope = new CheckTime("IsTVSActive"))
                using (var sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main))
                using (var scope = new CheckTime("ISourceControl.IsActive"))
                {
                    bool isActive = true;
                    global::System.Int32 ret = sourceControl.IsActive(ref isActive);
                    FSLogger.InfoC("IsActive[%s1], ret[%d1] (1:valid, 0:invalid, -1:api fail)", s1: isActive ? "T" : "F", d1: ret);
                    if (ret == (int)ValidValue.OK)
                    {
                        return isActive;
                    }
                }                
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
            return true;
        }

        /// <summary>
        /// Creates a main-profile source control, disposes it after one query, and returns
        /// Source.MAX on a non-OK code or an exception.
        /// </summary>
        private Source GetCurrentSource()
        {
            try
            {
                using (var sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main))
                {
                    Source curSource = Source.MAX;
                    Int32 ret = sourceControl.GetCurrentSourceInfo(ref curSource);

                    FSLogger.InfoC("GetCurrentSourceInfo[%s1], ret[%d1]", s1: curSource.GetEnumName(), d1: ret);
                    if (ret == (int)ValidValue.OK)
                    {
                        return curSource;
                    }
                    else
                    {
                        FSLogger.ErrorC("GetCurrentSourceInfo ret: %d1 (1:valid, 0:invalid, -1:api fail)", ret);
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
            return Source.MAX;
        }

        /// <summary>
        /// Follows the GetCurrentSource pattern but asks for the source that was in use before the
        /// preview started.
        /// </summary>
        private Source GetBeforePreviewSource()
        {
            try
            {
                using (var sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main))
                {
                    Source beforePreviewSource = Source.MAX;
                    Int32 ret = sourceControl.GetCurrentSourceInfoBeforePreview(ref beforePreviewSource);

                    FSLogger.InfoC("GetCurrentSourceInfoBeforePreview[%s1], ret[%d1]", s1: beforePreviewSource.GetEnumName(), d1: ret);
                    if (ret == (int)ValidValue.OK)
                    {
                        return beforePreviewSource;
                    }
                    else
                    {
                        FSLogger.ErrorC("GetCurrentSourceInfo ret: %d1", ret);
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
            return Source.MAX;
        }

        /// <summary>
        /// Sets the source with a fixed app id as the second argument. The return code is only
        /// logged and exceptions are logged and swallowed, so callers get no result.
        /// </summary>
        private void SyncSource(Source source)
        {
            try
            {
                using (var sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main))
                {
                    Int32 ret = sourceControl.SetSource(source, "com.quavilor.tv.csfs");
                    FSLogger.InfoC("SetSource[%s1], ret[%d1]", s1: source.GetEnumName(), d1: ret);
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
        }
    }
}
