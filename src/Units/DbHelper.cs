/*
 * Opens SQLite connections to db\db.db under the application's base directory. Both public methods
 * build the same connection string and return a new connection that is already open. The caller
 * owns the connection and must dispose it, as the using blocks in the services do.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace SimpleCRM.Units
{
    public class DbHelper
    {
        private static string GetConnectionString()
        {
            return string.Format("data source ={0}db\\db.db; version = 3;", AppDomain.CurrentDomain.BaseDirectory);
        }
        /// <summary>
        /// Typed as IDbConnection, which is all that Dapper calls need.
        /// </summary>
        public static IDbConnection GetConnection()
        {
            string connStr = GetConnectionString();
            var conn = new SQLiteConnection(connStr);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Returns the concrete SQLiteConnection for callers that need SQLite-specific members.
        /// </summary>
        public static SQLiteConnection GetSqliteConnection()
        {
            string connStr = GetConnectionString();
            var conn = new SQLiteConnection(connStr);
            conn.Open();
            return conn;
        }
    }
}
