namespace Tizen.TV.FLUX.Component
{
    /// <summary>The rows and columns of a table layout (<see cref="LayoutParam.TableLayoutInfo"/>).</summary>
    public class TableLayoutInfo
    {
        public int RowCount { get; set; }

        public int ColumnCount { get; set; }
    }

    /// <summary>An item's cell in a table layout: its row and column and how many each it spans.</summary>
    public class TableLayoutItemInfo
    {
        public int RowIndex { get; set; }

        public int ColumnIndex { get; set; }

        public int RowSpan { get; set; } = 1;

        public int ColumnSpan { get; set; } = 1;
    }
}
