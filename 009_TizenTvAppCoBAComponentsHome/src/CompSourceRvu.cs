/*
 * Represents one RVU source with a single element, marks it editable and supplies the data its
 * menu items need. Adding to Home registers a fixed live TV component ID instead of this instance.
 * The Edit payload is built from SourceManager, the resource table and SourceInfo, with empty
 * values removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourceRvu : CompSourceBase
    {
        public static readonly string CLASS_ID = "s/source.layer.rvu";
        /// <summary>
        /// The ID is built from the live TV class ID and "RVU", and is the same for every instance.
        /// </summary>
        public static readonly string LIVETV_RVU_ID = Component.ComponentID(Globals.LIVETV_CLASSID, "RVU");

        public CompSourceRvu(Component parent, string instanceId, SourceInfo sourceInfo) :
            base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            Elements = new Element[]
            {
                new CompSourceRvuElement(this),
            };

            // The only element is made current right away.
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return CreateSourceInstance(typeof(CompSourceRvu), parent, instanceId);
        }

        public override bool IsEditable()
        {
            return true;
        }

        public override void DelegateAddToHome()
        {
            FSLogger.DebugC("DelegateAddToHome() called!!!");
            // Only the original component adds to Home, so a copy already placed on Home does
            // nothing here.
            if (IsOriginalComponent())
            {
                AddToHome(LIVETV_RVU_ID);
            }
        }

        public override void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            FSLogger.DebugC("DelegateGetPayloadForEditMenu() called!!!");

            // resourceInfo is dereferenced without a check, so a resource entry must exist for
            // this source type.
            SourceManager.GetInstance().GetSourceInfo(InstanceID, out SourceInfo sourceInfo);
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.ComponentType.SourceLauncher, sourceInfo.SourceType.ToString(), out Tuple<string, string, string, string, string> resourceInfo);
            // The source number and the MBR index are sent as their integer values in text.
            // sourceTypeName and sourceName both hold the resource name.
            var payloadForMenu = new Dictionary<string, string>()
            {
                { "sourceId", InstanceID },
                { "sourceNumber", ((int)SourceInfo.SourceType).ToString() },
                { "sourceTypeName", resourceInfo.Item1 },
                { "sourceIcon", resourceInfo.Item2 },
                { "mbrIndex", ((int)SourceInfo.MbrActivityIndex).ToString() },
                { "deviceType", "none" },
                { "sourceName", resourceInfo.Item1 },
            };

            // The keys to drop are copied into a list first, because removing from the dictionary
            // while enumerating Keys would throw. deviceType is always "none", so it is never
            // dropped.
            List<string> removeKeys = payloadForMenu.Keys.Where((k) => payloadForMenu[k].Length == 0).ToList();
            foreach (string key in removeKeys)
            {
                payloadForMenu.Remove(key);
            }
            payload = payloadForMenu;
        }
    }
}
