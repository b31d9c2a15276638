/*
 * Checks the order numbering in CodeHelper and the round trip of orders and their goods through
 * OrderService and GoodsService. NewOrder from DbTestBase adds each order and moves the counters
 * the same way the order form does. Each test starts from a fresh copy of the database.
 */
using System;
using System.Linq;
using SimpleCRM.Service;
using SimpleCRM.Units;
using SimpleCRM.ViewDAO;
using Xunit;

namespace SimpleCRM.Tests
{
    public class OrderServiceTests : DbTestBase
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so these services are not shared between
        /// tests.
        /// </summary>
        private readonly OrderService orderService = new OrderService();
        private readonly GoodsService goodsService = new GoodsService();

        [Fact]
        public void NextIdAndCode()
        {
            var date = new DateTime(2026, 12, 13);
            // On the fresh database the next ID is 1. The code is the yyyyMMdd date followed by a
            // five-digit sequence starting at 00001. Asking twice gives the same code, so
            // GetNextCode only reads the counter.
            Assert.Equal(1, CodeHelper.GetNextID());
            Assert.Equal("2026121300001", CodeHelper.GetNextCode(date));
            Assert.Equal("2026121300001", CodeHelper.GetNextCode(date));

            // NewOrder calls UpdateDataVal after saving, and that moves the counters: the ID to 2
            // and this day's sequence to 00002. The next day still starts at 00001.
            NewOrder(date);

            Assert.Equal(2, CodeHelper.GetNextID());
            Assert.Equal("2026121300002", CodeHelper.GetNextCode(date));
            Assert.Equal("2026121400001", CodeHelper.GetNextCode(date.AddDays(1)));
        }

        [Fact]
        public void AddGetUpdateOrderAndGoods()
        {
            int customer = new CustomerService().AddCustomer(new Customer { Name = "张三", CreateTime = DateTime.Now });
            new SalerService().AddSaler(new Saler { Name = "王五", CreateTime = DateTime.Now });
            int saler = new SalerService().GetSalers(string.Empty).Single().ID;
            var order = NewOrder(new DateTime(2026, 12, 13), customer, saler);
            // The goods amounts are stored and read back as strings.
            goodsService.AddGoods(new Goods { Name = "猪肉", Unit = "公斤", Acount = "3", Suttle = "120.5", TaxPrice = "20", Total = "2410" }, order);

            var listed = orderService.GetOrders(null).Single();
            // The listed order carries names looked up for the customer, saler and sale area IDs
            // stored on it.
            Assert.Equal((order.ID, "2026121300001", "20261213", "张三", "王五", "河北省"),
                (listed.ID, listed.Code, listed.Date, listed.CustomerName, listed.SalerName, listed.SaleAreaName));
            // GetGoods takes a raw SQL condition, here the order's ID.
            var goods = goodsService.GetGoods(" orderid=" + order.ID).Single();
            Assert.Equal(("猪肉", "公斤", "3", "120.5", "20", "2410"),
                (goods.Name, goods.Unit, goods.Acount, goods.Suttle, goods.TaxPrice, goods.Total));

            // Only CreateDate is changed, yet the Date read back follows it. The test expects
            // UpdateOrder to rebuild Date from CreateDate.
            listed.CreateDate = new DateTime(2026, 12, 20);
            listed.SaleArea = 1;
            orderService.UpdateOrder(listed);
            goods.Suttle = "100";
            goods.Total = "2000";
            goodsService.UpdateGoods(goods);

            listed = orderService.GetOrders(null).Single();
            Assert.Equal(("20261220", "北京市"), (listed.Date, listed.SaleAreaName));
            goods = goodsService.GetGoods(" orderid=" + order.ID).Single();
            Assert.Equal(("100", "2000", "猪肉"), (goods.Suttle, goods.Total, goods.Name));
        }

        [Fact]
        public void GetOrdersWithMonthCondition()
        {
            NewOrder(new DateTime(2026, 11, 30));
            var firstDay = NewOrder(new DateTime(2026, 12, 1));
            var lastDay = NewOrder(new DateTime(2026, 12, 31));
            NewOrder(new DateTime(2027, 1, 1));

            // The filter the shell builds for a month. The orders on the days just before and
            // after the month are left out, both end days are kept, and the newer order comes
            // first.
            var orders = orderService.GetOrders(" AND A.DATE BETWEEN @FirstDay AND @LastDay",
                new { FirstDay = "20261201", LastDay = "20261231" });

            Assert.Equal(new[] { lastDay.ID, firstDay.ID }, orders.Select(o => o.ID));
        }
    }
}
