/*
 * Defines one genre tile, identified by an instance id that is a key of GenreManager's dictionary:
 * either the launcher key or a genre id written as a decimal string. It creates a single
 * CompGenreTileElement with the same id to render the tile. On selection it sends a click KPI
 * event that carries the tile's title and index from GenreManager, plus the previous and current
 * tab from TabReader.
 */
using System;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using System.Collections.Generic;
using Tizen.TV.Logger;
using Tizen.Tv.App.Components.EPG;

namespace Tizen.Tv.App.CoBA.Components.EPG
{
    /// <summary>
    /// Dynamic component for EPG Genre List
    /// </summary>
    public class CompGenreTile : Component
    {
        public static readonly string CLASS_ID = "s/epg.genre";

        /// <summary>
        /// Kept so OnSelected can look up this tile's GenreManager entry.
        /// </summary>
        private string InstanceId = "";

        public CompGenreTile(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            InstanceId = instanceId;

            Elements = new CompGenreTileElement[1] { new CompGenreTileElement(this, instanceId) };
            CurrentElement = Elements[0];

            FSLogger.DebugC("CompGenreTile Constructor - %s1", instanceId);
        }

        public new static Component Alloc(Component parent, string instanceId)
        {
            return new CompGenreTile(parent, instanceId);
        }

        public override void OnSelected(Tizen.TV.Service.CoBA.BPI.Element element)
        {
            base.OnSelected(element);

            // If the key is no longer in the dictionary, for example after a rebuild, a default
            // UIData is returned, so the title and index in the KPI text are defaults.
            UIData uiData = GenreManager.Instance.GetGenreData(InstanceId);

            // send KPI
            string service_name = Const.KPI_SERVICE_NAME;
            string event_id = "EPG_TILE_CLICK";
            string group_id = "EV701";
            // The text has the form "
            // {appver=…;selected_title=…;selected_number=…;previous_tab=…;current_tab=…}"; for
            // example, the first entry added by SetGenreData reports selected_number=0.
            string display_text = " {appver=" + ResourceEPG.GetAppVersion() +
                ";selected_title=" + uiData.title + 
                ";selected_number=" + uiData.index.ToString() +
                ";previous_tab=" + TabReader.Instance.PreviousTab +
                ";current_tab=" + TabReader.Instance.CurrentTab + "}";

            FSLogger.DebugC("%s1 Send KPI %s2 %s3 %s4 %s5",
                ResourceEPG.PACKAGE_ID, service_name, event_id, group_id, display_text);
            Logger.AddEventLogAsync(service_name, event_id, group_id, display_text, null, IntPtr.Zero);
        }

    }
}
