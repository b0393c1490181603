using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// What a request came to: the rows it touched (Count), the rows a query found (Rows, column to value), or why
    /// it failed (Message).
    /// </summary>
    [Serializable]
    public sealed class ResponseInfo
    {
        public int Count { get; set; }

        public List<Dictionary<string, string>> Rows { get; set; }

        public string Message { get; set; }
    }
}
