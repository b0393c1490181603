using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI.Library;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// [SPEC V1] Ticket Channel List Row. \n
    /// [SPEC V2] Activate Channels List Container. \n
    /// [SPEC V1] CompWebAppLayer : One of the lists being used by 'CompWebAppTileList(Ticket channel list in the preview).
    ///  CompWebAppRow contain CompWebAppLayer. CompWebAppLayer contains 'N' number of CompWebAppTile(Individual Ticket Channels in the preview). \n
    /// [SPEC V2] CompWebAppLayer : One of the lists being used the container(multi-Aits).
    /// </summary>
    internal partial class CompWebAppLayer : Component, ITimer
    {
        /// <summary>
        /// Timer that periodically requests an update of the progress tiles.
        /// </summary>
        private class UpdateTimer : ITimer
        {
            /// <summary>
            /// Interval in milliseconds, so the tiles are checked once a minute.
            /// </summary>
            public const int CHANNEL_UPDATE_INTERVAL = 60000;
            private CompWebAppLayer parent = null;
            private CSTimer updateTimer = null;

            /// <summary>
            /// Creates and starts the update timer for the given layer.
            /// </summary>
            /// <param name="parentComp">Layer whose tiles are updated</param>
            public UpdateTimer(CompWebAppLayer parentComp)
            {
                parent = parentComp;
                FSLogger.InfoC("Starting webapptile update timer [%s1] Inverval: %d1", CHANNEL_UPDATE_INTERVAL, parent?.ID);
                // The timer is created and started in the constructor, so each new UpdateTimer
                // runs at once.
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer((uint)CHANNEL_UPDATE_INTERVAL);
                updateTimer.SetHandler(this);
                updateTimer.Start();
            }

            /// <summary>
            /// The finalizer only logs; the timer itself is stopped only through Destroy.
            /// </summary>
            ~UpdateTimer()
            {
                FSLogger.InfoC("Stop webapptile update timer [%s1]", parent?.ID);
            }

            /// <summary>
            /// Stops and releases the timer.
            /// </summary>
            public void Destroy()
            {
                // Stopping with true before dropping the reference keeps a released timer from
                // firing on this layer again.
                updateTimer?.Stop(true);
                updateTimer = null;
            }

            /// <summary>
            /// Sends an event to update the tiles of the parent layer.
            /// </summary>
            /// <returns>True to keep the timer running</returns>
            public bool OnTimer()
            {
                FSLogger.InfoC("Send Event to update the progress bar on the preivew channel [%s1].", parent?.ID);
                // The update is posted as an event rather than run here, so the tiles are handled
                // by the event manager instead of inside the timer callback.
                FSEventManager.Send(parent.OnUpdateTiles, new FSEventManager.Object(null), FSEventManager.Priority.Mid);
                // Returning true keeps the timer repeating every interval until Destroy stops it.
                return true;
            }
        }

        /// <summary>
        /// Cache that lists the child tiles of the layer.
        /// </summary>
        protected class ComponentCacheWebAppLayer : ComponentCache
        {
            /// <summary>
            /// Parent InstanceID for child item query
            /// </summary>
            public string InstanceID { get; set; }
            private Component parent = null;
            private PreviewManager pm = new PreviewManager();

            /// <summary>
            /// Value toggled on every timer tick of the layer.
            /// </summary>
            public int value = 1;
            /// <summary>
            /// Creates the cache for the given layer.
            /// </summary>
            /// <param name="parent">Parent Component instance: CompWebAppLayer</param>
            public ComponentCacheWebAppLayer(Component parent)
            {
                this.parent = parent;
            }

            /// <summary>
            /// This function get items during component updates. It retrieves only child linked to the DIP provider.
            /// </summary>
            /// <param name="items">List of formatted child component IDs</param>
            /// <returns>True, if have item</returns>
            public override bool GetItems(out string[] items)
            {
                FSLogger.DebugC("parent:%s1, InstanceID:%s2", parent?.Parent?.InstanceID, InstanceID);
                List<string> list = new List<string>();

                int totalElement = 0;
                string totalElementItemName = "";
                // The time is read once, so every child in this pass is checked against the same
                // instant.
                long utcTime = FSLogger.CurrentUTCLong();

                string[] item = pm.Childs(InstanceID);
                // A null child list returns false with null items, while an empty list still
                // returns true with an empty array.
                if (item == null)
                {
                    FSLogger.DebugC("item null");
                    items = null;
                    return false;
                }
                else
                {
                    FSLogger.ErrorC("CompWebAppLayer CompList Count: %d1", item.Length);
                    for (int i = 0; i < item.Length; i++)
                    {
                        long fromValue = 0;
                        long untilValue = 0;
                        bool type = false;
                        CompWebAppTile.GetExtension(pm.Data(item[i]), ref fromValue, ref untilValue, ref type);

                        FSLogger.DebugC("cur:%d1, from:%d2, until:%d3", utcTime, fromValue, untilValue);
                        // A child is kept while the current UTC time lies inside its from/until
                        // window, bounds included; an until of zero means no end, so such a child
                        // is kept whatever its from value is.
                        if ((fromValue <= utcTime && utcTime <= untilValue) || untilValue == 0)
                        {
                            FSLogger.DebugC("Add Item, CompWebAppTile ID: %s1", item[i]);
                            // Only the first MAX_TILE children that pass the window check are
                            // listed, in the order Childs returned them; later ones are still
                            // counted so the overflow can be logged below.
                            if (list.Count < AppListManager.MAX_TILE)
                            {
                                list.Add(ComponentID(CompWebAppTile.CLASS_ID, item[i]));
                            }
                            // The count covers every child in its window, not just the listed
                            // ones, so it can exceed MAX_TILE when the list was cut short.
                            totalElement++;
                            totalElementItemName = totalElementItemName + item[i] + " ";
                        }
                        else
                        {
                            FSLogger.DebugC("Delete Item, CompWebAppTile ID: %s1", item[i]);
                        }
                    }
                    // The array holds formatted component IDs built from the tile class ID and the
                    // child ID, not the raw child IDs.
                    items = list.ToArray();
                    if (totalElement > AppListManager.MAX_TILE)
                    {
                        FSLogger.ErrorC("%s1 has %d1 of child. (Max:40|ChildList:%s2)", totalElement, parent?.Parent?.InstanceID, totalElementItemName);
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Element of the layer that needs no update.
        /// </summary>
        private class WebAppLayerElement : Element
        {
            /// <summary>
            /// This function creates dummy element for handling ticket channel
            /// </summary>
            /// <param name="parent">Parent instance</param>
            /// <param name="json">Not Used</param>
            public WebAppLayerElement(Entity parent, string json = null) : base(parent, json)
            {
            }
            /// <summary>
            /// This function does nothing for the preview app.
            /// </summary>
            public override void Update()
            {
            }
        }

        /// <summary>
        /// Reloads the children if a progress tile timed out, otherwise updates the tiles while progress tiles exist.
        /// </summary>
        /// <param name="obj">Event data, not used</param>
        private void OnUpdateTiles(FSEventManager.Object obj)
        {
            int progressItemCount = 0;
            int timeoutItemCount = 0;

            // The event can arrive before the control exists or after it is gone, so the tick is
            // ignored then.
            if (m_control == null)
            {
                FSLogger.DebugC("m_conitrol of %s1 is null", this.ID);
                return;
            }

            foreach (Component cs in m_control.listComponent)
            {
                if(cs is CompWebAppTile)
                {
                    CompWebAppTile item = (CompWebAppTile)cs;
                    if(item.HasProgressBar())
                    {
                        progressItemCount++;
                    }

                    if (item.IsProgressBarTimeOut())
                    {
                        timeoutItemCount++;
                    }
                }
            }

            FSLogger.DebugC("[%s1] ProgressTile %d1, TimeoutTile %d2", progressItemCount, timeoutItemCount, this.ID);

            // A timed-out tile takes priority: the whole child list is reloaded and the per-tile
            // update is skipped, even when other tiles still show progress.
            if (timeoutItemCount > 0) /* OTA is not started during start-up (1/2) or OTA is stoppped during update(2/2) */
            {
                FSLogger.DebugC("[%s1] Reload children tiles.", this.ID);
                ReloadChild();
            }
            else if (progressItemCount > 0) /* OTA is doing */
            {
                FSLogger.DebugC("[%s1] Update children tiles.", this.ID);
                foreach (Component cs in m_control.listComponent)
                {
                    if(cs is CompWebAppTile)
                    {
                        cs.UpdateElements();
                        cs.UpdateItem();
                    }
                }
            }
        }

        #region Member Variables
        private PreviewManager pm;

        /* For ProgressBar */
        private UpdateTimer tileUpdateTimer = null;
        /// <summary>
        /// Cache of the child tile items
        /// </summary>
        private ComponentCacheWebAppLayer layerList = null;

        private CSTimer testTimer;

        public static readonly string CLASS_ID = "d/webapp.layer";
        #endregion

        /// <summary>
        /// This function allocates new instance as a child of the given layer.
        /// </summary>
        /// <param name="parent">Parent layer.</param>
        /// <param name="instanceId">Deprecated, Not Used.</param>
        /// <returns>New instance</returns>
        public static Component Alloc(Component parent, string instanceId)
        {
            // The instance ID is passed on to the constructor unchanged.
            return new CompWebAppLayer(parent, instanceId);
        }


        /// <summary>
        /// The OnShow event occurs when the component is selected(focused) to be visible to the UI.
        /// </summary>
        public override void OnShow()
        {
            // An exception thrown while showing is logged and swallowed, so it does not propagate
            // to the caller.
            try
            {
                FSLogger.DebugC("OnShow %s1", this.ID);
                base.OnShow();
            }
            catch(global::System.Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// The OnExit event is called to stop the component.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            // The update timer is stopped when the layer exits, so no further tile update events
            // are posted for it.
            if (tileUpdateTimer != null)
                tileUpdateTimer.Destroy();
            tileUpdateTimer = null;
        }
        /// <summary>
        /// Generate TileUpdateTimer for progress bar.
        /// </summary>
        public void ResetProgressTimer()
        {
            // The old timer is destroyed and the new one created inside a posted event, so the
            // swap happens on the event path and only one update timer stays active for the layer.
            FSEventManager.Send((FSEventManager.Object obj) =>
            {
                if (tileUpdateTimer != null)
                    tileUpdateTimer.Destroy();

                tileUpdateTimer = new UpdateTimer(this);
            }, new FSEventManager.Object(null), FSEventManager.Priority.Mid);
        }

        /// <summary>
        /// This function is called by the BPI timer; it toggles the cache value and reloads the children.
        /// </summary>
        /// <returns>True to keep the timer running</returns>
        public bool OnTimer()
        {
            // Logs -1 when no cache is set.
            FSLogger.InfoC("%d1", layerList?.value ?? -1);
            // The value flips between 1 and 0 on each tick before the children are reloaded.
            layerList.value = (layerList.value == 1) ? 0 : 1;
            ReloadChild();
            return true;
        }
    }
}
