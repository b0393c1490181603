/*
 * Supplies the LayerCache base with a list of system-layer component ids, stored under
 * ".systemLayerCache", and rebuilds that list from configuration and system properties on demand.
 */
using System;
using System.IO;
using Tizen.TV.Service.CoBA.Common;
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class SystemLayerCache : LayerCache
    {
        private static readonly string FILENAME = ".systemLayerCache";
        private ComponentSystemLayerBase parent = null;

        public SystemLayerCache(ComponentSystemLayerBase parent)
        {
            this.parent = parent;
            // Reset runs without force here, so filename is set before any later forced Reset
            // deletes the file by that name.
            Reset();
        }

        /// <summary>
        /// Rebuilds only the in-memory list; nothing is written to the file here.
        /// </summary>
        public void Reset(bool force = false)
        {
            if (force)
            {
                try
                {
                    // With force, the current cache file is deleted first; a failed delete is
                    // logged and the list is still rebuilt.
                    FileInfo fi = new FileInfo(DB.PATH_DATA + filename);
                    fi.Delete();
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }

            try
            {
                filename = FILENAME;

                List<String> ids = new List<String>();
                ids.Add("s/setting");
                ids.Add("s/source");
                ids.Add("s/digitalbutler");
                ids.Add("s/search");
                ids.Add("s/apps");
                ids.Add("d/multiscreen");

                bool isFrameTV = false;
                FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.BOOL_IS_FRAME_TV, out isFrameTV);
                bool isAmbient = false;
                FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.BOOL_IS_AMBIENT_MODE, out isAmbient);
                FSLogger.DebugC("FrameTV:%s1, Ambient:%s2", s1: isFrameTV ? "T" : "F", s2: isAmbient ? "T" : "F");
                // Optional ids depend on config and system properties. For example, a frame TV
                // without ambient mode, light home or Portland gets the six base ids, the art id
                // and the final three, ten in all.
                if (isAmbient)
                {
                    ids.Add("s/ambient");
                }
                if (isFrameTV)
                {
                    ids.Add(Component.ComponentID("s/art", "org.tizen.art-app"));
                }
                if (FSSystemProperty.IsLightHome)
                {
                    ids.Add("d/lighthome");
                }
                if (FSSystemProperty.IsPortland)
                {
                    ids.Add("s/aod");
                }
                // These three are always added last, after any optional ids.
                ids.Add("s/mled.multiview");
                ids.Add("s/ads");
                ids.Add("s/home");

                applist = ids;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
    }
}
