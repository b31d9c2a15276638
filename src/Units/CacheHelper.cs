/*
 * Wraps the process-wide MemoryCache.Default with a get-or-create call and a removal call.
 * GetCacheItem checks its arguments, runs the populate delegate only when the key is missing,
 * stores the result under a policy from CreatePolicy and returns the cached object cast to T. One
 * static lock serializes creation, so callers racing on a missing key run the delegate once.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Caching;

namespace SimpleCRM.Units
{
    public class CacheHelper
    {
        static readonly object _locker = new object();

        public static T GetCacheItem<T>(string key, Func<T> cachePopulate, TimeSpan? slidingExpiration = null, DateTime? absoluteExpiration = null)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("Invalid cache key");
            if (cachePopulate == null)
                throw new ArgumentNullException("cachePopulate");
            if (slidingExpiration == null && absoluteExpiration == null)
                throw new ArgumentException("Either a sliding expiration or absolute must be provided");

            // Checked once outside the lock so a cache hit never waits, and again inside it so a
            // thread that waited does not build the value a second time.
            if (MemoryCache.Default[key] == null)
            {
                lock (_locker)
                {
                    if (MemoryCache.Default[key] == null)
                    {
                        var item = new CacheItem(key, cachePopulate());
                        var policy = CreatePolicy(slidingExpiration, absoluteExpiration);
                        MemoryCache.Default.Add(item, policy);
                    }
                }
            }
            return (T)MemoryCache.Default[key];
        }

        private static CacheItemPolicy CreatePolicy(TimeSpan? slidingExpiration,
                                                    DateTime? absoluteExpiration)
        {
            var policy = new CacheItemPolicy();

            // When both expirations are given, the absolute one wins and the sliding one is
            // dropped, because MemoryCache rejects a policy that sets both.
            if (absoluteExpiration.HasValue)
            {
                policy.AbsoluteExpiration = absoluteExpiration.Value;
            }
            else if (slidingExpiration.HasValue)
            {
                policy.SlidingExpiration = slidingExpiration.Value;
            }
            policy.Priority = CacheItemPriority.Default;

            return policy;
        }

        public static void RemoveCacheItem(string key)
        {
            if (MemoryCache.Default[key] != null)
            {
                MemoryCache.Default.Remove(key);
            }
        }
    }
}
