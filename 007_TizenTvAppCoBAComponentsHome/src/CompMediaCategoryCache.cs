/*
 * Cache that supplies the child class IDs of the media category component. Android TV models get
 * no children, so items is null. Other models get "d/topbanner" followed by "d/tabs.nativeTV"
 * before the disclaimer is agreed, or "d/tabs" after it.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// 둘러보기 컴포넌트 캐쉬
    /// </summary>
    public class CompMediaCategoryCache : ComponentCache
    {
        public CompMediaCategoryCache()
        {
        }

        /// <summary>
        /// Returns true on every path, so the result flag cannot tell the Android TV case apart;
        /// callers must check items for null.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            if (FSSystemProperty.IsAndroidTV)
            {
                FSLogger.InfoC("No child for AoT model");
                items = null;
                return true;
            }

            var itemsList = new List<string>();
            itemsList.Add("d/topbanner");

            if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                itemsList.Add("d/tabs.nativeTV");
            }
            else
            {
                itemsList.Add("d/tabs");
            }
            

            foreach (var item in itemsList)
                FSLogger.DebugC(item);

            items = itemsList.ToArray();
            return true;
        }
    }
}
