/*
 * Builds the sidebar's first screen. SidebarCompFirstScreenCache produces the ordered list of item
 * IDs that make up the screen. SidebarFirstScreenElement produces the config JSON that names which
 * item gets default focus. The item list depends on disclaimer agreement, the categories held by
 * CategoryListManager, FSSystemProperty model flags and two marker files under /home/owner/share.
 * Update checks the children actually present in its parent SidebarFirstscreen, so a focus target
 * the item list left out falls back to d/media.category.
 */
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Com.Quavilor.TV.Home.Sidebar
{
    public static class HomeSidebarReady
    {
        internal static readonly string dbReady = "/home/owner/apps_rw/com.quavilor.tv.home.sidebar/shared/trusted/db_ready";
    }

    /// <summary>
    /// Supplies the first screen's component IDs; the order in which entries are appended is the
    /// order of the returned array.
    /// </summary>
    public class SidebarCompFirstScreenCache : ComponentCache
    {
        public SidebarCompFirstScreenCache(Component component) : base(component)
        {

        }

        /// <summary>
        /// Always returns true, and items always starts with d/tizenlogo, s/home.layer.account and
        /// s/searchtab in that order.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            var list = new System.Collections.Generic.List<string>();

            // TopBar Item must place at the top of list
            list.Add("d/tizenlogo");

            // Account Component
            list.Add("s/home.layer.account");

            list.Add("s/searchtab");

            // With the disclaimer agreed, categories come from CategoryListManager, and a null or
            // empty result falls back to art, lifeplus and media so the screen still gets
            // categories. Otherwise a fixed set is used, with two extra categories between
            // lifeplus and media when IsAndroidTV is set.
            if (Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                var categoryList = Singleton<CategoryListManager>.GetInstance().GetCategories();
                if (categoryList == null || categoryList.Count == 0)
                {
                    FSLogger.DebugC("List has no item", 9999999, 9999999, 9999999, 9999999, 9999999, null, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "GetItems", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Components/CompFirstScreen.cs", 42);
                    list.Add("d/art.category");
                    list.Add("d/lifeplus.category");
                    list.Add("d/media.category");
                }
                else
                {
                    // The stored categories are added as given, with no deduplication against
                    // entries already in the list.
                    list.AddRange(categoryList);
                }
            }
            else
            {
                list.Add("d/art.category");
                list.Add("d/lifeplus.category");
                if (FSSystemProperty.IsAndroidTV)
                {
                    FSLogger.InfoC("AoT model", 9999999, 9999999, 9999999, 9999999, 9999999, null, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "GetItems", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Components/CompFirstScreen.cs", 59);
                    list.Add("d/lifeplus.aot.category");
                    list.Add("d/game.cnaot.category");
                }
                list.Add("d/media.category");
            }

            // Appended after the whole category block, so these follow whatever categories were
            // added above.
            if (FSSystemProperty.IsAndroidTV)
            {
                list.Add("s/cnapps");
                list.Add("s/cniot");
            }

            list.Add("d/menu.category");

            if (!FSSystemProperty.IsBizTV)
            {
                list.Add("s/privacy_app");
            }

            list.Add("d/partialuilauncher");

            list.Add("d/mobilebff");
            list.Add("s/home.account.nudge");
            list.Add("s/smartthings.updater");

            if (FSSystemProperty.IsEdenForB2BTV)
            {
                list.Add("s/htv.sidebar.service");
            }

            // Test hook: if this file merely exists, d/work.category goes immediately before
            // d/media.category unless it is already listed. For example, [..., art, lifeplus,
            // media, ...] becomes [..., art, lifeplus, work, media, ...].
            if (System.IO.File.Exists("/home/owner/share/workhome_test"))
            {
                FSLogger.ErrorC("Workhome Test Mode. Please Change the FMS Key.[com.quavilor/featureconf/workmode.support = true]", 9999999, 9999999, 9999999, 9999999, 9999999, null, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "GetItems", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Components/CompFirstScreen.cs", 91);
                if (!list.Contains("d/work.category"))
                {
                    var mediaIndex = list.FindIndex(item => item == "d/media.category");
                    list.Insert(mediaIndex, "d/work.category");
                }
            }

            // Same hook for d/game.category. It runs after the work insertion, so with both marker
            // files present the order ends work, game, media.
            if (System.IO.File.Exists("/home/owner/share/gamehome_test"))
            {
                FSLogger.ErrorC("GameHome Test Mode", 9999999, 9999999, 9999999, 9999999, 9999999, null, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "GetItems", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Components/CompFirstScreen.cs", 101);
                if (!list.Contains("d/game.category"))
                {
                    var mediaIndex = list.FindIndex(item => item == "d/media.category");
                    list.Insert(mediaIndex, "d/game.category");
                }
            }

            // d/logo is appended last, after the test-mode insertions, and only when IsAndroidTV
            // is not set.
            if (!FSSystemProperty.IsAndroidTV)
            {
                list.Add("d/logo");
            }

            items = list.ToArray();
            return true;
        }
    }

    /// <summary>
    /// Emits the first screen's configuration as UIJson rather than an item list.
    /// </summary>
    public class SidebarFirstScreenElement : Element
    {
        private const string MEDIA_CATEGORY_ID = "d/media.category";
        /// <summary>
        /// Preferred focus target; the constructor switches it to d/game.category when IsArk is
        /// set, and MEDIA_CATEGORY_ID is the fallback in every other case.
        /// </summary>
        private string defaultFocusID = MEDIA_CATEGORY_ID;

        public SidebarFirstScreenElement(Entity parent, string json = null) : base(parent, json)
        {
            if (FSSystemProperty.IsArk)
            {
                defaultFocusID = "d/game.category";
            }
        }

        /// <summary>
        /// Rebuilds UIJson as {"title", "type":"Config", "hide_priority":"window",
        /// "extension":{"default_focus": id}}. The id is chosen on each call from the parent's
        /// current children, so children added later are only seen by a later Update.
        /// </summary>
        public override void Update()
        {
            Newtonsoft.Json.Linq.JObject item = new Newtonsoft.Json.Linq.JObject();
            item.Add("title", "Smart Hub");
            item.Add("type", "Config");
            item.Add("hide_priority", "window");

            var firstscreen = Parent as SidebarFirstscreen;
            // If Parent is not a SidebarFirstscreen, the null-conditional chain leaves
            // defaultFocusComponent null and focus falls back to the media category.
            var categoryList = firstscreen?.ChildAll();
            var defaultFocusComponent = categoryList?.Where(comp => comp.ID == defaultFocusID)?.FirstOrDefault();
            // Example: on an IsArk model whose parent has no d/game.category child,
            // checkedDefFocusId becomes d/media.category and the else branch below logs the
            // substitution.
            string checkedDefFocusId = defaultFocusComponent == null ? MEDIA_CATEGORY_ID : defaultFocusID;

            // When login is enforced but the user is logged out, focus goes to the media category
            // regardless of which children exist.
            if (SsoUtil.CheckEnforceLogin() && !SsoUtil.IsLogin())
            {
                FSLogger.InfoC("[SSO Logout] Set to Media Category", 9999999, 9999999, 9999999, 9999999, 9999999, null, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "Update", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Components/CompFirstScreen.cs", 147);
                checkedDefFocusId = MEDIA_CATEGORY_ID;
            }
            else
            {
                if (checkedDefFocusId != defaultFocusID)
                {
                    FSLogger.InfoC("%s1 is not exist. Set Default focus to %s2", 9999999, 9999999, 9999999, 9999999, 9999999, defaultFocusID, checkedDefFocusId, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "Update", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Components/CompFirstScreen.cs", 154);
                }
            }

            Newtonsoft.Json.Linq.JObject extension = new Newtonsoft.Json.Linq.JObject();
            extension.Add("default_focus", checkedDefFocusId);
            item.Add("extension", extension);

            FSLogger.InfoC("default_focus: %s1", 9999999, 9999999, 9999999, 9999999, 9999999, checkedDefFocusId, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "Update", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Components/CompFirstScreen.cs", 165);
            UIJson = item.ToString();
            FSLogger.DebugC(UIJson, 9999999, 9999999, 9999999, 9999999, 9999999, null, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "Update", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Components/CompFirstScreen.cs", 167);
        }
    }
}
