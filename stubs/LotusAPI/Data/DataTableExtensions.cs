// Stand-in for the outside library LotusAPI (DataTable to CSV), written from this project's callers.
using System.Data;
using System.Globalization;
using System.Linq;

namespace LotusAPI.Data
{
    public static class DataTableExtensions
    {
        // The column names, then one line per row; values in invariant culture.
        public static string ToCsv(this DataTable dt, string separator = ",")
        {
            var lines = new[] { string.Join(separator, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName)) }
                .Concat(dt.Rows.Cast<DataRow>().Select(r => string.Join(separator, r.ItemArray.Select(v => System.Convert.ToString(v, CultureInfo.InvariantCulture)))));
            return string.Join("\r\n", lines);
        }
    }
}
