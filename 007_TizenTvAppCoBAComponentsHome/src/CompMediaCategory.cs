/*
 * Builds the media tab shown in the home sidebar and decides when it takes focus. The element
 * turns a fixed set of titles, icons and color chips into UI JSON, and adds a bottom background
 * only when the disclaimer default-agree check fails. The component registers itself for power,
 * disclaimer and SSO config events. focusCount is shared between WantToFocus and OnPowerChange,
 * which resets it at power off. Requests to add apps or sources are passed straight to
 * CategoryManager.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA2.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Element of Home.Category.Media
    /// </summary>
    public class CompMediaCategoryElement : Element
    {
        public CompMediaCategoryElement(Entity parent, string json = null)
            : base(parent, json)
        { }

        /// <summary>
        /// To update UI Json
        /// </summary>
        public override void Update()
        {
            // Top-level keys of the UI JSON. The extension map built below is nested under the
            // "extension" key before serialization.
            var json = new Dictionary<string, object>() {
                { "title", ResourceTab.Text(ResourceTab.TextType.HOME) },
                { "focused_icon", ResourceTab.Image(ResourceTab.ImageType.SIDEBAR_MEDIA_ICON) },
                { "type", "TabMediaLayer" }
            };
            var extension = new Dictionary<string, object>() {
                { "bp_id", "com.quavilor.tv.home.media" },
                { "selected_icon", ResourceTab.Image(ResourceTab.ImageType.SIDEBAR_MEDIA_SELECTED_ICON) },
                { "color_table", ResourceTab.Image(ResourceTab.ImageType.MEDIA_COLOR_TABLE) },
                { "sidebar_colorchip", "CC_HomeBG_Side_Home" },
                { "sidebar_spread_colorchip", "CC_Home_BG_Side_Black" },
                { "sidebar_fold_bg", ResourceTab.Image(ResourceTab.ImageType.BG_SIDEBAR_CLOSED) },
                { "lighting_url_portrait", ResourceTab.Image(ResourceTab.ImageType.MEDIA_LIGHTING_PORTRAIT) },
                { "lighting_url", ResourceTab.Image(ResourceTab.ImageType.MEDIA_LIGHTING) },
                { "bg_colorchip", "CC_HomeBG_Main_Home" },
                { "bg_dim_colorchip", "CC_HomeBG_Dim_Home" },
                { "menu_colorchip", "CC_Home_Option" },
                { "sidebar_system_colorpreset", "CP_Home_Icon_Home" },
                { "sidebar_system_color_normal", "CC_Home_Menu1100" },
                { "sidebar_system_color_selected", "CC_Home_Menu1100" },
                { "sidebar_system_color_disabled", "CC_Home_Menu130" },
                { "loading_icon", ResourceTab.Image(ResourceTab.ImageType.LOADING_ICON) },
                { "preloading", true },
                { "show_knox_logo", true }
            };

            // Only when IsDisclaimerAgreeDefault returns false is the extra bottom background
            // resource added, so the JSON carries one more extension key in that case.
            if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                extension.Add("bg_bottom_resource", ResourceTab.Image(ResourceTab.ImageType.DUMBTV_BG));
            }

            json.Add("extension", extension);

            // Every call rebuilds and reserializes both maps from scratch, so resource and
            // disclaimer lookups are evaluated again each time.
            UIJson = JsonMap.Serialize(json);
        }
    }

    /// <summary>
    /// Component of Home.Category.Media
    /// </summary>
    public class CompMediaCategory : Component, FSPowerManager.IListener, IDisclaimerChangedListener,
        IConfigIntListener
    {
        /// <summary>
        /// Passed to the base constructor as this component's class id.
        /// </summary>
        public static readonly string CLASS_ID = "d/media.category"; // [domain]/[map].[component] d(dynamic) / m(media)

        /// <summary>
        /// Counts WantToFocus calls since construction or since the last power-off, so the reboot
        /// priority boost applies only to the first call.
        /// </summary>
        private int focusCount = 0;
        private FSPowerManager powerManager = null;
        /// <summary>
        /// Cached SSO_LOGIN value used by OnChange to detect a real change. It stays -1 until the
        /// background read stores a value, and it is never read when not in sidebar mode.
        /// </summary>
        private int sso_Login = -1;

        public CompMediaCategory(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            LaunchAppOnSelect = false;
            m_control = new ComponentControl(this, new CompMediaCategoryCache());

            // element generation
            Elements = new Element[] {
                new CompMediaCategoryElement(this) // [OPTIONAL] json
            };
            // set current element
            CurrentElement = Elements[0];

            // Registers as a listener so OnPowerChange can reset focusCount. The finalizer removes
            // this registration.
            powerManager = new FSPowerManager();
            powerManager.SetListener(this);

            // Lets OnDisclaimerChanged reload the children whenever the disclaimer state changes.
            Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);

            FSLogger.DebugC("MediaLauncherManager create in SetLauncherManager");
            AppListManager.SetLauncherManager(MediaLauncherManager.GetInstance());

            if (TVSystemInfo.IsSideBarMode)
            {
                // Registration and the first read are handed to FSParallelThread.Task instead of
                // running inline in the constructor. Because registration comes first, changes
                // that arrive after the read still reach OnChange.
                FSParallelThread.Task(o =>
                {
                    FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SSO_LOGIN, this);
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SSO_LOGIN, out sso_Login);
                    return null;
                }, null, false, 5000);
            }
        }

        /// <summary>
        /// Handling when SSO value is changed.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="changedValue"></param>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.ErrorC("key: %s1, changedValue : %d1, sso_Login: %d2", changedValue, sso_Login, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(key));
            switch (key)
            {
                case FSConfigAdapter.IntKey.SSO_LOGIN:
                    {
                        // Acts only when the value differs from the cached one, login is enforced
                        // and the user is not logged in. Example: cached 0, changedValue 1,
                        // enforced and logged out, so it proceeds; changedValue 0 does nothing.
                        if (sso_Login != changedValue && SsoUtil.CheckEnforceLogin() && !SsoUtil.IsLogin())
                        {
                            FSLogger.ErrorC("OnSSOChanged");
                            int useService;
                            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SETTING_USE, out useService);
                            // When SETTING_USE is 1, the package named by
                            // CATEGORY_MEDIA_MANAGER_PACKAGE is launched with switch_page set to
                            // this component's ID. Otherwise the page for Node is reloaded, and
                            // that step is skipped when GetExtInstance returns null.
                            if (useService == 1)
                            {
                                var param = new Dictionary<string, string> { { "switch_page", ID } };
                                string launchApp;
                                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CATEGORY_MEDIA_MANAGER_PACKAGE, out launchApp);
                                AppLauncher.LaunchApp(launchApp, param, false);
                            }
                            else
                            {
                                // refresh category
                                BPIFactory.GetExtInstance()?.RequestLoadPage(Node);
                            }
                        }
                        // Updated in every case, so repeating the same value later does not
                        // trigger the launch or reload again.
                        sso_Login = changedValue;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Detaches from the power manager that the constructor registered with.
        /// </summary>
        ~CompMediaCategory()
        {
            powerManager.RemoveListener(this);
            powerManager = null;
        }

        /// <summary>
        /// Alloc Media Category Component. This function is called from CompManager
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static Component Alloc(Component parent, string instanceId)
        {
            // Factory entry point, with the same arguments as the constructor.
            return new CompMediaCategory(parent, instanceId);
        }

        /// <summary>
        /// Selected of Element handler
        /// </summary>
        /// <param name="element"></param>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            FSLogger.DebugC("%s1 Selected", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, ID);
        }

        /// <summary>
        /// Check Media Category is focused or not
        /// Media Cat always focused for domain test
        /// </summary>
        /// <param name="priority"></param>
        /// <returns></returns>
        public override bool WantToFocus(ref int priority)
        {
            // Baseline priority. Every path returns true, so only the priority value varies.
            priority = 10;
            // With power on, the priority stays 10 and the reboot mode is not consulted.
            if (powerManager.PowerState() == FSPowerManager.State.On)
            {
                FSLogger.InfoC("Power is on. priority : %d1 / focusCount : %d2", priority, focusCount);
                ++focusCount;
                return true;
            }

            int isReboot;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TV_REBOOT_MODE, out isReboot);
            // Example: power not On, TV_REBOOT_MODE 1 and focusCount 0 give priority 200 and leave
            // focusCount at 1. Later calls get 10 until a power-off resets the count.
            if (isReboot != 0 && focusCount == 0)
            {
                priority = 200;
            }
            ++focusCount;
            FSLogger.InfoC("priority : %d1 / focusCount : %d2", priority, focusCount);
            return true;
        }

        /// <summary>
        /// The priority is filled in by CategoryManager through the ref parameter, and its result
        /// decides whether this category accepts the app.
        /// </summary>
        public override bool WantToAddApp(ref int priority, string storeId)
        {
            return CategoryManager.CheckAddAppPri(ref priority, storeId);
        }

        /// <summary>
        /// Adds the app through CategoryManager, which receives only the store id.
        /// </summary>
        public override void AddApp(string storeId)
        {
            CategoryManager.AddAppToMedia(storeId);
        }

        /// <summary>
        /// As with apps, the source priority and acceptance are decided by CategoryManager.
        /// </summary>
        public override bool WantToAddSource(ref int priority, string componentId)
        {
            return CategoryManager.CheckAddSourcePri(ref priority, componentId);
        }

        public override void AddSource(string componentId, AddToHomeManager.AddToHomeFrom from)
        {
            CategoryManager.AddSourceToMedia(componentId, from);
        }

        /// <summary>
        /// Background variant of AddSource, passing the same origin value through.
        /// </summary>
        public override void AddSourceBG(string componentId, AddToHomeManager.AddToHomeFrom from)
        {
            CategoryManager.AddSourceBGToMedia(componentId, from);
        }

        private bool IsDuplicatedChild(string childID)
        {
            // A temporary AppListManager is built with a null change listener just to run
            // CheckComponent on the id.
            var al = new AppListManager((IChangeApp)null);
            return al.CheckComponent(childID);
        }

        /// <summary>
        /// Handler of system power state changed.
        /// </summary>
        /// <param name="current">power state of current</param>
        /// <param name="previous">power state of previous</param>
        public void OnPowerChange(FSPowerManager.State current, FSPowerManager.State previous)
        {
            switch (current)
            {
                case FSPowerManager.State.Off:
                    // Only Off matters. Resetting the count lets the next WantToFocus apply the
                    // reboot priority again.
                    focusCount = 0;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Disclaimer changed.
        /// </summary>
        /// <param name="arg">changed information</param>
        public void OnDisclaimerChanged(object arg)
        {
            FSLogger.DebugC("");
            // The disclaimer state decides whether bg_bottom_resource appears in the element's UI
            // JSON, so the children are reloaded after each change.
            ReloadChild();

        }
    }
}
