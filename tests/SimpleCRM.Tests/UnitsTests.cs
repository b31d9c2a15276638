/*
 * Checks the argument guards of CacheHelper.GetCacheItem and the month bounds of DateTimeHelper.
 * Neither touches the database, so this class does not derive from DbTestBase.
 */
using System;
using SimpleCRM.Units;
using Xunit;

namespace SimpleCRM.Tests
{
    public class UnitsTests
    {
        [Fact]
        public void CacheHelperRejectsBadArguments()
        {
            // A blank key, a null factory, and a call with no expiry each throw.
            Assert.Throws<ArgumentException>(() => CacheHelper.GetCacheItem(" ", () => 1, TimeSpan.FromMinutes(1)));
            Assert.Throws<ArgumentNullException>(() => CacheHelper.GetCacheItem<int>("key", null, TimeSpan.FromMinutes(1)));
            Assert.Throws<ArgumentException>(() => CacheHelper.GetCacheItem("key", () => 1));
        }

        /// <summary>
        /// The first case is a leap-year February, so the last day must be the 29th.
        /// </summary>
        [Theory]
        [InlineData("2024-02-15", "2024-02-01", "2024-02-29")]
        [InlineData("2026-12-13", "2026-12-01", "2026-12-31")]
        public void FirstAndLastDayOfMonth(string day, string first, string last)
        {
            var date = DateTime.Parse(day);
            Assert.Equal(DateTime.Parse(first), DateTimeHelper.FirstDayOfMonth(date));
            Assert.Equal(DateTime.Parse(last), DateTimeHelper.LastDayOfMonth(date));
        }
    }
}
