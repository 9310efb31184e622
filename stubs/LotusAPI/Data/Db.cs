// Stand-in for the outside library LotusAPI (database access), written from this project's callers.
// Hands the SQL on to System.Data.SQLite; the query builder passes its values as parameters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;

namespace LotusAPI.Data
{
    // One SQLite database file.
    public class DbEngine
    {
        public string ConnectionString { get; }

        public DbEngine(string dbFile)
        {
            ConnectionString = "Data Source=" + dbFile;
        }

        internal SQLiteCommand NewCommand(string sql, IEnumerable<object> args = null)
        {
            var conn = new SQLiteConnection(ConnectionString);
            conn.Open();
            var cmd = new SQLiteCommand(sql, conn);
            int i = 0;
            foreach (var a in args ?? Enumerable.Empty<object>()) cmd.Parameters.AddWithValue("@p" + i++, a);
            return cmd;
        }

        public Task<object> ExecuteScalarAsync(string sql)
        {
            return Task.Run(() =>
            {
                using (var cmd = NewCommand(sql))
                using (cmd.Connection)
                {
                    return cmd.ExecuteScalar();
                }
            });
        }

        // The reader closes its connection when it is disposed.
        public Task<DbDataReader> ExecuteReaderAsync(string sql)
        {
            return Task.Run(() => (DbDataReader)NewCommand(sql).ExecuteReader(CommandBehavior.CloseConnection));
        }

        public DbQuery NewQuery()
        {
            return new DbQuery(this);
        }
    }

    // SELECT builder: Select(...).From(...).Where(...).GroupBy(...).OrderBy(...).Limit(...).
    public class DbQuery
    {
        private readonly DbEngine m_engine;
        private string[] m_cols = { "*" };
        private string m_from;
        private readonly List<string> m_where = new List<string>();
        private readonly List<object> m_args = new List<object>();
        private string m_groupBy;
        private string m_orderBy;
        private int m_limit = -1;

        internal DbQuery(DbEngine engine)
        {
            m_engine = engine;
        }

        public DbQuery Select(params string[] cols) { m_cols = cols; return this; }
        public DbQuery From(string table) { m_from = table; return this; }
        public DbQuery GroupBy(string col) { m_groupBy = col; return this; }
        public DbQuery OrderBy(string col, bool ascending) { m_orderBy = col + (ascending ? " ASC" : " DESC"); return this; }
        public DbQuery Limit(int count) { m_limit = count; return this; }

        public DbQuery Where(string col, string op, object value)
        {
            m_where.Add(col + " " + op + " @p" + m_args.Count);
            m_args.Add(value);
            return this;
        }

        // The SQL text; values given to Where stand as @p0, @p1... (bound by ExecuteReaderAsync).
        public string ToSql()
        {
            string sql = "SELECT " + string.Join(", ", m_cols) + " FROM " + m_from;
            if (m_where.Count > 0) sql += " WHERE " + string.Join(" AND ", m_where);
            if (m_groupBy != null) sql += " GROUP BY " + m_groupBy;
            if (m_orderBy != null) sql += " ORDER BY " + m_orderBy;
            if (m_limit >= 0) sql += " LIMIT " + m_limit;
            return sql;
        }

        public Task<DbDataReader> ExecuteReaderAsync()
        {
            return Task.Run(() => (DbDataReader)m_engine.NewCommand(ToSql(), m_args).ExecuteReader(CommandBehavior.CloseConnection));
        }
    }

    // The queries on the common result table RESULT (ID, DATE, MODEL, BODY_NO, SEQ_NO, RESULT).
    public class CommonQuery
    {
        private readonly DbEngine m_engine;

        public CommonQuery(DbEngine engine)
        {
            m_engine = engine;
        }

        // Rows with this result since the latest reset time ("HH:mm"): yesterday's until today's
        // has come.
        public int CountResultSinceReset(string result, string reset_time)
        {
            var now = DateTime.Now;
            var day = now.TimeOfDay < TimeSpan.Parse(reset_time) ? now.AddDays(-1) : now;
            string since = day.ToString("yyyy-MM-dd") + " " + reset_time;
            using (var cmd = m_engine.NewCommand("SELECT COUNT(*) FROM RESULT WHERE RESULT = @p0 AND DATE >= @p1", new object[] { result, since }))
            using (cmd.Connection)
            {
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        // The newest `count` rows, newest first.
        public DataTable GetLastRecords(int count, string[] cols)
        {
            var dt = new DataTable();
            using (var r = m_engine.NewQuery().Select(cols).From("RESULT").OrderBy("ID", false).Limit(count).ExecuteReaderAsync().Result)
            {
                dt.Load(r);
            }
            return dt;
        }
    }
}
