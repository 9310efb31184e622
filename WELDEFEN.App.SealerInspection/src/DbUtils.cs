/*
 * Stores inspection results in a local SQLite file and reads them back as DataTables for grids,
 * counters and dashboard charts. InitDatabase must run first: it sets the static connection
 * string, creates the file if it is absent and creates the Results table. After that, every call
 * opens and disposes its own connection. Failures are logged and never rethrown: queries return
 * null, and count methods turn that into 0. Time windows are built as text from day offsets
 * relative to now, starting either at midnight (GetDayTimeStr) or at the configured daily reset
 * time (GetResetDayTimeStr).
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using LotusAPI;
using static WELDEFEN.App.SealerInspection.Global;
namespace WELDEFEN.App.SealerInspection
{
    public class DbUtils
    {
        /// <summary>
        /// Several queries below write Results literally rather than using this constant, so
        /// changing it alone does not redirect them.
        /// </summary>
        public const string DbTableName = "Results";
        public const string COL_ID = "ID";
        public const string COL_MODEL_NAME = "ModelName";
        public const string COL_CAR_NUMBER = "CarNumber";
        public const string COL_RESULT = "Result";
        public const string COL_COVERAGE = "Coverage";
        public const string COL_CONT_NG = "ContinuousNG";
        public const string COL_DATE = "Date";
        public const string COL_INSPECT_CNT = "InspectCount";
        /// <summary>
        /// This text must match the column name in the CREATE TABLE statement in InitDatabase,
        /// letter for letter.
        /// </summary>
        public const string COL_RESULT_DIR = "RessultDir"; //path of result (image) directory

        /// <summary>
        /// Set only by InitDatabase; every query method builds its connection from it, so
        /// InitDatabase must run before any of them.
        /// </summary>
        static string _constr;

        public static string DbName = System.Windows.Forms.Application.ProductName;

        /// <summary>
        /// Because this is expression-bodied, each read builds a fresh dictionary from column
        /// constants to display headers, so a caller may change its copy without affecting others.
        /// </summary>
        public static Dictionary<string, string> ColumnNameMap => new Dictionary<string, string>
        {
            { COL_ID, "번호" },
            { COL_MODEL_NAME, "차종명" },
            { COL_CAR_NUMBER, "차종 번호" },
            { COL_RESULT, "결과" },
            { COL_COVERAGE, "OK 퍼센트" },
            { COL_CONT_NG, "연속 NG" },
            { COL_DATE, "날짜" },
            { COL_INSPECT_CNT, "검사 개수" },
            { COL_RESULT_DIR, "결과 폴더" }
        };

        // Columns to display in GRID
        public static string RecentResultColumns => $"{COL_ID}, ModelName,CarNumber, Result, Coverage, ContinuousNG, Date";
        /// <summary>
        /// Selects every column, including ID and the result directory, unlike RecentResultColumns.
        /// </summary>
        public static string DbDisplayColumns => "*";

        /// <summary>
        /// Errors at any step are logged and swallowed, so callers cannot tell whether the table
        /// exists; _constr stays set even if a later step fails.
        /// </summary>
        public static void InitDatabase()
        {
            try
            {
                Logger.Debug("Initializing data base...");
                string dbLocation = GetDatabasePath();
                _constr = $"Data Source={dbLocation}";

                Logger.Debug($"DBFile={dbLocation}");
                if (!File.Exists(dbLocation))
                {
                    SQLiteConnection.CreateFile(dbLocation);
                }

                // Opening and closing once makes a bad path or unreadable file fail here, before
                // the table statement runs.
                using (SQLiteConnection conn = new SQLiteConnection(_constr))
                {
                    conn.Open();

                    conn.Close();
                }

                // IF NOT EXISTS makes repeated startup harmless, but it also means an existing
                // file keeps its old schema if this column list is edited.
                string createTable =
                    @"
CREATE TABLE IF NOT EXISTS [Results](
    ID            INT,
    Date          DATETIME,
    ModelName    CHAR(10),
    CarNumber    INT,
    Result        CHAR(2),
    Coverage      FLOAT(4),
    InspectCount   CHAR(10),
    ContinuousNG       INT,
    RessultDir    TEXT
)";
                // ExecuteNonQuery catches its own errors, so a failed CREATE is logged there and
                // never reaches the catch below.
                ExecuteNonQuery(createTable);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Runs a statement on a new connection and discards the affected-row count; on failure it
        /// logs the query text and stack trace and returns normally.
        /// </summary>
        public static void ExecuteNonQuery(string query)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(_constr))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    {
                        cmd.CommandText = query;
                        cmd.ExecuteNonQuery();
                    } //cmd disposed
                 } //conn disposed
            }
            catch (Exception ex)
            {
                Logger.Error($"Failed to execute non-query: '{query}'\n{ex.Message}\n{ex.StackTrace}");
            }
        }

        public static System.Data.DataTable ExecuteQuery(string query)
        {
            return ExecuteQuery(query, new SQLiteParameter[0]);
        }

        /// <summary>
        /// The return inside the using blocks disposes the adapter, command and connection before
        /// leaving; the filled DataTable is disconnected and stays usable. Any failure yields null
        /// after logging.
        /// </summary>
        static System.Data.DataTable ExecuteQuery(string query, params SQLiteParameter[] parameters)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(_constr))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    {
                        cmd.CommandText = query;
                        cmd.Parameters.AddRange(parameters);

                        using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                        {
                            var dt = new System.Data.DataTable();
                            da.Fill(dt);

                            return dt;
                        } //data adapter disposed
                    } //cmd disposed
                } //conn disposed
            }
            catch (Exception ex)
            {
                Logger.Error($"Failed to execute query: '{query}'\n{ex.Message}\n{ex.StackTrace}");
            }
            // Count methods index Rows on this result, so a null here raises an exception inside
            // their own try and they return 0.
            return null;
        }


        public enum DatabaseType
        {
            Sqlite,
            SqlServer
        }

        /// <summary>
        /// Gives midnight of today shifted by day_offset, e.g. -1 gives yesterday at 00:00; the
        /// time part is written literally, so the current hour never leaks in.
        /// </summary>
        static string GetDayTimeStr(int day_offset)
        {
            DateTime now = System.DateTime.Now;
            now = now.AddDays(day_offset);

            return now.ToString("yyyy-MM-dd 00:00");
        }

        /// <summary>
        /// Gives the start of the reset window day_offset windows away. With a reset time of 06:00
        /// at 03:00, comp is negative, so offset 0 gives yesterday 06:00 and offset 1 gives today
        /// 06:00. At 10:00, the same offsets give today 06:00 and tomorrow 06:00. If
        /// Settings.ResetTime does not parse after the date text, DateTime.Parse throws to the
        /// caller.
        /// </summary>
        static string GetResetDayTimeStr(int day_offset)
        {
            DateTime now = DateTime.Now;
            DateTime reset_time = DateTime.Parse($"{now.ToString("yyyy-MM-dd")} {Settings.ResetTime}");

            // Equal times count as already past the reset, so the new window starts exactly at the
            // reset moment.
            int comp = now.CompareTo(reset_time);

            var start_day = reset_time.AddDays(day_offset + (comp < 0 ? -1 : 0));
            return start_day.ToString("yyyy-MM-dd HH:mm");
        }

        /// <summary>
        /// Counts OK rows in the current reset window; both bounds are inclusive, so a row stamped
        /// exactly at the next reset is counted here too.
        /// </summary>
        public static int GetOKCountSinceReset()
        {
            try
            {
                return int.Parse(ExecuteQuery($@"SELECT COUNT(*) from Results 
WHERE Date >='{GetResetDayTimeStr(0)}' 
AND Date <='{GetResetDayTimeStr(1)}'
AND Result ='OK'").Rows[0][0].ToString());
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Same window and rules as GetOKCountSinceReset, counting NG rows.
        /// </summary>
        public static int GetNGCountSinceReset()
        {
            try
            {

                return int.Parse(ExecuteQuery($@"SELECT COUNT(*) from Results 
WHERE Date >='{GetResetDayTimeStr(0)}' 
AND Date <='{GetResetDayTimeStr(1)}'
AND Result ='NG'").Rows[0][0].ToString());

            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Counts OK rows from midnight of start_day_offset through midnight of end_day_offset,
        /// inclusive; (0, 1) covers today.
        /// </summary>
        public static int GetOKCount(int start_day_offset, int end_day_offset)
        {
            try
            {
                return int.Parse(ExecuteQuery($@"SELECT COUNT(*) from Results 
WHERE Date >='{GetDayTimeStr(start_day_offset)}' 
AND Date <='{GetDayTimeStr(end_day_offset)}'
AND Result ='OK'").Rows[0][0].ToString());
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Same range rules as GetOKCount, counting NG rows.
        /// </summary>
        public static int GetNGCount(int start_day_offset, int end_day_offset)
        {
            try
            {
                return int.Parse(ExecuteQuery($@"SELECT COUNT(*) from Results 
WHERE Date >='{GetDayTimeStr(start_day_offset)}' 
AND Date <='{GetDayTimeStr(end_day_offset)}'
AND Result ='NG'").Rows[0][0].ToString());

            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Returns the number of rows of any result in the current reset window plus one, so the
        /// first inspection after a reset gets 1. The 0 returned on failure is therefore
        /// distinguishable from any real sequence number.
        /// </summary>
        public static int GetSequenceNumberSinceReset()
        {
            try
            {
                var count = int.Parse(ExecuteQuery($@"SELECT COUNT(*) from Results 
WHERE Date >='{GetResetDayTimeStr(0)}' 
AND Date <='{GetResetDayTimeStr(1)}'").Rows[0][0].ToString());
                return count + 1;

            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// The input is parsed and rewritten to second precision, and only rows whose Date equals
        /// that exact text match. Unparseable input is logged and yields null.
        /// </summary>
        public static System.Data.DataTable GetRecordByDate(string date_str)
        {
            try
            {
                Logger.Debug($"Time: {date_str}");
                var pick_time = DateTime.Parse(date_str);

                return ExecuteQuery($@"
SELECT * from Results 
WHERE Date ='{pick_time.ToString("yyyy-MM-dd HH:mm:ss")}'
");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns at most count rows of today's records with the grid columns, newest first.
        /// </summary>
        public static System.Data.DataTable GetTodayLastRecords(int count)
        {
            try
            {
                return ExecuteQuery($"SELECT {RecentResultColumns} from {DbTableName} \r\nWHERE {COL_DATE} >='{GetDayTimeStr(0)}' \r\nAND {COL_DATE} <='{GetDayTimeStr(1)}'\r\nORDER BY {COL_DATE} DESC LIMIT {count}");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Same as GetTodayLastRecords, but the window is the current reset window rather than the
        /// calendar day.
        /// </summary>
        public static System.Data.DataTable GetLastRecordsSinceReset(int count)
        {
            try
            {
                return ExecuteQuery($"SELECT {RecentResultColumns} from {DbTableName} \r\nWHERE {COL_DATE} >='{GetResetDayTimeStr(0)}' \r\nAND {COL_DATE} <='{GetResetDayTimeStr(1)}'\r\nORDER BY {COL_DATE} DESC LIMIT {count}");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }

        public static System.Data.DataTable GetLastRecords(int count, string result = "All", string model = "All")
        {
            try
            {
                return ExecuteQuery($@"SELECT {DbDisplayColumns} from {DbTableName}
{((result != "All" || model != "All") ? "WHERE" : "")}
{ (result != "All" ? "Result = @result " : "")}
{ (model != "All" ? $"{(result != "All" ? "AND" : "")} ModelName = @model" : "")}
ORDER BY {COL_DATE} DESC LIMIT {count} 
", new SQLiteParameter("@result", result), new SQLiteParameter("@model", model));

            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }


        /// <summary>
        /// Pages through the table: LIMIT start_idx, count skips start_idx rows, so (20, 10)
        /// returns the 21st to 30th rows. There is no ORDER BY, so page order follows whatever
        /// order SQLite returns.
        /// </summary>
        public static System.Data.DataTable GetRecords(int start_idx, int count, string result = "All", string model = "All")
        {
            try
            {
                return ExecuteQuery($@"SELECT {DbDisplayColumns} from {DbTableName} 
{((result != "All" || model != "All") ? "WHERE" : "")}
{ (result != "All" ? "Result = @result " : "")}
{ (model != "All" ? $"{(result != "All" ? "AND" : "")} ModelName = @model" : "")}
LIMIT {start_idx}, {count}", new SQLiteParameter("@result", result), new SQLiteParameter("@model", model));

            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Covers one calendar day, from its midnight through the next midnight. WHERE is always
        /// present here, so each filter is appended with AND.
        /// </summary>
        public static System.Data.DataTable GetDayRecords(int day_offset, string result = "All", string model = "All")
        {
            try
            {

                return ExecuteQuery($@"SELECT {DbDisplayColumns} from Results 
WHERE Date >='{GetDayTimeStr(day_offset)}' 
AND Date <='{GetDayTimeStr(day_offset + 1)}'
{(result != "All" ? "AND Result =@result" : "")}
{(model != "All" ? "AND ModelName = @model" : "")}
", new SQLiteParameter("@result", result), new SQLiteParameter("@model", model));
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }


        /// <summary>
        /// Adding 1 to end_day_offset makes the end day count in full; (-6, 0) spans the last seven
        /// days including today.
        /// </summary>
        public static System.Data.DataTable GetRecordsBetweenDays(int start_day_offset, int end_day_offset, string result = "All", string model = "All")
        {
            try
            {
                return ExecuteQuery($@"SELECT {DbDisplayColumns} from Results 
WHERE Date >='{GetDayTimeStr(start_day_offset)}' 
AND Date <='{GetDayTimeStr(end_day_offset + 1)}'
{(result != "All" ? "AND Result =@result" : "")}
{(model != "All" ? "AND ModelName = @model" : "")}
", new SQLiteParameter("@result", result), new SQLiteParameter("@model", model));
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// The upper bound is always tomorrow's midnight, so the range runs from start_day_offset
        /// through the end of today.
        /// </summary>
        public static System.Data.DataTable GetRecordsFromDay(int start_day_offset, string result = "All", string model = "All")
        {
            try
            {
                return ExecuteQuery($@"SELECT {DbDisplayColumns} from Results 
WHERE Date >='{GetDayTimeStr(start_day_offset)}' 
AND Date <='{GetDayTimeStr(1)}'
{(result != "All" ? "AND Result =@result" : "")}
{(model != "All" ? "AND ModelName = @model" : "")}
", new SQLiteParameter("@result", result), new SQLiteParameter("@model", model));
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }

        public static System.Data.DataTable GetTodayRecords(string result = "All", string model = "All")
        {
            return GetRecordsFromDay(0, result, model);
        }

        /// <summary>
        /// On a Wednesday, DayOfWeek is 3, so (3 + 6) % 7 = 2 and the range starts two days back,
        /// on Monday.
        /// </summary>
        public static System.Data.DataTable GetThisWeekRecords(string result = "All", string model = "All")
        {
            // DayOfWeek is 0 for Sunday, so the week starts on Monday; on a Sunday it began 6 days ago.
            return GetRecordsFromDay(-(((int)System.DateTime.Now.DayOfWeek + 6) % 7), result, model);
        }

        /// <summary>
        /// On day 15, the offset is -14, which is the first of the month.
        /// </summary>
        public static System.Data.DataTable GetThisMonthRecords(string result = "All", string model = "All")
        {
            return GetRecordsFromDay(1 - System.DateTime.Now.Day, result, model);
        }

        /// <summary>
        /// On day 40 of the year, the offset is -39, which is the first of January.
        /// </summary>
        public static System.Data.DataTable GetThisYearRecords(string result = "All", string model = "All")
        {
            return GetRecordsFromDay(1 - System.DateTime.Now.DayOfYear, result, model);
        }

        /// <summary>
        /// Returns one row per distinct Result value with its count, from start_day_offset through
        /// the end of today.
        /// </summary>
        public static System.Data.DataTable GetDashboardPieChart(int start_day_offset)
        {
            try
            {

                return ExecuteQuery($@"
SELECT Result, count(*) as Count from Results 
WHERE Date >='{GetDayTimeStr(start_day_offset)}' 
AND Date <='{GetDayTimeStr(1)}'
GROUP BY Result 
");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Buckets this week's rows (from Monday, as in GetThisWeekRecords) by weekday label, with
        /// OK and NG totals. strftime %w gives 0 for Sunday, and any value not listed falls into
        /// the else branch as Sat. Days with no rows produce no row.
        /// </summary>
        public static System.Data.DataTable GetDashboardThisWeek()
        {
            try
            {
                return ExecuteQuery($@"
select case cast(strftime('%w',Date) as integer)
 when 0 then 'Sun'
 when 1 then 'Mon'
 when 2 then 'Tue'
 when 3 then 'Wed'
 when 4 then 'Thu'
 when 5 then 'Fri'
 else 'Sat' end as Time,
 sum(CASE WHEN Result='OK' THEN 1 ELSE 0 END) as OK,
 sum(CASE WHEN Result='NG' THEN 1 ELSE 0 END) as NG
 FROM Results

WHERE Date >='{GetDayTimeStr(-(((int)System.DateTime.Now.DayOfWeek + 6) % 7))}' 
AND Date <='{GetDayTimeStr(1)}'
 group by Time 
");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Groups this month's rows by two-digit day of month, such as 05, with OK and NG totals.
        /// </summary>
        public static System.Data.DataTable GetDashboardThisMonth()
        {
            try
            {
                return ExecuteQuery($@"
SELECT
strftime('%d',Date) as Time,
 sum(CASE WHEN Result='OK' THEN 1 ELSE 0 END) as OK,
 sum(CASE WHEN Result='NG' THEN 1 ELSE 0 END) as NG
 FROM Results
WHERE Date >='{GetDayTimeStr(1 - System.DateTime.Now.Day)}' 
AND Date <='{GetDayTimeStr(1)}'
 group by Time 
");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Groups this year's rows by two-digit month, such as 03, with OK and NG totals.
        /// </summary>
        public static System.Data.DataTable GetDashboardThisYear()
        {
            try
            {
                return ExecuteQuery($@"
SELECT
strftime('%m',Date) as Time,
 sum(CASE WHEN Result='OK' THEN 1 ELSE 0 END) as OK,
 sum(CASE WHEN Result='NG' THEN 1 ELSE 0 END) as NG
 FROM Results
WHERE Date >='{GetDayTimeStr(1 - System.DateTime.Now.DayOfYear)}' 
AND Date <='{GetDayTimeStr(1)}'
 group by Time 
");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Groups today's rows by hour label, such as 09h, with OK and NG totals; hours with no
        /// rows are absent.
        /// </summary>
        public static System.Data.DataTable GetDashboardToday()
        {
            try
            {
                return ExecuteQuery($@"
SELECT
strftime('%Hh',Date) as Time,
 sum(CASE WHEN Result='OK' THEN 1 ELSE 0 END) as OK,
 sum(CASE WHEN Result='NG' THEN 1 ELSE 0 END) as NG
 FROM Results
WHERE Date >='{GetDayTimeStr(0)}' 
AND Date <='{GetDayTimeStr(1)}'
 group by Time 
");
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }

            return null;
        }
    }
}
