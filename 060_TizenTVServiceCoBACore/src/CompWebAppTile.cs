/*
 * Represents one web-app tile inside a web-app layer. It reads the tile's preview data from
 * PreviewManager, parses it into launch data and schedules a background UpdateTimer run.
 * UpdateTimer reads the display window and progress flag from the same data. It then hands
 * progress tiles to the parent layer's progress timer, reloads the layer when the window has
 * passed, or starts a one-shot Timeout that runs UpdateTimer again when the window ends. Selecting
 * the tile launches the app, or first offers an uninstall path. TileElement rebuilds its UI JSON
 * from the preview data on each Update.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class CompWebAppTile : Component
    {
        public static readonly string CLASS_ID = "d/webapp.layer.tile";

        /// <summary>
        /// Stays null when the preview data is empty or fails to parse, which is why the overrides
        /// below read it with ?. and OnSelected checks it first.
        /// </summary>
        internal WebAppTileLaunchData launchData = null;

        private TileElement element = null;
        /// <summary>
        /// IsProgress, DisplayFrom and DisplayUntil are refilled by GetExtension on every
        /// UpdateTimer call. The two times are compared with FSLogger.CurrentUTCLong, and their
        /// difference is passed to Timeout as a count of seconds.
        /// </summary>
        private bool IsProgress = false;
        private long DisplayFrom = 0;
        private long DisplayUntil = 0;
        /// <summary>
        /// Holds the most recent Timeout; each scheduling pass in UpdateTimer replaces the
        /// reference.
        /// </summary>
        private Timeout timerTimeout = null;

        /// <summary>
        /// firstUpdate is true only for the call made from the constructor, so an already expired
        /// window does not reload the layer then; only calls from Timeout.OnTimer pass false and
        /// can reload.
        /// </summary>
        private void UpdateTimer(bool firstUpdate)
        {
            FSLogger.DebugC("UpdateTimer:%s1", InstanceID, null, null, null);

            string tileData = PreviewManager.GetInstance().Data(InstanceID);
            if (string.IsNullOrEmpty(tileData))
            {
                FSLogger.DebugC("data is null or empty");
                return;
            }

            GetExtension(tileData, ref DisplayFrom, ref DisplayUntil, ref IsProgress);

            // Progress-bar tiles get no Timeout of their own; the parent layer's progress timer is
            // reset instead.
            if (IsProgress)
            {
                (Parent as CompWebAppLayer)?.ResetProgressTimer();
                return;
            }

            long currentTime = FSLogger.CurrentUTCLong();
            FSLogger.DebugC("curr:%d1, DisplayUntil:%d2", currentTime, DisplayUntil);

            if (currentTime > DisplayUntil)
            {
                if (firstUpdate == false)
                {
                    FSLogger.DebugC("ReloadChild");
                    (Parent as CompWebAppLayer)?.ReloadChild();
                }
                return;
            }

            // The extra second makes the timer fire just past DisplayUntil, so the re-check sees
            // currentTime > DisplayUntil. Example: current 1000, until 1059 gives remain 60, a
            // 60000 ms timer.
            long remain = DisplayUntil - currentTime + 1;
            FSLogger.DebugC("Remain: %d1, cur:%d2", remain, currentTime);

            // Remaining times of 90000 or more are clamped to 3600 seconds, so the tile re-checks
            // within an hour instead of waiting out an implausible interval.
            if (remain >= 90000)
            {
                FSLogger.ErrorC("Time Error[cur:%d1]. Set Remain: %d2 -> 3600", currentTime, remain);
                remain = 3600;
            }

            // The Timeout is created inside the callback passed to FSEventManager.Send, not
            // directly in this method.
            FSEventManager.Send<FSEventManager.Object>((o) =>
            {
                FSLogger.DebugC($"EventManager Remain: %d1, cur:%d2, from:%d3,  Until:%d4", remain, currentTime, DisplayFrom, DisplayUntil);
                timerTimeout = new Timeout(this, (uint)remain);
            }, new FSEventManager.Object(null));
        }

        public bool HasProgressBar()
        {
            return IsProgress;
        }

        /// <summary>
        /// True only for a progress tile whose current time lies outside [DisplayFrom,
        /// DisplayUntil]. For example, from 100 and until 200 give true at 250 and false at 150. A
        /// tile without a progress bar always returns false.
        /// </summary>
        public bool IsProgressBarTimeOut()
        {
            if (HasProgressBar())
            {
                long curr = FSLogger.CurrentUTCLong();
                FSLogger.DebugC($" -> %d1, From:%d2, Until:%d3", curr, DisplayFrom, DisplayUntil);
                if (curr < DisplayFrom || curr > DisplayUntil)
                {
                    return true;
                }
            }
            return false;
        }

        public class MenuUrl
        {
            public string Menu;
        }
        public class MenuData
        {
            public string title;
            public MenuUrl extra_data = new MenuUrl();
        }

        public CompWebAppTile(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            using (new CheckTime(message: "CompWebAppTile:" + instanceId))
            {
                this.element = new TileElement(this);
                // The element is registered before the try block, so the component keeps its
                // element even when the preview data is empty or parsing throws.
                Elements = new Element[] { this.element };

                try
                {
                    string tileData = PreviewManager.GetInstance().Data(instanceId);
                    if (string.IsNullOrEmpty(tileData))
                    {
                        // Without preview data the tile is hidden and no timer is scheduled.
                        Visible = false;
                        return;
                    }

                    launchData = LaunchData(tileData);

                    FSLogger.DebugC("  DATA:%s1", tileData);

                    // The first UpdateTimer run is moved off the constructor onto an
                    // FSParallelThread task, reached through an FSEventManager.Send callback.
                    FSEventManager.Send<FSEventManager.Object>((o) =>
                    {
                        FSParallelThread.Task((object oo) =>
                        {
                            UpdateTimer(true);
                            return null;
                        }, null, false, 5000);
                    });

                    CurrentElement = this.element;
                    FSLogger.DebugC("CompWebAppTile %s1  org data : %s2", instanceId, tileData);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        ~CompWebAppTile()
        {
            FSLogger.DebugC("Destructor");
        }
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompWebAppTile(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            if (launchData == null)
            {
                FSLogger.ErrorC("LaunchData is null");
                return;
            }

            // When the uninstall message is shown, selection stops here and OnUnInstallHandler
            // runs as its callback.
            if (Message.ShowNeedToUninstallMessage(launchData?.stored_id, OnUnInstallHandler)) return;

            if (string.IsNullOrEmpty(launchData.stored_id))
            {
                FSLogger.DebugC("launchData.stored_id is empty");
                // An empty stored_id falls back to the grandparent component's InstanceID before
                // launching.
                launchData.stored_id = Parent.Parent.InstanceID;
            }

            var webAppTileLaucner = new WebAppTileLauncher(launchData, this);
            if (!webAppTileLaucner.Launch())
            {
                FSLogger.DebugC("Launch Failed!!!");
                return;
            }

            // The click is sent to ContentKPIManager only after a successful launch.
            Singleton<ContentKPIManager>.GetInstance().SendClickContent(this);
        }

        public override string ContentInfo()
        {
            try
            {
                // Produces "title,stored_id". Any exception from FSWebApp.Title yields an empty
                // string.
                return FSWebApp.Title(launchData?.stored_id) + "," + launchData?.stored_id;
            }
            catch (Exception)
            {
                return "";
            }
        }

        public override string ContentType()
        {
            return "app";
        }

        public override string AcceleratorSectionInfo()
        {
            return launchData?.section_title;
        }

        public override string AcceleratorInfo()
        {
            // Example: tile_id 7 and title News give "[7]News"; with null launchData the result is
            // "[]".
            return "[" + launchData?.tile_id + "]" + launchData?.title;
        }

        public override string AcceleratorType()
        {
            return "content";
        }

        public override bool WantToMaintainLastFocus()
        {
            // The "need_return" custom key from Vdb decides the result; when the key is absent the
            // tile does not keep last focus.
            object needReturn = Singleton<Vdb>.GetInstance().DataCustomKey("need_return");
            if (needReturn != null)
            {
                FSLogger.DebugC("needReturn: %s1", (bool)needReturn ? "T" : "F");
                return (bool)needReturn;
            }

            return false;
        }

        public override void OnFocused(Element element)
        {
            FSLogger.DebugC("%s1 Focused", ID);

            base.OnFocused(element);

            Singleton<ContentKPIManager>.GetInstance().SetContent(this);
        }


        private void OnUnInstallHandler()
        {
            FSLogger.DebugC("OnUnInstallHandler");

            // Order: the app is uninstalled first, then the grandparent component is removed from
            // its own parent, then its Node is dropped from BPIFactory.
            FSWebApp.Uninstall(launchData?.stored_id);
            Parent.Parent.Parent.RemoveChild(Parent.Parent);
            BPIFactory.GetInstance().RemoveItem(Parent.Parent.Node);
        }

        /// <summary>
        /// Returns null for null input or a JsonException, which is logged. Other exceptions reach
        /// the constructor's catch block.
        /// </summary>
        private WebAppTileLaunchData LaunchData(string data)
        {
            if (data == null) return null;

            try
            {
                return JsonMap.Deserialize<WebAppTileLaunchData>(data, null);
            }
            catch (JsonException e)
            {
                FSLogger.ErrorC(" Json could not be deserialized: %s1", data);
                FSLogger.Exception(e);
            }

            return null;
        }

        private class TileElement : Element
        {
            public TileElement(Entity parent) : base(parent, null)
            {
            }

            public override void Update()
            {
                Component comp = Parent as Component;
                if (comp == null)
                {
                    FSLogger.ErrorC("comp is null");
                }
                else
                {
                    // Reads the preview data anew on each Update and leaves UIJson unchanged when
                    // the data is empty.
                    var dataTile = PreviewManager.GetInstance().Data(comp.InstanceID);

                    if (!string.IsNullOrEmpty(dataTile))
                    {
                        UIJson = Singleton<WebAppCommon>.GetInstance().ReconstructExtraData(dataTile, comp);
                    }
                }
            }
        }

        private class Timeout : ITimer
        {
            private CompWebAppTile Parent = null;
            private CSTimer updateTimer = null;

            public Timeout(CompWebAppTile parent, uint remain_sec)
            {
                FSLogger.DebugC($"Timeout:%d1", remain_sec);
                Parent = parent;

                // remain_sec is converted to milliseconds for the library timer.
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(remain_sec * 1000);
                updateTimer.SetHandler(this);
                updateTimer.Start();
            }

            ~Timeout()
            {
            }

            /// <summary>
            /// Returns false after re-running UpdateTimer(false). Any further timer comes from the
            /// new Timeout that UpdateTimer creates.
            /// </summary>
            public bool OnTimer()
            {
                FSLogger.DebugC("OnTimer");
                Parent.UpdateTimer(false);
                return false;
            }
        }
    }
}
