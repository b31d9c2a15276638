using System;
using System.IO;
using SimpleCRM.Units;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimpleCRM.Tests
{
    /// <summary>
    /// Puts a fresh copy of the shipped database where DbHelper opens it before each test.
    /// </summary>
    public abstract class DbTestBase
    {
        protected DbTestBase()
        {
            string target = AppDomain.CurrentDomain.BaseDirectory + "db\\db.db";
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "shipped", "db.db"), target, true);
        }

        /// <summary>
        /// Runs SQL that no service offers, such as marking a customer deleted.
        /// </summary>
        protected static void Execute(string sql)
        {
            using (var conn = DbHelper.GetConnection())
            {
                Dapper.SqlMapper.Execute(conn, sql);
            }
        }
    }
}
