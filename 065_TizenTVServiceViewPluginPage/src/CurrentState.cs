/*
 * Keeps process-wide static state for the page view plugin: show mode and show state, the focused
 * and tab tiles, focus type, window flags and a set of plain flags and counters. Some setters
 * mirror changes to vconf keys, the Vdb custom keys, the FS config store or window auxiliary
 * hints, and raise static events so other components can react. Window hints are registered lazily
 * on first use, and later calls only update the stored hint id when the value changes. Nullable
 * backing fields with lazy defaults let getters return false or a default until a value is first
 * written.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.System;
using Tizen.TV.System.Config;
using Tizen.NUI;
using Tizen.TV.Application;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using static Tizen.TV.FLUX.Component.ScrollView;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Every member is static, so all callers in the process share one copy of this state.
    /// </summary>
    public class CurrentState
    {
        public enum AutoPlayType
        {
            Normal = 0, FromLayer, FromBottom, FromSidebar, Resume,
            Quick, Default, AfterShow,
            AP_SCREEN_SAVER_AUTO, AutoplayLayer4, ListFocus
        }

        /// <summary>
        /// C# only lets the declaring class raise its events, so these helpers let other components
        /// fire the shared notifications; each is a no-op when nobody subscribed.
        /// </summary>
        public static void ShowFinishedInvoke()
        {
            ShowFinished?.Invoke();
        }

        public static void AngleChangedInvoke()
        {
            AngleChanged?.Invoke();
        }

        public static void PopupVisibilityChangedInvoke( bool visible )
        {
            PopupVisibilityChanged?.Invoke(visible);
        }

        public static void PageLoadingCompletedInvoke()
        {
            pageLoadingCompleted?.Invoke();
        }

        public static void WakeupByChannelKeyInvoke()
        {
            WakeupByChannelKey?.Invoke();
        }

        public static bool Shown {
            get {
                if(!shown.HasValue){
                    shown = false;
                }
                return shown.Value;
            }
            set {
                shown = value;
            }
        }

        /// <summary>
        /// Setting the same tile again does nothing: no FPS change, no event and no count.
        /// </summary>
        public static Tile FocusedTile{
            get{
                return focusedTile;
            }
            set{
                FSLogger.InfoC("FocusedTile : %s1 to %s2", s1: focusedTile?.ToString(), s2: value?.ToString());
                if (focusedTile != value) {
                    focusedTile = value;

                    // Reads the currShowState field, not CurrentShowState, so this branch is
                    // skipped until a show state has actually been set.
                    if (focusedTile != null && currShowState == "full")
                    {
                        // A null element or a null Playable both count as not playable, which
                        // lifts the FPS limit for a full-screen non-video tile.
                        if (!(focusedTile.CurrentElement?.Playable ?? false))
                        {
                            SetWindowHintLimitFPS(false);
                        }
                    }

                    FocusChanged?.Invoke();

                    // Post-increment check means the trace log fires on every 12th focus change:
                    // counts 0 to 10 pass, the 12th change sees 11 > 10 and resets to 0.
                    if (moveFocusCount++ > 10)
                    {
                        moveFocusCount = 0;
                        FSLogger.ErrorC("TraceViewCount page[%d1]-layer[%d2]-Tile[%d3]", ViewPluginPageCount, ViewPluginLayerCount, ViewPluginTileCount);
                    }
                }
            }
        }

        public static Tile CurrentTabTile {
            get{
                return curretTabTile;
            }
            set{
                // Compares tile references, not IDs, so a different Tile object with the same ID
                // still counts as a change and rewrites the vconf key.
                FSLogger.InfoC("CurrentTabTile : %s1 to %s2", s1: curretTabTile?.ID?.ToString(), s2: value?.ID?.ToString());
                if (curretTabTile != value)
                {
                    curretTabTile = value;
                    // A null tile or a tile with a null ID writes a null string to the key.
                    Vconf.SetString("memory/eden/current_tab", curretTabTile?.ID?.ToString());
                    TabChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// The backing field starts at ShowMode.None and the setter only takes non-null values, so
        /// the getter's .Value always has a value.
        /// </summary>
        public static ShowMode CurrentMode {
            get{
                return currentMode.Value;
            }
            set{
                FSLogger.InfoC("request : %s1 -> %s2", s1: FSLogger.GetEnumName(currentMode), s2: FSLogger.GetEnumName(value));

                // The custom key is written only when the Partial/Full group changes. For example,
                // Home to PartialUIWithHome stays Full and writes nothing, while Home to System
                // writes "partial". Moving to a mode in the None group writes nothing.
                if (GetShowModeState(value) == ShowModeState.Partial) {
                    if (GetShowModeState(currentMode.Value) != ShowModeState.Partial)
                    {
                        Vdb.GetInstance().SetCustomKey("current_showmode", "partial");
                    }
                } else if (GetShowModeState(value) == ShowModeState.Full) {
                    if (GetShowModeState(currentMode.Value) != ShowModeState.Full)
                    {
                        Vdb.GetInstance().SetCustomKey("current_showmode", "full");
                    }
                }
                currentMode = value;

                // The mode is stored even when it has no enum name; only the vconf mirror is
                // skipped in that case.
                if (FSLogger.GetEnumName(currentMode) != null)
                {
                    Vconf.SetString("memory/eden/current_show_mode", FSLogger.GetEnumName(currentMode));
                }
            }
        }

        /// <summary>
        /// Groups show modes into Partial or Full; any mode not listed, including None, maps to
        /// ShowModeState.None.
        /// </summary>
        public static ShowModeState GetShowModeState (ShowMode mode)
        {
            switch (mode)
            {
                case ShowMode.System:
                case ShowMode.SystemLauncher:
                case ShowMode.PartialUI:
                    return ShowModeState.Partial;
                case ShowMode.Home:
                case ShowMode.PartialUIWithHome:
                    return ShowModeState.Full;
            }
            return ShowModeState.None;
        }

        public static string CurrentShowState
        {
            get
            {
                // Lazy load from the config store happens only in the getter; the setter and
                // FocusedTile read the raw field, which may still be null.
                if (string.IsNullOrEmpty(currShowState))
                {
                    if (FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.KEY_SHOW_MODE, out string value))
                    {
                        currShowState = value;
                    }
                }
                return currShowState;
            }
            set
            {
                FSLogger.InfoC("request : %s1 -> %s2", s1: currShowState, s2: value);
                // Both blocks below compare against the previous value, so they must run before
                // currShowState is overwritten at the end.
                if (currShowState != value)
                {
                    try
                    {
                        // Only "partial_menu" switches config, window size and UI type to partial.
                        // The switch back to full happens only when leaving "partial_menu" or
                        // starting from no state; other transitions leave these untouched.
                        if (value == "partial_menu")
                        {
                            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.KEY_SHOW_MODE, "partial");
                            SetWindowHintWindowSize(false);
                            SetUIType(UIType.Partial);
                        }
                        else if (string.IsNullOrEmpty(currShowState) || currShowState == "partial_menu")
                        {
                            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.KEY_SHOW_MODE, "full");
                            SetWindowHintWindowSize(true);
                            SetUIType(UIType.Full);
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }

                    // Trace: from null to "partial_menu", the first block goes partial and this
                    // block takes the else branch because the old state is empty, making the
                    // window transparent and limiting FPS. Then going to "full" reverses both.
                    if (value == "full")
                    {
                        Window.Instance.SetOpaqueState(true);
                        Window.Instance.SetTransparency(false);
                        SetWindowHintLimitFPS(false);
                    }
                    else if (string.IsNullOrEmpty(currShowState) || currShowState == "full")
                    {
                        Window.Instance.SetOpaqueState(false);
                        Window.Instance.SetTransparency(true);
                        SetWindowHintLimitFPS(true);
                    }

                    currShowState = value;
                    FSLogger.InfoC("Done");
                }
            }
        }

        /// <summary>
        /// Hint id and last written value are cached so the auxiliary hint is added once and later
        /// calls only change its value.
        /// </summary>
        private static uint? hintIdLimitFPS = null;
        private static string currentLimitFPS = null;
        /// <summary>
        /// true writes "accept" (FPS limit allowed) and false writes "deny"; repeated calls with
        /// the same value do nothing after the first.
        /// </summary>
        public static void SetWindowHintLimitFPS(bool enableLimitFPS)
        {
            string newValue = enableLimitFPS ? "accept" : "deny";
            if (hintIdLimitFPS == null)
            {
                currentLimitFPS = newValue;
                hintIdLimitFPS = Window.Instance.AddAuxiliaryHint("wm.monitor.limit.fps", newValue);
                FSLogger.InfoC("wm.monitor.limit.fps -> %s1, hintId = %d1", d1: hintIdLimitFPS.Value, s1: newValue);
            }
            else if (currentLimitFPS != newValue)
            {
                currentLimitFPS = newValue;
                Window.Instance.SetAuxiliaryHintValue((uint)hintIdLimitFPS, newValue);
                FSLogger.InfoC("wm.monitor.limit.fps -> %s1, hintId = %d1", d1: hintIdLimitFPS.Value, s1: newValue);
            }
        }

        private static uint? hintIdWindowSize = null;
        private static string currentWindowSize = null;
        /// <summary>
        /// Same add-once, update-on-change pattern as the FPS hint, with "full" or "partial" as the
        /// value.
        /// </summary>
        private static void SetWindowHintWindowSize(bool full)
        {
            string newValue = full ? "full" : "partial";
            if (hintIdWindowSize == null)
            {
                currentWindowSize = newValue;
                hintIdWindowSize = Window.Instance.AddAuxiliaryHint("wm.policy.win.partial.content.size", newValue);
                FSLogger.InfoC("wm.policy.win.partial.content.size -> %s1, hintId = %d1", d1: hintIdWindowSize.Value, s1: newValue);
            }
            else if (currentWindowSize != newValue)
            {
                currentWindowSize = newValue;
                Window.Instance.SetAuxiliaryHintValue((uint)hintIdWindowSize, newValue);
                FSLogger.InfoC("wm.policy.win.partial.content.size -> %s1, hintId = %d1", d1: hintIdWindowSize.Value, s1: newValue);

            }
        }

        /// <summary>
        /// Failures are logged, not rethrown, so a failed UI-type change cannot abort the
        /// show-state transition. CheckTime wraps the call in a timing scope.
        /// </summary>
        private static void SetUIType(UIType uIType)
        {
            try
            {
                using (new CheckTime("SetUIType"))
                {
                    AppContextExtension.SetUITypeAsync(uIType);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

        }


        public static bool WindowFocused {
            get{
                if(!windowFocused.HasValue) {
                    windowFocused = false;
                }
                return windowFocused.Value;
            }
            set{
                // The field starts as false, so a first assignment of false raises nothing. The
                // event fires before the field is updated, so handlers that read WindowFocused
                // still see the old value.
                if (!windowFocused.HasValue || windowFocused != value) {
                    WindowFocusChanged?.Invoke(value);
                    windowFocused = value;
                }
            }
        }

        public static bool PortraitMode {
            get {
                if(!portraitMode.HasValue) {
                    portraitMode = false;
                }
                return portraitMode.Value;
            }
            set    => portraitMode = value;
        }

        public static bool LongPressed{
            get{
                if(!longPressed.HasValue){
                    longPressed = false;
                }
                return longPressed.Value;
            }
            set{
                longPressed = value;
            }
        }

        public static bool MovingState {
            get {
                if(!movingState.HasValue){
                    movingState = false;
                }
                return movingState.Value;
            }
            // The in-memory flag is stored even if the vconf write fails; a non-zero return is
            // only logged.
            set {
                movingState = value;
                int ret = Vconf.SetInt("memory/eden/move_mode", (movingState == true) ? 1 : 0);
                if (ret != 0 ){
                    FSLogger.ErrorC("Vconf.SetInt(memory/eden/move_mode) error. ret: %d1", ret);
                }
            }
        }

        public static bool MenuDisplayed{
            get{
                if(!menuDisplayed.HasValue){
                    menuDisplayed = false;
                }
                return menuDisplayed.Value;
            }
            set{
                menuDisplayed = value;
            }
        }

        public static bool ExternalPageDisplayed {
            get{
                if(!externalPageDisplayed.HasValue){
                    externalPageDisplayed = false;
                }
                return externalPageDisplayed.Value;
            }
            set{
                externalPageDisplayed = value;
            }
        }

		public static AutoPlayType AutoPlayTimeForTV{
            get{
                if(!autoPlayTimeForTV.HasValue){
                    autoPlayTimeForTV = AutoPlayType.Normal;
                }
                return autoPlayTimeForTV.Value;
            }
            set{
                autoPlayTimeForTV = value;
            }
        }

        public static bool TvsSession {
            get{
                if(!tvsSession.HasValue){
                    tvsSession = false;
                }
                return tvsSession.Value;
            }
            set{
                tvsSession = value;
            }
        }

        private static Timer checkTimer = null;
        private static bool? coldbootMode = null;
        /// <summary>
        /// Returns false without caching while no value has been set. Reading it once it is false
        /// also stops and frees the fallback timer.
        /// </summary>
        public static bool ColdbootMode {
            get {
                if (!coldbootMode.HasValue)
                {
                    FSLogger.DebugC("no value!");
                    return false;
                }
                if (coldbootMode == false)
                {
                    checkTimer?.Stop();
                    checkTimer?.Dispose();
                    checkTimer = null;
                }
                return coldbootMode.Value;
            }
            set
            {
                // The 60-second timer is armed only on the very first assignment, and only when
                // that value is true. Its tick clears the mode and returns true, which keeps the
                // timer running until a read of false disposes it.
                if (!coldbootMode.HasValue)
                {
                    if (value)
                    {
                        checkTimer = new Timer(60000);
                        checkTimer.Tick += (obj, args) => {
                            coldbootMode = false;
                            return true;
                        }; 
                        checkTimer.Start();
                    }
                }
                coldbootMode = value;
            }
        }

        private static bool pauseWithShow = false;
        public static bool PausedWithShow
        {
            get { return pauseWithShow; }
            set
            {
                // The Vdb key is written only on an actual change, so repeated assignments of the
                // same value cost nothing.
                if (pauseWithShow != value)
                {
                    pauseWithShow = value;
                    Vdb.GetInstance().SetCustomKey("need_return", value);
                }
            }
        }

        private static bool? pigAutoplaySupport;
        /// <summary>
        /// Read once from the system feature configuration and cached for the life of the process.
        /// </summary>
        public static bool PIGAutoplaySupport
        {
            get
            {
                if (!pigAutoplaySupport.HasValue)
                {
                    pigAutoplaySupport = system_info.GetCustomBoolean("com.quavilor/featureconf/eden.pig_autoplay_support");
                }
                return pigAutoplaySupport.Value;
            }
        }

        private static uint window_hint_tvs_id = 0u;
        /// <summary>
        /// Returns 0 while no hint is registered. When the feature is unsupported the id stays 0
        /// and every read re-enters this block and logs again.
        /// </summary>
        private static uint WindowHintTvsId
        {
            get {
                if (window_hint_tvs_id == 0u)
                {
                    if (PIGAutoplaySupport){
                        window_hint_tvs_id = Window.Instance.AddAuxiliaryHint("wm.tvs.win.use.tvs", "1");
                    }
                    FSLogger.InfoC("tvs hint id = %d1...", window_hint_tvs_id);
                }
                return window_hint_tvs_id;
            }
        }

        public static string WindowHintTvsState
        {
            // Reads the live hint value from the window, not the cached windowHintTvsState;
            // without feature support it reports "0".
            get { return (PIGAutoplaySupport) ? Window.Instance.GetAuxiliaryHintValue(WindowHintTvsId) : "0"; }
            set 
            {
                // Without feature support assignments are ignored. Otherwise the cached value
                // suppresses writes that repeat the last value set here.
                if (PIGAutoplaySupport && windowHintTvsState != value)
                {
                    Window.Instance.SetAuxiliaryHintValue(WindowHintTvsId, value);
                    FSLogger.InfoC("tvs hint change - %s1", s1: value);
                    windowHintTvsState = value;
                }
            }
        }

        /// <summary>
        /// Last value written through WindowHintTvsState; starts null so the first supported
        /// assignment always reaches the window.
        /// </summary>
        private static string windowHintTvsState = null;

        private static bool? isWideWindow = null;
        /// <summary>
        /// Computed once on first read and cached; a missing or zero-sized window reports false
        /// permanently.
        /// </summary>
        public static bool IsWideWindow
        {
            get
            {
                if (!isWideWindow.HasValue)
                {
                    isWideWindow = false;
                    UnitSize size = TVWindow.GetWindowUnitSize(Window.Instance);
                    if (size != null && size.Height != 0 && size.Width != 0)
                    {
                        int wide = (size.Width > size.Height) ? size.Width : size.Height;
                        int narrow = (size.Width > size.Height) ? size.Height : size.Width;
                        // Tests an aspect ratio of at least 7:3 without division. 1920x1080 gives
                        // 5760 vs 7560, not wide; 2560x1080 gives 7680 vs 7560, wide. Portrait
                        // sizes are handled by ordering the sides first.
                        if (wide*3 >= narrow*7)
                        {
                            FSLogger.ErrorC("windowSize[%d1x%d2], isWideWindow[T]", size.Width, size.Height);
                            isWideWindow = true;
                        }
                    }
                }

                return isWideWindow.Value;
            }
        }

        private static FocusState focusedState = null;
        public static FocusState FocusedState
        {
            get
            {
                // Creates a None focus state on demand, so callers never see null even after
                // FocusedState is set to null.
                if (focusedState == null) focusedState = new FocusState(FocusType.None);
                return focusedState;
            }
            set
            {
                focusedState = value;
            }
        }

        public static FocusType FocusedViewType()
        {
            return FocusedState.Type;
        }

        public static bool IsFocused(FocusType type)
        {
            return FocusedState.Type == type;
        }

        /// <summary>
        /// Collapses menu focus types into the page they belong to. SideBar and ExternalPage map to
        /// themselves, and any other type, including None, falls back to SideBar.
        /// </summary>
        public static FocusType ReturnFocusType()
        {
            switch (FocusedState.Type)
            {
                case FocusType.SideBar:
                    return FocusType.SideBar;

                case FocusType.Page:
                case FocusType.LauncherMenu:
                    return FocusType.Page;

                case FocusType.SystemPage:
                case FocusType.SystemMenu:
                    return FocusType.SystemPage;

                case FocusType.PartialPage:
                case FocusType.PartialMenu:
                    return FocusType.PartialPage;

                case FocusType.ExternalPage:
                    return FocusType.ExternalPage;
            }
            return FocusType.SideBar;
        }

        /// <summary>
        /// These three counters are only reported by the periodic trace log in the FocusedTile
        /// setter; callers keep them current.
        /// </summary>
        public static int ViewPluginPageCount {
            get;
            set;
        } = 0;

        public static int ViewPluginTileCount {
            get;
            set;
        } = 0;

        public static int ViewPluginLayerCount {
            get;
            set;
        } = 0;

        public static bool TtsEnabled {
            get;
            set;
        } = false;

        public static bool FirstFocus{
            get;
            set;
        } = false;

        //cold boot mode from cexe start for button setting
        public static bool IsColdBoot{
            get;
            set;
        } = false;

        //wake up mode from instant on for button setting
        public static bool IsInstantOn {
            get;
            set;
        } = false;

        public static bool WaitingPause{
            get;
            set;
        } = false;

        public static ScrollItemLayout.ScrollTypes CurrentScrollType {
            get;
            set;
        } = ScrollItemLayout.ScrollTypes.CLICK;

        public static bool LowMemory {
            get;
            set;
        } = false;

        public static int MainThreadId {
            get;
            set;
        } = 0;

        public static bool IsResume {
            get;
            set;
        } = false;

        public static bool IsResumeByReturnOrExit {
            get;
            set;
        } = false;

        public static bool ShowLoading {
            get;
            set;
        } = false;

        /// <summary>
        /// Starts at None until a caller reports how the view was shown with a recent app.
        /// </summary>
        public static RecentAppSupportType ShownWithRecentApp {
            get;
            set;
        } = RecentAppSupportType.None;

        public static string APP_TITLE {
            get;
            set;
        }

        public static string PARTIAL_UI_TYPE {
            get;
            set;
        }

        public static bool LineEffect {
            get;
            set;
        } = false;

        public static bool DisableAutoUpdateVideoGeometry {
            get;
            set;
        } = false;

        public static bool ManualScreenGeometryUpdate{
            get;
            set;
        } = false;

        public static RemoteType LastInputRemoteType{
            get;
            set;
        } = RemoteType.Main;

        /// <summary>
        /// A plain public list rather than an event, so callers add and remove their
        /// Action&lt;bool&gt; handlers directly and whoever raises it must walk the list.
        /// </summary>
        public static List<Action<bool>> ContentVisibilityChanged = new List<Action<bool>>();

        public static FocusMoveDirection CurrentFocusDirection {
            get;
            set;
        } = FocusMoveDirection.None;

        public static bool IsQuickLauncherMode {
            get;
            set;
        } = false;

        /// <summary>
        /// Starts at None until a caller sets the sidebar state.
        /// </summary>
        public static SidebarState SidedbarState {
            get;
            set;
        } = SidebarState.None;

        /// <summary>
        /// All events start null; the *Invoke helpers use null-conditional calls, so raising them
        /// with no subscribers is safe to do.
        /// </summary>
        public static event Action ShowFinished = null;
        public static event Action<bool> PopupVisibilityChanged = null;
        public static event Action pageLoadingCompleted = null;
        public static event Action FocusChanged = null;
        public static event Action TabChanged = null;
        public static event Action WakeupByChannelKey = null;
        public static event Action AngleChanged = null;
        public static event Action<bool> WindowFocusChanged = null;
        private static bool? shown = null;
        private static int moveFocusCount = 0;
        private static Tile focusedTile = null;
        private static Tile curretTabTile = null;
        /// <summary>
        /// Initialised to ShowMode.None so the CurrentMode getter and the first group comparison in
        /// its setter have a value.
        /// </summary>
        private static ShowMode? currentMode = ShowMode.None;
        private static string currShowState = null;
        /// <summary>
        /// windowFocused, portraitMode and longPressed start as false rather than null, so their
        /// lazy-default branches only matter before these initialisers run.
        /// </summary>
        private static bool? windowFocused = false;
        private static bool? portraitMode = false;
        private static bool? longPressed = false;
        private static bool? movingState = null;
        private static bool? menuDisplayed = null;
        private static bool? externalPageDisplayed = null;
		private static AutoPlayType? autoPlayTimeForTV = null;
        private static bool? tvsSession = null;

        /// <summary>
        /// Only flips Left and Right; Up, Down, None and any other direction are left unchanged.
        /// </summary>
        public static void ReverseCurrentDireciton() {
            if (CurrentFocusDirection == FocusMoveDirection.Left)
                CurrentFocusDirection = FocusMoveDirection.Right;
            else if (CurrentFocusDirection == FocusMoveDirection.Right)
                CurrentFocusDirection = FocusMoveDirection.Left;
        }
    }
}
