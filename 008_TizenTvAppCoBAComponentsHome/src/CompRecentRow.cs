/*
 * Runs the recent row component and the element that describes it. The constructor creates a cache
 * whose change notices arrive in OnCacheUpdated. It hands that cache to a ComponentControl and
 * sets up the single RecentRowElement. The isValid flag is true only between Run and OnExit, and
 * only in that window do cache notices reload the children. OnExit disposes the cache and drops
 * the reference to it.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using static Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// The recent row d/recent.row (the home tab's d/recent.row@OnNow): the recent PIG layer, then the sections its
    /// cache (CompCacheRecentRow) builds from the TV Plus support, the live channels and the sources.
    /// </summary>
    public class CompRecentRow : Component
    {
        /// <summary>
        /// Same string as the class id in the summary; it is passed to the base constructor.
        /// </summary>
        public const string CLASS_ID = "d/recent.row";

        /// <summary>
        /// Created in the constructor; null after OnExit has run.
        /// </summary>
        private CompCacheRecentRow cache = null;
        /// <summary>
        /// Gates OnCacheUpdated: true from Run until OnExit.
        /// </summary>
        private bool isValid = false;

        public CompRecentRow(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // The callback is passed as a method group, so the cache can call OnCacheUpdated at
            // any time, including before Run.
            cache = new CompCacheRecentRow(OnCacheUpdated);
            // The control object receives both this component and its cache.
            m_control = new ComponentControl(this, cache);
            Elements = new Element[] { new RecentRowElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompRecentRow(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            DebugC(ID);
            // The flag is raised before base.Run, so a cache notice that arrives during the run
            // already reloads.
            isValid = true;
            // Whatever syncCount the caller passes, the base Run always receives 1.
            base.Run(1);
        }

        public override void OnExit()
        {
            DebugC(ID);
            base.OnExit();
            // Cleared after the base exit, so notices that come in from here on are ignored.
            isValid = false;
            // The null-conditional call makes a second OnExit harmless, because cache is already
            // null by then.
            cache?.Dispose();
            cache = null;
        }

        public void OnCacheUpdated(object obj)
        {
            // Notices from before Run or after OnExit are dropped without reloading.
            if (isValid)
            {
                ReloadChild();
            }
        }
    }

    /// <summary>
    /// The row's single element; unlike the setup tile's element, it calls the one-argument base
    /// constructor.
    /// </summary>
    public class RecentRowElement : Element
    {
        public RecentRowElement(Entity parent) : base(parent)
        {
        }

        /// <summary>A list layer under the localised "Recent" title.</summary>
        public override void Update()
        {
            // The title text comes from ResourceLiveTV; "extension" nests layer_type, so the
            // result is {"title":..., "extension":{"layer_type":"list"}}.
            var jsonObj = new Dictionary<string, object>()
            {
                { "title", ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_UNIVERSAL_RECENT) },
                { "extension", new Dictionary<string, object>() { { "layer_type", "list" } } },
            };
            this.UIJson = JsonMap.Serialize(jsonObj);
        }
    }
}
