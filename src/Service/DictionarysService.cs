/*
 * Loads the lookup lists the UI uses (customers, active salers, provinces, sales departments)
 * through CacheHelper, which is given a 30-minute span. Each list's SQL text doubles as its cache
 * key, and all four public getters share one generic loader.
 */
using Dapper;
using SimpleCRM.ViewDAO;
using System;
using System.Collections.ObjectModel;
using System.Data;
using SimpleCRM.Units;

namespace SimpleCRM.Service
{
    public class DictionarysService
    {
        /// <summary>
        /// Each constant is both the query that is run and the key it is cached under, so the two
        /// cannot drift apart.
        /// </summary>
        public static string CUSTOMER_CACHE_KEY = @"SELECT * FROM T_CUSTOMER WHERE DELETEFLAG=0";
        /// <summary>
        /// Filters out laid-off salers, so GetAllSalers lists active ones only; SalerNameConvert
        /// reads SalerService instead to keep laid-off names visible.
        /// </summary>
        public static string SALER_CACHE_KEY = @"SELECT * FROM T_SALER WHERE ISLAYOFF=0";
        public static string PROVINCE_CACHE_KEY = @"SELECT * FROM T_PROVINCE";
        public static string SALESDEPARTMENT_CACHE_KEY = @"SELECT * FROM T_SALESDEPARTMENT";


        public ObservableCollection<Customer> GetAllCustomers()
        {
            string strSql = CUSTOMER_CACHE_KEY;
            return GetDictionaryDatas<Customer>(strSql);
        }

        public ObservableCollection<Saler> GetAllSalers()
        {
            string strSql = SALER_CACHE_KEY;
            return GetDictionaryDatas<Saler>(strSql);
        }

        public ObservableCollection<Province> GetAllProvinces()
        {
            string strSql = PROVINCE_CACHE_KEY;
            return GetDictionaryDatas<Province>(strSql);
        }


        public ObservableCollection<SalesDepartment> GetAllSalesDepartments()
        {
            string strSql = SALESDEPARTMENT_CACHE_KEY;
            return GetDictionaryDatas<SalesDepartment>(strSql);
        }

        private ObservableCollection<T> GetDictionaryDatas<T>(string strSql)
        {
            // The lambda opens its own connection and builds the collection before the connection
            // is disposed, so the cached result holds plain objects rather than a live reader.
            ObservableCollection<T> collections = CacheHelper.GetCacheItem(strSql, ()=> {
                using (IDbConnection db = DbHelper.GetConnection())
                {
                    return new ObservableCollection<T>(db.Query<T>(strSql));
                }
            }, new TimeSpan(0, 30, 0));
            return collections;
        }
    }
}
