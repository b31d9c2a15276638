/*
 * Checks the three reports of ReportService against orders whose goods sums can be worked out by
 * hand. Rows flattens each DataTable into strings, so one assertion compares a report's column
 * names and all of its rows at once.
 */
using System;
using System.Data;
using System.Linq;
using SimpleCRM.Service;
using SimpleCRM.ViewDAO;
using Xunit;

namespace SimpleCRM.Tests
{
    public class ReportServiceTests : DbTestBase
    {
        /// <summary>
        /// Each inner array is one goods line: head count, net weight and total, in that order, all
        /// as strings.
        /// </summary>
        private static void AddOrder(DateTime date, int customer, int saler, params string[][] goods)
        {
            var order = NewOrder(date, customer, saler);
            foreach (var line in goods)
            {
                new GoodsService().AddGoods(new Goods { Name = "猪肉", Acount = line[0], Suttle = line[1], Total = line[2] }, order);
            }
        }

        /// <summary>
        /// The first line joins the column names; each following line joins one row's values with
        /// commas.
        /// </summary>
        private static string[] Rows(DataTable table)
        {
            return new[] { string.Join(",", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)) }
                .Concat(table.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray))).ToArray();
        }

        [Fact]
        public void ReportsByCustomerSalerAndMonth()
        {
            var customers = new CustomerService();
            int zhang = customers.AddCustomer(new Customer { Name = "张三", CreateTime = DateTime.Now });
            int li = customers.AddCustomer(new Customer { Name = "李四", CreateTime = DateTime.Now });
            var salers = new SalerService();
            salers.AddSaler(new Saler { Name = "王五", CreateTime = DateTime.Now });
            salers.AddSaler(new Saler { Name = "赵六", CreateTime = DateTime.Now });
            int wang = salers.GetSalers(string.Empty).Single(s => s.Name == "王五").ID;
            int zhao = salers.GetSalers(string.Empty).Single(s => s.Name == "赵六").ID;

            // The first order has two goods lines but still counts as one order in every report.
            AddOrder(new DateTime(2026, 11, 5), zhang, wang, new[] { "2", "100.5", "2010" }, new[] { "1", "50", "1000" });
            AddOrder(new DateTime(2026, 12, 1), zhang, zhao, new[] { "3", "120", "2400" });
            AddOrder(new DateTime(2026, 11, 20), li, zhao, new[] { "4", "80.25", "1605" });

            var service = new ReportService();
            // First customer: 2 orders, heads 2+1+3=6, weight 100.5+50+120=270.5, total
            // 2010+1000+2400=5410.
            Assert.Equal(new[] { "客户,订单数,头数,净重,价税合计", "张三,2,6,270.5,5410", "李四,1,4,80.25,1605" },
                Rows(service.GetReport(ReportType.Customer)));
            Assert.Equal(new[] { "销售员,订单数,头数,净重,价税合计", "王五,1,3,150.5,3010", "赵六,2,7,200.25,4005" },
                Rows(service.GetReport(ReportType.Saler)));
            // Earlier month: orders one and three, heads 2+1+4=7, weight 100.5+50+80.25=230.75,
            // total 2010+1000+1605=4615.
            Assert.Equal(new[] { "月份,订单数,头数,净重,价税合计", "2026-11,2,7,230.75,4615", "2026-12,1,3,120,2400" },
                Rows(service.GetReport(ReportType.PerMonth)));
        }
    }
}
