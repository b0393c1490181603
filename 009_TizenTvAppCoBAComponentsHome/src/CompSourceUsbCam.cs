/*
 * Represents a USB camera source tile with one CompSourceUsbCamElement. It reacts to source list
 * changes only for its own instance. The new source info is applied with the element updated as
 * well, and then the item is rebuilt.
 */
using System;
using System.Linq;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourceUsbCam : CompSourceBase
    {
        public static readonly string CLASS_ID = "s/source.layer.usbcam";

        public CompSourceUsbCam(Component parent, string instanceId, SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            Elements = new Element[] { new CompSourceUsbCamElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return CreateSourceInstance(typeof(CompSourceUsbCam), parent, instanceId);
        }

        public override void HandleSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // Changes to other instances are ignored; the new info is read from sourceInfoList by
            // this instance's ID.
            if (e.modifiedList.Contains(InstanceID))
            {
                FSLogger.InfoC("Modified Source : " + InstanceID);
                UpdateSourceInfo(e.sourceInfoList[InstanceID], updateElement: true);
                UpdateItem();
            }
        }
    }
}
