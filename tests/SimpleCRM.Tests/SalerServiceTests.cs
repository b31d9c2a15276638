/*
 * Checks SalerService adding, listing, updating and laying off salers on a fresh database. It also
 * checks that the saler dictionary keeps serving its cached list until that cache item is removed,
 * and only then drops a laid-off saler.
 */
using System;
using System.Linq;
using SimpleCRM.Service;
using SimpleCRM.Units;
using SimpleCRM.ViewDAO;
using Xunit;

namespace SimpleCRM.Tests
{
    public class SalerServiceTests : DbTestBase
    {
        [Fact]
        public void AddGetUpdateSaler()
        {
            var service = new SalerService();
            var created = new DateTime(2026, 11, 2, 8, 0, 0);
            // AddSaler returns no ID here, so the tests read IDs back from GetSalers.
            service.AddSaler(new Saler { Name = "王五", Address = "上海", Tel = "021-1", CreateTime = created, Remark = "新人" });
            service.AddSaler(new Saler { Name = "赵六", CreateTime = created });

            var list = service.GetSalers(string.Empty);
            // Newest first, as for customers.
            Assert.Equal(new[] { "赵六", "王五" }, list.Select(s => s.Name));
            var saler = list[1];
            // A new saler starts with IsLayoff 0.
            Assert.Equal(("上海", "021-1", created, "新人", 0), (saler.Address, saler.Tel, saler.CreateTime, saler.Remark, saler.IsLayoff));

            saler.Name = "王小五";
            saler.Remark = "老手";
            service.UpdateSaler(saler);

            var updated = service.GetSalers(string.Empty).Single(s => s.ID == saler.ID);
            Assert.Equal(("王小五", "老手", created), (updated.Name, updated.Remark, updated.CreateTime));
        }

        [Fact]
        public void LaidOffSalerLeavesTheDictionaryOnceItsCacheIsRemoved()
        {
            // Clears any saler list cached by an earlier test, so the first count reads this
            // database.
            CacheHelper.RemoveCacheItem(DictionarysService.SALER_CACHE_KEY);
            var service = new SalerService();
            var dictionary = new DictionarysService();
            service.AddSaler(new Saler { Name = "在职", CreateTime = DateTime.Now });
            service.AddSaler(new Saler { Name = "离职", CreateTime = DateTime.Now });
            Assert.Equal(2, dictionary.GetAllSalers().Count);

            var saler = service.GetSalers(string.Empty).Single(s => s.Name == "离职");
            saler.IsLayoff = 1;
            service.UpdateSalerLayoffState(saler);

            Assert.Equal(1, service.GetSalers(string.Empty).Single(s => s.ID == saler.ID).IsLayoff);
            // The flag is already stored, but the cached dictionary list still holds both salers.
            Assert.Equal(2, dictionary.GetAllSalers().Count);
            CacheHelper.RemoveCacheItem(DictionarysService.SALER_CACHE_KEY);
            Assert.Equal(new[] { "在职" }, dictionary.GetAllSalers().Select(s => s.Name));
        }
    }
}
