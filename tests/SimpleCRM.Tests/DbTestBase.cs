using System;
using System.IO;
using SimpleCRM.Service;
using SimpleCRM.Units;
using SimpleCRM.ViewDAO;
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
        /// Adds an order numbered as OrderFormViewModel numbers a new one.
        /// </summary>
        protected static Order NewOrder(DateTime date, int customer = 0, int saler = 0)
        {
            var order = new Order
            {
                ID = CodeHelper.GetNextID(),
                Code = CodeHelper.GetNextCode(date),
                Date = DateTimeConvertHelper.GetFormatDate(date),
                CreateDate = date,
                Customer = customer,
                Saler = saler,
                SalesDepartment = 1,
                SaleArea = 3,
            };
            new OrderService().AddOrder(order);
            CodeHelper.UpdateDataVal(date);
            return order;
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
