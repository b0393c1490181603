/*
 * Defines the "s/firstscreen" component. Its cache supplies the IDs of the child components, and
 * its single element publishes a fixed config UI JSON. The constructor binds a ComponentControl to
 * a cache tied to this component, creates the one element and makes it current. Alloc is the
 * factory for new instances. After the base Run, an empty marker file is written once under the
 * app's shared trusted directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Scenario;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Com.Quavilor.TV.Home.Media
{
    [Serializable]
    public class MediaFirstscreenCache : ComponentCache
    {
        public MediaFirstscreenCache(Tizen.TV.Service.CoBA.Core.Component component) : base(component)
        {
        }

        /// <summary>
        /// Always returns true. The order is media.category, then mobilebff, then the service entry
        /// when that flag is set.
        /// </summary>
        override public bool GetItems(out string[] items)
        {
            List<string> arr = new List<string>();

            arr.Add("d/media.category");
            arr.Add("d/mobilebff");

            // for SaaS based service app for media
            if (FSSystemProperty.IsEdenForB2BTV)
            {
                // This entry is added only when the system property reports the B2B variant, so
                // the list has either two or three IDs.
                arr.Add("s/htv.media.service");
            }

            items = arr.ToArray();

            FSLogger.Info("[ClassID: {0}] GetItems is called", MediaFirstscreen.CLASS_ID);

            return true;
        }
    }

    [Serializable]
    public class FirstScreenElement : Element
    {
        public FirstScreenElement(Entity parent, string json = null) : base(parent, json)
        {
            FSLogger.Info("[ClassID: {0}] parent={1}, json: {2}", MediaFirstscreen.CLASS_ID, parent?.ID, json);
        }

        override public void Update()
        {
            JObject json = new JObject
            {
                { "title", "Media Home Business" },
                { "type", "Config" },
                { "hide_priority", "window" }
            };

            UIJson = json.ToString();

            FSLogger.Info("[ClassID: {0}] UIJson: {1}", MediaFirstscreen.CLASS_ID, UIJson);
        }
    }

    [Serializable]
    public class MediaFirstscreen : Tizen.TV.Service.CoBA.Core.Component
    {
        public static readonly string CLASS_ID = "s/firstscreen";
        /// <summary>
        /// Marker file written by Run. Only its presence matters, since it is created empty.
        /// </summary>
        static readonly string dbReady = "/home/owner/apps_rw/com.quavilor.tv.home.media/shared/trusted/db_ready";

        public MediaFirstscreen(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new MediaFirstscreenCache(this));
            Elements = new Element[1];
            Elements[0] = new FirstScreenElement(this);
            CurrentElement = Elements[0];
            FSLogger.Info("[ClassID: {0}] parent={1}, instanceId: {2}", CLASS_ID, parent?.ID, instanceId);
        }

        public static Tizen.TV.Service.CoBA.Core.Component Alloc(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId)
        {
            FSLogger.Info("[ClassID: {0}] parent={1}, instanceId: {2}", CLASS_ID, parent?.ID, instanceId);
            return new MediaFirstscreen(parent, instanceId);
        }

        /// <summary>
        /// The base run comes first, so the marker file is written only if base.Run returns without
        /// throwing.
        /// </summary>
        override public void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            CreateReadyFile(dbReady);
        }

        override public void OnExit()
        {
            base.OnExit();
        }

        override public void OnShow()
        {
            base.OnShow();
        }

        override public void OnPrepare()
        {
            base.OnPrepare();
        }

        /// <summary>
        /// Returns early if the file already exists, so a second Run does not recreate it.
        /// FileMode.Create produces a zero-length file. Any exception is logged and swallowed, so
        /// Run still completes.
        /// </summary>
        private void CreateReadyFile(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    return;
                }
                FSLogger.CheckTime("{0}", filename);
                // Disposing the BinaryWriter in the using block below also closes this stream,
                // which leaves the empty file on disk.
                Stream stream = File.Open(filename, FileMode.Create);
                using (var reset = new BinaryWriter(stream))
                {

                }
                FSLogger.Info("{0} is generated", filename);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }
    }
}
