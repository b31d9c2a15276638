/*
 * Manages the T_Saler table of salespeople. GetSalers returns every saler, newest first; AddSaler
 * inserts and returns the largest ID afterwards; UpdateSaler rewrites contact details;
 * UpdateSalerLayoffState changes only IsLayoff, the flag DictionarysService filters on when it
 * lists active salers. Inserts and updates build columns and @-placeholders from one dictionary so
 * they stay paired.
 */
using Caliburn.Micro;
using Dapper;
using SimpleCRM.Units;
using SimpleCRM.ViewDAO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace SimpleCRM.Service
{
    public class SalerService
    {

        public ObservableCollection<Saler> GetSalers(string conditon)
        {
            ObservableCollection<Saler> collections = new ObservableCollection<Saler>();
            // Includes laid-off salers, which SalerNameConvert relies on to keep showing names on
            // older orders.
            string strSql = "SELECT * FROM T_SALER ORDER BY ID DESC";
            using (IDbConnection db = DbHelper.GetConnection())
            {
                collections = new ObservableCollection<Saler>(db.Query<Saler>(strSql));
            }
            return collections;
        }

        /// <summary>
        /// ID is left to the database; the returned value is max(ID) read on the same connection
        /// right after the insert, which matches the new row when IDs grow and nothing else inserts
        /// in between.
        /// </summary>
        public int AddSaler(Saler item)
        {
            var reValue = 0;
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("Name", item.Name);
            param.Add("Address", item.Address);
            param.Add("Tel", item.Tel);
            param.Add("CreateTime", item.CreateTime);
            param.Add("Remark", item.Remark);

            var filelds = string.Join(",", param.Keys);
            var paramds = string.Join(",", param.Keys.Select(key => string.Format("@{0}", key)));
            var strSql = string.Format(@"INSERT INTO T_Saler({0}) VALUES({1})", filelds, paramds);
            var dynamicParams = new DynamicParameters();

			param.Apply(pair => dynamicParams.Add(pair.Key, pair.Value));
            string strSelect = "select max(ID) from T_Saler";
            using (IDbConnection db = DbHelper.GetConnection())
            {
                db.Execute(strSql, dynamicParams);
                reValue = db.ExecuteScalar<int>(strSelect);
            }
            return reValue;
        }

        public void UpdateSaler(Saler item)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();

            param.Add("Name", item.Name);
            param.Add("Address", item.Address);
            param.Add("Tel", item.Tel);
            param.Add("CreateTime", item.CreateTime);
            param.Add("Remark", item.Remark);

            var filelds = string.Join(",", param.Keys.Select(f => string.Format("{0}=@{0}", f)));
            var strSql = string.Format(@"UPDATE T_Saler SET {0} WHERE ID=@ID", filelds);
            // ID is added after the SET list is built, so it fills WHERE ID=@ID only; IsLayoff is
            // not listed, so editing details leaves the layoff state alone.
            param.Add("ID", item.ID);

            var dynamicParams = new DynamicParameters();
            param.Apply(pair => dynamicParams.Add(pair.Key, pair.Value));

            using (IDbConnection db = DbHelper.GetConnection())
            {
                db.Execute(strSql, dynamicParams);
            }
        }

        /// <summary>
        /// Writes only IsLayoff for item.ID; DictionarysService.GetAllSalers reads through a cache,
        /// so its active list may not reflect the change at once.
        /// </summary>
        public void UpdateSalerLayoffState(Saler item)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();

            param.Add("IsLayoff", item.IsLayoff);
            var filelds = string.Join(",", param.Keys.Select(f => string.Format("{0}=@{0}", f)));
            var strSql = string.Format(@"UPDATE T_Saler SET {0} WHERE ID=@ID", filelds);
            // Same order as UpdateSaler: the SET list holds only IsLayoff, and ID goes into the
            // WHERE clause alone.
            param.Add("ID", item.ID);

            var dynamicParams = new DynamicParameters();
            param.Apply(pair => dynamicParams.Add(pair.Key, pair.Value));

            using (IDbConnection db = DbHelper.GetConnection())
            {
                db.Execute(strSql, dynamicParams);
            }
        }
    }
}
