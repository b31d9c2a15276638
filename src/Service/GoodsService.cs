/*
 * Reads and writes the goods lines of orders in T_GOODS with Dapper. GetGoods builds a SELECT with
 * an optional caller-supplied SQL condition; AddGoods and UpdateGoods build their column list and
 * named placeholders from one dictionary, then copy that dictionary into Dapper parameters.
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
    public class GoodsService
    {

        public ObservableCollection<Goods> GetGoods(string conditon)
        {
            // conditon is raw SQL placed after AND, e.g. "ORDERID=5" yields WHERE 1=1 AND
            // ORDERID=5 ORDER BY ID ASC; null or empty leaves only WHERE 1=1, returning every row.
            var strSql = string.Format(@"SELECT * FROM T_GOODS WHERE 1=1 {0} ORDER BY ID ASC", string.IsNullOrEmpty(conditon??string.Empty) ? "" : " AND " + conditon); 

            ObservableCollection<Goods> collections = new ObservableCollection<Goods>();
            using (IDbConnection db = DbHelper.GetConnection())
            {
                collections = new ObservableCollection<Goods>(db.Query<Goods>(strSql));
            }
            return collections;
        }


        /// <summary>
        /// The row is tied to its order through OrderID, so order.ID must already hold the saved
        /// order's ID, such as the value OrderService.AddOrder returns.
        /// </summary>
        public void AddGoods(Goods item, Order order)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("OrderID", order.ID);
            param.Add("NAME", item.Name);
            param.Add("Unit", item.Unit);
            param.Add("ACount", item.Acount);
            param.Add("Gross", item.Gross);
            param.Add("Tare", item.Tare);
            param.Add("Suttle", item.Suttle);
            param.Add("Deduction", item.Deduction);
            param.Add("TaxPrice", item.TaxPrice);
            param.Add("Total", item.Total);
            param.Add("Remark", item.Remark);

            // Columns and placeholders come from the same Keys enumeration, so the nth column
            // always pairs with the nth @-parameter.
            var filelds = string.Join(",", param.Keys);
            var paramds = string.Join(",", param.Keys.Select(key => string.Format("@{0}", key)));
            var strSql = string.Format(@"INSERT INTO T_Goods({0}) VALUES({1})", filelds, paramds);
            var dynamicParams = new DynamicParameters();
            // Apply is Caliburn.Micro's per-item extension; it copies each pair into Dapper's
            // parameter bag under the same name.
            param.Apply(pair => dynamicParams.Add(pair.Key, pair.Value));

            using (IDbConnection db = DbHelper.GetConnection())
            {
                db.Execute(strSql, dynamicParams);
            }
        }


        public void UpdateGoods(Goods item)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();

            param.Add("NAME", item.Name);
            param.Add("Unit", item.Unit);
            param.Add("ACount", item.Acount);
            param.Add("Gross", item.Gross);
            param.Add("Tare", item.Tare);
            param.Add("Suttle", item.Suttle);
            param.Add("Deduction", item.Deduction);
            param.Add("TaxPrice", item.TaxPrice);
            param.Add("Total", item.Total);
            param.Add("Remark", item.Remark);

            var filelds = string.Join(",", param.Keys.Select(f => string.Format("{0}=@{0}", f)));
            var strSql = string.Format(@"UPDATE T_Goods SET {0} WHERE ID=@ID", filelds);
            // ID is added after the SET list is built, so it feeds only WHERE ID=@ID and is never
            // itself updated; OrderID is not listed, so a line cannot move to another order.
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
