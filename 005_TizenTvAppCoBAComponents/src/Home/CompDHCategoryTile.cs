/*
 * Home-screen tile component that reads its JSON from PreviewManager by instance id, keeps two
 * parsed models of that JSON (tile data and launch data), and passes UI JSON to a single element.
 * Run creates the element and gives it the raw data as its UIJson, or hides the tile and gives it
 * a Dummy type when there is no data. The element's Update reads the data again, refreshes the
 * parent's models through UpdateTileData and rewrites the lock-related fields. OnSelected applies
 * a similar lock check to choose locked or unlocked launch parameters, and OnExit clears the
 * shared models.
 */
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.Service.CoBA.Common.FSJson;
using Tizen.TV.Service.CoBA.Core;
using Tizen.NUI;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompDHCategoryTile : Component
    {
        public static readonly string CLASS_ID = "d/dhcategory.layer.tile";
        public DHCategoryTileData tileData = null;
        WebAppTileLaunchData launchData = null;
        private Tizen.NUI.Timer unRegisterTimer = null;

        public CompDHCategoryTile(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("CompDHCategoryTile %s1", s1: instanceId);
        }

        ~CompDHCategoryTile()
        {
            FSLogger.DebugC(InstanceID);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompDHCategoryTile(parent, instanceId);
        }

        public override void Run(int syncCount = 0)
        {
            FSLogger.DebugC("Run : %s1 / %d1", s1: InstanceID, d1: syncCount);
            try
            {
                using (new CheckTime("CompDHCategoryTile:" + InstanceID))
                {
                    // There is exactly one element, and CurrentElement points to it; the element's
                    // Update reaches back to this component through its Parent.
                    Elements = new Element[]{
                        new CompDHCategoryTileElement(this)
                    };
                    CurrentElement = Elements[0];
                }

                var previewData = PreviewManager.GetInstance().Data(InstanceID);
                if (string.IsNullOrEmpty(previewData))
                {
                    FSLogger.ErrorC("PreviewManager Data for %s1 is empty", s1: InstanceID);
                    // Empty preview data hides the tile but still gives the element a minimal
                    // JSON, so UIJson is never left unset.
                    Visible = false;

                    // For dummy tile
                    var json = new JsonMapPair();
                    json.Add("type", "Dummy");
                    CurrentElement.UIJson = json.ToJsonString();
                    json.Dispose();
                }
                else
                {
                    FSLogger.DebugC("  DATA:%s1", s1: previewData);
                    // Parsing here fills tileData and launchData before base.Run, so ContentInfo
                    // and OnSelected can use them at once.
                    UpdateTileData(previewData);
                    CurrentElement.UIJson = previewData;
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            // base.Run is reached even when the try block threw, so the component still runs with
            // whatever element state was set before the exception.
            base.Run(syncCount);
        }

        public override void OnExit()
        {
            base.OnExit();
            FSLogger.DebugC("OnExit %s1", s1: InstanceID);
            CurrentElement = null;
            Elements = null;
            tileData = null;
            launchData = null;
        }

        public override void OnSelected(Element element)
        {
            FSLogger.DebugC("OnSelected %s1", s1: element.Parent.ID);
            base.OnSelected(element);

            // launchData is null when there was no preview data or it failed to deserialize, so
            // selection does nothing beyond the base handling.
            if (launchData == null)
            {
                FSLogger.ErrorC("LaunchData is null");
                return;
            }

            WebAppTileLauncher launcher = null;
            if (tileData?.additionalDataForLock?.is_need_check_lock == true)
            {
                // parental_rating_values is preferred, and parental_rating is used only when it is
                // null.
                var ratingString = tileData?.content_detail?.parental_rating_values ?? tileData?.content_detail?.parental_rating;
                // The rating check runs only when is_need_check_lock is true, and a true
                // extension.is_lock also counts as locked.
                bool isLocked = Singleton<RatingLockInfo>.GetInstance().IsContentRatingLocked(ratingString) ||
                 tileData?.extension?.is_lock == true;
                if (isLocked)
                {
                    // The locked case builds a new WebAppTileLaunchData from launchData, so the
                    // lock URL and app id go only into this launch and not into the stored launch
                    // data.
                    var newLaunchData = new WebAppTileLaunchData(launchData);
                    newLaunchData.action_play_url = tileData?.additionalDataForLock?.lock_action_play_url;
                    newLaunchData.extra_app_id = tileData?.additionalDataForLock?.lock_extra_app_id;
                    launcher = new WebAppTileLauncher(newLaunchData, this);
                }
                else
                {
                    // The unlocked case writes the unlock URL straight into the stored launchData,
                    // so it remains for later selections.
                    launchData.action_play_url = tileData?.additionalDataForLock?.unlock_action_play_url;
                    launcher = new WebAppTileLauncher(launchData, this);
                }
            }
            else
            {
                launcher = new WebAppTileLauncher(launchData, this);
            }

            if (launcher?.Launch() == false)
            {
                FSLogger.ErrorC("Launch Failed!!!");
            }
        }

        public override bool WantToMaintainLastFocus()
        {
            // If the need_return key is absent (null), the method returns false; otherwise the
            // value is unboxed with a bool cast.
            var needReturn = Singleton<Vdb>.GetInstance().DataCustomKey("need_return");
            if (needReturn != null)
            {
                FSLogger.DebugC("needReturn: %s1", s1: (bool)needReturn ? "T" : "F");
                return (bool)needReturn;
            }

            return false;
        }


        /// <summary>
        /// Both models come from the same string; either one becomes null when the data is null or
        /// fails to deserialize.
        /// </summary>
        public void UpdateTileData(string data)
        {
            tileData = ParseData(data);
            launchData = LaunchData(data);
        }

        public override string ContentType()
        {
            return "ug_content";
        }

        public override string ContentInfo()
        {
            return tileData?.title;
        }

        /// <summary>
        /// Returns null for null input or a JsonException; any other exception type propagates to
        /// the caller.
        /// </summary>
        private DHCategoryTileData ParseData(string data)
        {
            if (data != null)
            {
                try
                {
                    return JsonMap.Deserialize<DHCategoryTileData>(data);
                }
                catch (JsonException e)
                {
                    FSLogger.ErrorC(" Json could not be deserialized: %s1", s1: data);
                    FSLogger.Exception(e);

                }
            }
            return null;
        }
        private WebAppTileLaunchData LaunchData(string data)
        {
            if (data != null)
            {
                try
                {
                    return JsonMap.Deserialize<WebAppTileLaunchData>(data);
                }
                catch (JsonException e)
                {
                    FSLogger.ErrorC(" Json could not be deserialized: %s1", s1: data);
                    FSLogger.Exception(e);
                }
            }
            return null;
        }
    }

    class CompDHCategoryTileElement : Element
    {
        public CompDHCategoryTileElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            try
            {
                string data = null;
                // Gives up to five reads of the data, with a 10 ms sleep after each of the first
                // four failures; a fifth failure returns without sleeping, so the wait is at most
                // about 40 ms.
                var retry = 5;
                while (retry > 0)
                {
                    data = PreviewManager.GetInstance().Data(Parent.InstanceID);
                    // Data is accepted only when it is non-empty and starts with '{'.
                    if (string.IsNullOrEmpty(data) || !data.StartsWith("{"))
                    {
                        // json string will be started from '{'.
                        if (data?.StartsWith("{") == false)
                        {
                            FSLogger.ErrorC("data is not json: %s1", s1: Parent.InstanceID);
                        }

                        // retry to check
                        if (retry == 1)
                        {
                            FSLogger.ErrorC("PreviewManager Data for %s1 is null", s1: Parent.InstanceID);
                            return;
                        }

                        Thread.Sleep(10);
                    }
                    else
                    {
                        break;
                    }

                    --retry;
                }

                // Data is accepted, but the tile models can be updated only when the parent is a
                // CompDHCategoryTile.
                var parent = Parent as CompDHCategoryTile;
                if (parent == null)
                {
                    FSLogger.ErrorC("CompDHCategoryTile %s1 is null", s1: Parent.InstanceID);
                    return;
                }

                parent.UpdateTileData(data);

                // JsonNode.Parse throws on invalid JSON; the catch below then leaves UIJson
                // unchanged.
                JsonNode node = JsonNode.Parse(data);

                if (parent.tileData?.extension?.is_lock == true)
                {
                    FSLogger.InfoC("[UG Set] extension.is_lock is true (%s1)", s1: Parent.InstanceID);
                }

                var ratingString = parent.tileData?.content_detail?.parental_rating_values ??
                parent.tileData?.content_detail?.parental_rating;

                // && binds tighter than ||, so a true extension.is_lock alone marks the tile
                // locked; otherwise it is locked only when is_need_check_lock is true and the
                // rating check reports a lock.
                if (parent.tileData?.extension?.is_lock == true ||
                parent.tileData?.additionalDataForLock?.is_need_check_lock == true &&
                    Singleton<RatingLockInfo>.GetInstance().IsContentRatingLocked(ratingString))
                {
                    node["focused_icon"] = parent.tileData?.additionalDataForLock?.lock_focused_icon;
                    node["type"] = "ImageTitlePreview";
                    // These writes, and the one in the else branch, need an extension object in
                    // the JSON; without one the indexing throws and UIJson is not updated.
                    node["extension"]["svg_width"] = parent.tileData?.additionalDataForLock?.lock_svg_width;
                    node["extension"]["svg_height"] = parent.tileData?.additionalDataForLock?.lock_svg_height;
                    node["extension"]["title_display_mode"] = "UnfocusedOnly";
                    node["extension"]["is_lock"] = true;
                }
                else
                {
                    node["extension"]["is_lock"] = false;
                }

                // Added on every update, whether or not the tile is locked.
                node["select_loading_time"] = 20;

                UIJson = node.ToJsonString();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }


    }

}
