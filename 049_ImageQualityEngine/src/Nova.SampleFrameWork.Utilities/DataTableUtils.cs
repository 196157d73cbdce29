/*
 * Turns a sequence into a DataTable by reflection: T's public, readable, non-indexer instance
 * properties become the columns, and each item becomes one row of their values in that order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// Tables made from lists: a column a public readable property, a row an item.
    /// </summary>
    public static class DataTableUtils
    {
        public static DataTable ToDataTable<T>(IEnumerable<T> items)
        {
            var table = new DataTable(typeof(T).Name);
            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();
            // Nullable properties get their underlying type, as DataColumn rejects Nullable<T>;
            // null values become DBNull.
            foreach (var p in properties)
                table.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            // A null sequence gives the columns and no rows.
            foreach (var item in items ?? Enumerable.Empty<T>())
                table.Rows.Add(properties.Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
            return table;
        }
    }
}
