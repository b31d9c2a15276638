/*
 * Produces the next row ID for a table and daily document codes. GetNextID returns a table's
 * largest ID plus one. GetNextCode writes the date as yyyyMMdd and appends the counter stored for
 * that date in T_CODE, padded to five digits. On the first request for a date, a row for that date
 * is inserted. Reading the counter never advances it; only UpdateDataVal does, so until it is
 * called, repeated requests return the same code.
 */
using System;

using Dapper;

namespace SimpleCRM.Units
{
    /// <summary>
    /// 编码生成帮助
    /// </summary>
    public class CodeSequnce
    {
        /// <summary>
        /// 当前值
        /// </summary>
        public int CurrentVal { set; get; }

        /// <summary>
        /// 当前值对应的日期
        /// </summary>
        public DateTime CurrentDate { set; get; }

        public string GetNextCode()
        {
            // For CurrentVal 7 the date text is followed by "00007"; values above 99999 keep all
            // their digits, since PadLeft never truncates.
            return DateTimeConvertHelper.GetFormatDate(CurrentDate) + CurrentVal.ToString().PadLeft(5, '0');
        }
    }
    public class CodeHelper
    {
        public static int GetNextID()
        {
            return GetNextID("T_Order");
        }
        public static int GetNextID(string name)
        {
            int value = 0;
            // The table name is double-quoted with inner quotes doubled, so it is read as one
            // identifier; null becomes an empty name.
            string strSql = "SELECT Max(ID) FROM \"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";

            using (var conn = DbHelper.GetConnection())
            {
                value = conn.ExecuteScalar<int>(strSql);
            }
            return value + 1;
        }
        public static string GetNextCode()
        {
            return GetNextCode(DateTime.Now);
        }
        public static string GetNextCode(DateTime dt)
        {
            var sequnce = new CodeSequnce();
            sequnce.CurrentDate = dt;
            sequnce.CurrentVal = GetDateMaxVal(dt);
            return sequnce.GetNextCode();
        }
        private static int GetDateMaxVal(DateTime dt)
        {
            int value = 0;
            string strSql = "SELECT Max(CVAL) FROM T_CODE WHERE CDATA=@CDATA";

            using (var conn = DbHelper.GetConnection())
            {
                value = conn.ExecuteScalar<int>(strSql, new
                {
                    CDATA = DateTimeConvertHelper.GetFormatDate(dt)
                });
            }
            // A zero result means the date has no counter yet. The code then uses 1 and inserts a
            // row for the date, so UpdateDataVal later has a row to increment.
            if (value == 0)
            {
                value = 1;
                InsertDateVal(dt);
            }
            return value;
        }
        private static void InsertDateVal(DateTime dt)
        {
            string strSql = "INSERT INTO T_CODE(CDATA) VALUES(@CDATA)";

            using (var conn = DbHelper.GetConnection())
            {
                conn.Execute(strSql, new
                {
                    CDATA = DateTimeConvertHelper.GetFormatDate(dt)
                });
            }
        }
        public static void UpdateDataVal(DateTime dt)
        {
            // Adds one to the stored counter for the date; if no row exists for that date, nothing
            // changes.
            string strSql = "UPDATE T_CODE SET CVAL=CVAL+1 WHERE CDATA=@CDATA";

            using (var conn = DbHelper.GetConnection())
            {
                conn.Execute(strSql, new
                {
                    CDATA = DateTimeConvertHelper.GetFormatDate(dt)
                });
            }
        }
    }
}
