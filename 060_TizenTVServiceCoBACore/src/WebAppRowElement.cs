/*
 * Builds the JSON UI description for a row that launches a web app identified by a store id.
 * Update reads a cached title and appName through PreviewManager, and if either is empty it looks
 * up the app once and writes the missing values back. It then serializes the title, a fixed type
 * and a list-style extension into UIJson. The resolved title stays in a field, so WebAppTitle
 * reflects the last Update. Any exception is logged, and UIJson keeps its previous value.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class WebAppRowElement : Element
    {
        private string storeId;

        private string title;

        public WebAppRowElement(Entity parent, string stored_id, string json = null) : base(parent, json)
        {
            this.storeId = stored_id;
        }

        ~WebAppRowElement()
        {
        }

        public override void Update()
        {
            using (CheckTime ct = new CheckTime("CT:Update:" + this.Parent.ID))
            {
                FSLogger.DebugC("UIJson:%s1", this.UIJson);
                try
                {
                    PreviewManager pm = new PreviewManager();
                    pm.Get(storeId, "title", ref title);

                    string appName = "";
                    pm.Get(storeId, "appName", ref appName);

                    // If the lookup finds no app, null is written to the store and title becomes
                    // null.
                    if (String.IsNullOrEmpty(title) || String.IsNullOrEmpty(appName))
                    {
                        DownloadableApp app = FSWebApp.GetAppInfoByStoreIdOrAppId(storeId);
                        if (String.IsNullOrEmpty(title))
                        {
                            pm.Set(storeId, "title", app?.Title, true);
                            title = app?.Title;
                        }

                        if (String.IsNullOrEmpty(appName))
                        {
                            // appName is filled from the app's Title, the same value used for
                            // title.
                            pm.Set(storeId, "appName", app?.Title, true);
                        }
                    }

                    var ele = new Dictionary<string, object>
                    {
                        { "title", title },
                        { "type", "WebAppLauncher" }
                    };

                    var extension = new Dictionary<string, object>
                    {
                        { "layer_style", "webappline01" },
                        { "layer_type", "list" },
                    };
                    ele.Add("extension", extension);
                    this.UIJson = JsonMap.Serialize(ele);
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Returns null until an Update has resolved a title.
        /// </summary>
        public string WebAppTitle()
        {
            return this.title;
        }
    }
}
