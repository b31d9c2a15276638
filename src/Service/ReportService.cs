/*
 * Builds one summary of orders and their goods lines as a DataTable. A single SQL template is
 * filled per ReportType with a leading column, its join and its GROUP BY list, then run and loaded
 * for display.
 */
using Dapper;
using SimpleCRM.Units;
using SimpleCRM.ViewDAO;
using System.Data;

namespace SimpleCRM.Service
{
    public class ReportService
    {
        /// <summary>
        /// Orders with their goods lines: {0} is the first column, {1} its join and {2} what a row
        /// groups. The column names are the grid's headers.
        /// </summary>
        private const string REPORT_SQL = @"SELECT {0}, COUNT(DISTINCT A.ID) AS 订单数, SUM(CAST(G.ACOUNT AS REAL)) AS 头数,
SUM(CAST(G.SUTTLE AS REAL)) AS 净重, SUM(CAST(G.TOTAL AS REAL)) AS 价税合计
FROM T_ORDER A LEFT JOIN T_GOODS G ON G.ORDERID=A.ID {1} GROUP BY {2} ORDER BY 1";

        public DataTable GetReport(ReportType reportType)
        {
            string strSql;
            switch (reportType)
            {
                case ReportType.Saler:
                    strSql = string.Format(REPORT_SQL, "C.NAME AS 销售员", "LEFT JOIN T_SALER C ON A.SALER=C.ID", "C.NAME");
                    break;
                case ReportType.PerMonth:
                    // printf is SQLite's formatter; zero-padding makes labels sort in calendar
                    // order, e.g. YEAR 12, MONTH 3 gives "0012-03", and the empty join adds no
                    // table.
                    strSql = string.Format(REPORT_SQL, "printf('%04d-%02d', A.YEAR, A.MONTH) AS 月份", "", "A.YEAR, A.MONTH");
                    break;
                // Customer and any value not listed above fall back to grouping by customer name.
                default:
                    strSql = string.Format(REPORT_SQL, "C.NAME AS 客户", "LEFT JOIN T_CUSTOMER C ON A.CUSTOMER=C.ID", "C.NAME");
                    break;
            }

            DataTable table = new DataTable();
            using (IDbConnection db = DbHelper.GetConnection())
            {
                // Load reads the reader to the end, taking column names from the SQL aliases.
                table.Load(db.ExecuteReader(strSql));
            }
            return table;
        }
    }
}
