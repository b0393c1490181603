using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.ContentSharing.Common
{
    // The requests on a content provider's table. Table and column names are checked against the table; every value
    // (Values, Where) is bound as a parameter. Where: column = value for each pair, all of them.

    [Serializable]
    public sealed class SqlInsert
    {
        public string ContentProviderID { get; set; }
        public string Table { get; set; }
        public Dictionary<string, string> Values { get; set; }
    }

    [Serializable]
    public sealed class SqlQuery
    {
        public string ContentProviderID { get; set; }
        public string Table { get; set; }
        /// <summary>The columns read; none, every column.</summary>
        public List<string> Columns { get; set; }
        public Dictionary<string, string> Where { get; set; }
    }

    [Serializable]
    public sealed class SqlUpdate
    {
        public string ContentProviderID { get; set; }
        public string Table { get; set; }
        public Dictionary<string, string> Values { get; set; }
        public Dictionary<string, string> Where { get; set; }
    }

    [Serializable]
    public sealed class SqlDelete
    {
        public string ContentProviderID { get; set; }
        public string Table { get; set; }
        public Dictionary<string, string> Where { get; set; }
    }

    /// <summary>Reads the content providers again; the provider named must be among them.</summary>
    [Serializable]
    public sealed class SqlRefresh
    {
        public string ContentProviderID { get; set; }
    }

    /// <summary>Copies the files that the rows found name in Column (paths under the provider's folder) into
    /// Destination.</summary>
    [Serializable]
    public sealed class SqlCopyTo
    {
        public string ContentProviderID { get; set; }
        public string Table { get; set; }
        public string Column { get; set; }
        public Dictionary<string, string> Where { get; set; }
        public string Destination { get; set; }
    }
}
