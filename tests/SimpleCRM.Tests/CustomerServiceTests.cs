/*
 * Checks CustomerService against the fresh database copy that DbTestBase puts in place before each
 * test. It covers adding, listing and updating customers, and that customers flagged as deleted
 * disappear from both the service list and the dictionary list.
 */
using System;
using System.Linq;
using SimpleCRM.Service;
using SimpleCRM.Units;
using SimpleCRM.ViewDAO;
using Xunit;

namespace SimpleCRM.Tests
{
    public class CustomerServiceTests : DbTestBase
    {
        [Fact]
        public void AddGetUpdateCustomer()
        {
            var service = new CustomerService();
            var created = new DateTime(2026, 12, 1, 9, 30, 0);
            // AddCustomer returns the new ID. The test expects IDs to start at 1 on the fresh
            // database.
            int first = service.AddCustomer(new Customer { Name = "张三", Address = "北京", Tel = "010-1", CreateTime = created, Remark = "老客户" });
            int second = service.AddCustomer(new Customer { Name = "李四", CreateTime = created });

            Assert.Equal(1, first);
            Assert.Equal(2, second);
            var list = service.GetCustomers(string.Empty);
            // The list comes newest first, so the second customer leads and the first is at index
            // 1.
            Assert.Equal(new[] { second, first }, list.Select(c => c.ID));
            var customer = list[1];
            Assert.Equal(("张三", "北京", "010-1", created, "老客户"),
                (customer.Name, customer.Address, customer.Tel, customer.CreateTime, customer.Remark));

            customer.Name = "张三丰";
            customer.Tel = "010-2";
            // The assertions below expect the update to keep CreateTime and to leave the other
            // customer untouched.
            service.UpdateCustomer(customer);

            var updated = service.GetCustomers(string.Empty).Single(c => c.ID == first);
            Assert.Equal(("张三丰", "010-2", created), (updated.Name, updated.Tel, updated.CreateTime));
            Assert.Equal("李四", service.GetCustomers(string.Empty).Single(c => c.ID == second).Name);
        }

        [Fact]
        public void DeletedCustomerIsNotListed()
        {
            // The dictionary caches its customer list across tests. Removing the cache item first
            // makes it read the fresh database.
            CacheHelper.RemoveCacheItem(DictionarysService.CUSTOMER_CACHE_KEY);
            var service = new CustomerService();
            int kept = service.AddCustomer(new Customer { Name = "留下", CreateTime = DateTime.Now });
            int deleted = service.AddCustomer(new Customer { Name = "删除", CreateTime = DateTime.Now });
            // No service offers a delete, so the flag is set with raw SQL.
            Execute("UPDATE T_CUSTOMER SET DELETEFLAG=1 WHERE ID=" + deleted);

            Assert.Equal(new[] { kept }, service.GetCustomers(string.Empty).Select(c => c.ID));
            Assert.Equal(new[] { kept }, new DictionarysService().GetAllCustomers().Select(c => c.ID));
        }
    }
}
