using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// A tile's snapshot (the TV tile's area, quick-boot images and layout, which the TV tile builds once it is
    /// visible; nothing reads it here), and the event registration a tile may add to. No file gives the snapshot's
    /// image files: they are this build's, in the app's data folder.
    /// </summary>
    public partial class CompSourceBase
    {
        /// <summary>How a snapshot's image is placed.</summary>
        public enum Attribute
        {
            Left,
            Top,
            FillParent,
        }

        protected enum SnapshotStatus
        {
            Uninited,
            Exist,
        }

        protected SnapshotStatus hasSnapshot = SnapshotStatus.Uninited;
        protected Snapshot snapshot = null;

        public virtual Snapshot Snapshot => null;

        protected string type => ClassID;
        protected string qbrForegroundFilePath => DB.PATH_DATA + "qbr_" + InstanceID + "_foreground.png";
        protected string qbrBackgroundFilePath => DB.PATH_DATA + "qbr_" + InstanceID + "_background.png";

        protected bool IsVisibleComponent()
        {
            return Visible;
        }

        public virtual void RegisterEvent()
        {
        }

        /// <summary>Whether the tile's source is the current one (its element asks its current source monitor).</summary>
        protected bool IsCurrentSource()
        {
            return (CurrentElement as CompSourceElementBase)?.IsCurrentSource(CurrentSourceState.Unknown) ?? false;
        }
    }

    /// <summary>A tile's snapshot: for the multi screen layer or not, its area, its images, a margin and its layout.</summary>
    public class Snapshot
    {
        public bool IsSupportMSLayer { get; }
        public Tizen.TV.Service.CoBA.Utils.Rect Area { get; }
        public string ForegroundFilePath { get; }
        public string BackgroundFilePath { get; }
        public int Margin { get; }
        public CompSourceBase.Attribute HorizontalLayout { get; }
        public CompSourceBase.Attribute VerticalLayout { get; }

        public Snapshot(bool isSupportMSLayer, Tizen.TV.Service.CoBA.Utils.Rect area, string foregroundFilePath, string backgroundFilePath,
            int margin, CompSourceBase.Attribute horizontalLayout, CompSourceBase.Attribute verticalLayout)
        {
            IsSupportMSLayer = isSupportMSLayer;
            Area = area;
            ForegroundFilePath = foregroundFilePath;
            BackgroundFilePath = backgroundFilePath;
            Margin = margin;
            HorizontalLayout = horizontalLayout;
            VerticalLayout = verticalLayout;
        }
    }
}
