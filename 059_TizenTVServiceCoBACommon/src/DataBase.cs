/*
 * A base record shape with matching column-name constants; ControlCoBADB matches rows on the Id
 * name, and TableBase marks an auto-incrementing integer primary key.
 */
using System;

namespace Tizen.TV.Service.CoBA.Common
{
    public class DataBase
    {
        public string Id { get; set; }
        public string Parent { get; set; }
    }

    public class FieldNameBase
    {
        public static readonly string Id = "Id";
        public static readonly string Parent = "Parent";
    }

    [Serializable()]
    public class TableBase
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int UID { get; set; }
    }
}
