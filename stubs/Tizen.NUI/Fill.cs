// Stand-in for the OS UI toolkit (Tizen.NUI): how a vector shape's inside is painted: its paint and fill rule (kept; nothing is drawn).
namespace Tizen.NUI
{
    public class Fill
    {
        public enum PathFillType
        {
            Winding,
        }

        public Fill(SolidColor paint, PathFillType fillType)
        {
            Paint = paint;
            FillType = fillType;
        }

        internal SolidColor Paint { get; }
        internal PathFillType FillType { get; }
    }
}
