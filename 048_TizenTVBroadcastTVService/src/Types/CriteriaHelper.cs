/*
 * Collects database query conditions keyed by integer column numbers: equality, inequality and
 * membership filters, sort keys, selected columns, grouping columns, and a navigation mode stored
 * as an int. Every filter value is turned into a string with the invariant culture, so numbers
 * format the same under any locale. Callers can build conditions in any order. A repeated Where,
 * WhereNot or WhereIn on the same column replaces the earlier value, while OrderBy, Fetch and
 * GroupBy append and keep duplicates.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.V2.Enum;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// Condition helper for database criteria
    /// </summary>
    public class CriteriaHelper
    {
        public enum Tag
        {
            Where,
            WhereNot,
            WhereIn,
            WhereNotIn,
            SordOrder,
            SelectedColumns,
            GroupByColumns,
            STLItem
        }

        /// <summary>
        /// One sort key. m_orderBy keeps these in the order OrderBy was called.
        /// </summary>
        public struct SortOrderPair
        {
            public int sortColumn;
            public SortOrder sortOrder;
        };

        public int NavigationMode {
            get{ return m_navigationMode;}
            set{ this.m_navigationMode = value;}
        }

        int m_navigationMode;

        [Tag((Tag)CriteriaHelper.Tag.Where)]
        SortedDictionary<int, string> m_where = new SortedDictionary<int, string>();
        [Tag((Tag)CriteriaHelper.Tag.WhereNot)]
        SortedDictionary<int, string> m_whereNot = new SortedDictionary<int, string>();
        [Tag((Tag)CriteriaHelper.Tag.WhereIn)]
        SortedDictionary<int, List<string>> m_whereIn = new SortedDictionary<int, List<string>>();
        [Tag((Tag)CriteriaHelper.Tag.WhereNotIn)]
        SortedDictionary<int, List<string>> m_whereNotIn = new SortedDictionary<int, List<string>>();
        [Tag((Tag)CriteriaHelper.Tag.SordOrder)]
        List<SortOrderPair> m_orderBy = new List<SortOrderPair>();
        [Tag((Tag)CriteriaHelper.Tag.SelectedColumns)]
        List<int> m_fetch = new List<int>();
        [Tag((Tag)CriteriaHelper.Tag.GroupByColumns)]
        List<int> m_groupBy = new List<int>();

        /// <summary>
        /// Reassigns fresh empty collections over the field initializers, so a new instance starts
        /// with no conditions and navigation mode 0.
        /// </summary>
        public CriteriaHelper()
        {
            m_where = new SortedDictionary<int, string>();
            m_whereNot = new SortedDictionary<int, string>();
            m_whereIn = new SortedDictionary<int, List<string>>();
            m_whereNotIn = new SortedDictionary<int, List<string>>();
            m_orderBy = new List<SortOrderPair>();
            m_fetch = new List<int>();
            m_groupBy = new List<int>();
            this.m_navigationMode = 0;
        }
        
        /// <summary>
        /// Appends without checking for duplicates, so fetching the same column twice stores it
        /// twice.
        /// </summary>
        public void Fetch(int col)
        {
            m_fetch.Add(col);
        }

        public void GroupBy(int col)
        {
            m_groupBy.Add(col);
        }

        /// <summary>
        /// Select <B>WHERE [columnName]=[columnValue]</B>.
        /// </summary>
        public void Where(int columnName, string columnValue)
        {
            // Indexer assignment overwrites any earlier value for this column instead of throwing.
            m_where[columnName] = columnValue;
        }
        public void Where(int columnName, bool columnValue)
        {
            // Booleans are stored through the int overload as "1" or "0". For example, Where(29,
            // true) stores "1" for column 29.
            int value = 1;
            if(columnValue==false)
                value = 0;
            Where(columnName, value);
        }
        public void Where(int columnName, int columnValue)
        {
            m_where[columnName] = columnValue.ToString(CultureInfo.InvariantCulture);
        }
        public void Where(int columnName, ulong columnValue)
        {
            // The cast to long is unchecked by default, so values above long.MaxValue wrap to
            // negative. For example, 18446744073709551615 is stored as "-1". WhereNot and WhereIn
            // format ulong the same way.
            m_where[columnName] = ((long)columnValue).ToString(CultureInfo.InvariantCulture);
        }

        public void WhereNot(int columnName, int columnValue)
        {
            m_whereNot[columnName] = columnValue.ToString(CultureInfo.InvariantCulture);
        }
        public void WhereNot(int columnName, ulong columnValue)
        {
            m_whereNot[columnName] = ((long)columnValue).ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Replaces the whole list for the column. An empty input stores an empty list, and a null
        /// input throws when Count is read.
        /// </summary>
        public void WhereIn(int columnName, List<int> columnValues)
        {
            List<string> value = new List<string>();
            for (int i = 0; i < columnValues.Count; i++)
            {
                value.Add(columnValues[i].ToString(CultureInfo.InvariantCulture));
            }
            m_whereIn[columnName] = value;
        }
        public void WhereIn(int columnName, List<ulong> columnValues)
        {
            List<string> value = new List<string>();
            for (int i = 0; i < columnValues.Count; i++)
            {
                value.Add(((long)columnValues[i]).ToString(CultureInfo.InvariantCulture));
            }
            m_whereIn[columnName] = value;
        }
        public void OrderBy(int sortColumn)
        {
            // A sort key without a direction defaults to ascending.
            OrderBy(sortColumn, SortOrder.Ascending);
        }

        public void OrderBy(int sortColumn, SortOrder sortOrder)
        {
            SortOrderPair orderBy = new SortOrderPair();
            orderBy.sortColumn = sortColumn;
            orderBy.sortOrder = sortOrder;
            m_orderBy.Add(orderBy);
        }

        /// <summary>
        /// Clears the column from the equality, inequality and inclusion maps. A column with no
        /// condition is simply ignored.
        /// </summary>
        public void RemoveWhere(int columnName)
        {
            m_where.Remove(columnName);
            m_whereNot.Remove(columnName);
            m_whereIn.Remove(columnName);
        }

        public void RemoveOrderBy(int columnName)
        {
            // Removes every sort key on the column, including duplicates added by repeated OrderBy
            // calls.
            m_orderBy.RemoveAll(orderPair => orderPair.sortColumn == columnName);
        }

        public void RemoveAllOrderBy()
        {
            m_orderBy.Clear();
        }
    }
}
