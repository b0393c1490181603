/*
 * Builds the home tile for the broadcast TV source and keeps it in step with the TV type reported
 * by TVTypeManager. The constructor loads the source info, maps the reported type to the
 * component's own type flag and icon label, and creates one CompSourceTVElement as the current
 * element. When the type manager signals a change, OnTVTypeUpdated repeats that mapping and asks
 * the element to refresh its TV key data and then its item. Snapshot is built lazily on first read
 * and reused after that. DoSourceChange passes the preview resource pair and the element's prefix
 * title to CompSourceCommon.ChangeSource.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Applications;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourceTV : CompSourceBase
    {
        public static readonly string CLASS_ID = typeof(CompSourceTV).CreateClassID();

        private global::System.IDisposable? deviceSubscription;
        /// <summary>
        /// Holds the narrowed flag derived from the type manager's value: ATV, DTV or TVPlus for
        /// the three known types, or TV|TVPlus when the reported type is none of them.
        /// </summary>
        private Globals.TVType tvType;
        private string? inputSignalType;
        
        public CompSourceTV(Component parent, string instanceId) : 
            base(parent, CLASS_ID, instanceId)
        {
            SourceManager.GetInstance().GetSourceInfo(instanceId, out SourceInfo sourceInfo);
            UpdateSourceInfo(sourceInfo);
            tvType = Singleton<TVTypeManager>.GetInstance().TVType;

            // Subscribes to type changes; OnTVTypeUpdated repeats the same type-to-label mapping
            // done just below for each new type.
            Singleton<TVTypeManager>.GetInstance().AddTypeUpdatedChangedEventHandler(OnTVTypeUpdated);

            string label;
            if (tvType == Globals.TVType.ATVType)
            {
                label = DB.ATV_CP_NAME;
                this.tvType = Globals.TVType.ATV;
            }
            else if(tvType == Globals.TVType.DTVType)
            {
                label = DB.DTV_CP_NAME;
                this.tvType = Globals.TVType.DTV;
            }
            else if(tvType == Globals.TVType.TVPLUSType)
            {
                this.tvType = Globals.TVType.TVPlus;
                label = DB.TVPLUS_CP_NAME;
            }
            else
            {
                this.tvType = Globals.TVType.TV | Globals.TVType.TVPlus;
                FSLogger.InfoC($"[{instanceId}] Invalid TVType. [{tvType}] Use default type [TV|TVPlus]");
                label = DB.TV_CP_NAME;
            }

            Elements = new Element[] {
                new CompSourceTVElement(this),
            };
            CurrentElement = Elements[0];

            // The chosen label decides which icon resources are resolved for this tile.
            ResourceSource.GetSourceIconPathAndResourceUpdate(label, out var path);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceTV(parent, instanceId);
        }

        public override Snapshot? Snapshot
        {
            get
            {
                // Built only once: after the first successful build the status becomes Exist and
                // later reads return the cached snapshot. The early returns leave the status
                // Uninited, so a later read tries again.
                if (hasSnapshot == SnapshotStatus.Uninited)
                {
                    if (CurrentElement == null)
                    {
                        FSLogger.ErrorC("CurrentElement is null!!");
                        return null;
                    }

                    if (!IsVisibleComponent())
                    {
                        FSLogger.ErrorC($"{this} is not visible!!");
                        return null;
                    }

                    FSLogger.InfoC($"Full [{this.type}]");
                    Attribute layout;
                    // Text-style elements are aligned left; any other element fills its parent.
                    layout = ((CompSourceElementBase)CurrentElement).IsTextStyleUIType() ? Attribute.Left : Attribute.FillParent;
                    // The rectangle height is given as 950 - 249 = 701.
                    snapshot = new Snapshot(
                        this.IsSupportMSLayer,
                        new Tizen.TV.Service.CoBA.Utils.Rect(4, 249, 208, 950 - 249),
                        this.qbrForegroundFilePath,
                        this.qbrBackgroundFilePath,
                        5,
                        layout,
                        Attribute.Top
                    );
                    hasSnapshot = SnapshotStatus.Exist;
                }

                return snapshot;
            }
        }


        public override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        public override void DoSourceChange()
        {
            // The TV viewer's switch takes the source's title and icon, as the other source tiles give theirs.
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.ComponentType.SourcePreview, SourceInfo.SourceType.ToString(), out var result);
            CompSourceCommon.ChangeSource(InstanceID, new Tuple<string, string>(result.Item1, result.Item2), (CurrentElement as CompSourceElementBase)?.prefixTitle, IsSupportMSLayer);
        }

        private void OnTVTypeUpdated (TVTypeUpdatedEventArgs args)
        {
            FSLogger.InfoC($@"[{args.typeBeforeChange}:{args.typeAfterChange}]");
            // Only the three known types are handled; any other new type returns early, so the
            // tile keeps its previous type, icon and content.
            var new_tvType = args.typeAfterChange;

            string label;
            if(new_tvType == Globals.TVType.ATVType)
            {
                this.tvType = Globals.TVType.ATV;
                label = DB.ATV_CP_NAME;
            }
            else if(new_tvType == Globals.TVType.DTVType)
            {
                this.tvType = Globals.TVType.DTV;
                label = DB.DTV_CP_NAME;
            }
            else if(new_tvType == Globals.TVType.TVPLUSType)
            {
                this.tvType = Globals.TVType.TVPlus;
                label = DB.TVPLUS_CP_NAME;
            }
            else
            {
                return;
            }

            // Icon resources are refreshed for the new label before the element rebuilds its item.
            ResourceSource.GetSourceIconPathAndResourceUpdate(label, out var _);
            
            // UpdateTVKeyStatus reads the element's own tvType field, which the element refreshes
            // from this component inside its Update; UpdateItem then rebuilds the tile content.
            FSLogger.InfoC($"[{tvType}]");

            ((CompSourceTVElement)CurrentElement!).UpdateTVKeyStatus();
            ((CompSourceElementBase)CurrentElement).UpdateItem();
        }
    }
}
