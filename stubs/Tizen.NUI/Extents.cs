// Stand-in for the OS UI toolkit (Tizen.NUI): margins or paddings, start, end, top and bottom.
namespace Tizen.NUI
{
    [global::System.ComponentModel.TypeConverter(typeof(ExtentsTypeConverter))]
    public class Extents
    {
        public Extents() { }

        public Extents(ushort start, ushort end, ushort top, ushort bottom)
        {
            Start = start; End = end; Top = top; Bottom = bottom;
        }

        public ushort Start { get; set; }
        public ushort End { get; set; }
        public ushort Top { get; set; }
        public ushort Bottom { get; set; }

        public static bool operator ==(Extents a, Extents b) => ReferenceEquals(a, b) || (a is not null && a.Equals(b));
        public static bool operator !=(Extents a, Extents b) => !(a == b);
        public override bool Equals(object obj) => obj is Extents e && e.Start == Start && e.End == End && e.Top == Top && e.Bottom == Bottom;
        public override int GetHashCode() => (Start, End, Top, Bottom).GetHashCode();
        public override string ToString() => $"({Start}, {End}, {Top}, {Bottom})";
    }
}
