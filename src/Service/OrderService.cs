/*
 * Reads and writes orders in T_ORDER. GetOrders joins customer, saler and province names onto each
 * order and lets callers append a SQL condition with optional Dapper parameters; AddOrder inserts
 * and then reads back an ID; UpdateOrder rewrites the listed columns by ID. The creation date is
 * stored both as formatted text and as separate YEAR, MONTH and DAY columns, which ReportService's
 * per-month report groups on.
 */
using Dapper;
using SimpleCRM.Units;
using SimpleCRM.ViewDAO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Caliburn.Micro;

namespace SimpleCRM.Service
{
    public class OrderService
    {
        public ObservableCollection<Order> GetOrders(string conditon, object parameters = null)
        {
            ObservableCollection<Order> collections = new ObservableCollection<Order>();
            string strSql = "SELECT * FROM T_ORDER ORDER BY ID DESC";
            // LEFT JOINs keep orders whose customer, saler or area row is missing, with null
            // names; every saler row is joined, laid-off ones included.
            strSql = @"SELECT A.*,B.NAME AS CUSTOMERNAME,C.NAME AS SALERNAME,D.NAME AS SaleAreaName FROM T_ORDER A LEFT JOIN T_CUSTOMER B ON A.CUSTOMER=B.ID LEFT JOIN T_SALER C ON A.SALER=C.ID LEFT JOIN T_PROVINCE D ON A.SaleArea=D.ID WHERE 1=1";
            if (!string.IsNullOrEmpty(conditon))
            {
                // conditon is appended right after WHERE 1=1, so it must begin with its own AND,
                // e.g. " AND A.CUSTOMER=@c" with parameters new { c = 3 }.
                strSql += conditon; 
            }

            strSql += " ORDER BY A.ID DESC";
            using (IDbConnection db = DbHelper.GetConnection())
            {
                collections = new ObservableCollection<Order>(db.Query<Order>(strSql, parameters));
            }
            return collections;
        }

        public int AddOrder(Order item)
        {
            var reValue = 0;
            Dictionary<string, object> param = new Dictionary<string, object>();
            // Unlike AddSaler, the caller's ID is written into the row as it stands.
            param.Add("ID", item.ID);
            param.Add("CODE", item.Code);
            // The same date also fills YEAR, MONTH and DAY below, so all four columns must be kept
            // in step on insert and update.
            param.Add("DATE", DateTimeConvertHelper.GetFormatDate(item.CreateDate));
            param.Add("CUSTOMER", item.Customer);
            param.Add("SALER", item.Saler);
            param.Add("YEAR", item.CreateDate.Year);
            param.Add("MONTH", item.CreateDate.Month);
            param.Add("DAY", item.CreateDate.Day);
            param.Add("SALESDEPARTMENT", item.SalesDepartment);
            param.Add("SALEAREA", item.SaleArea);
            var filelds = string.Join(",", param.Keys);
            var paramds = string.Join(",", param.Keys.Select(key => string.Format("@{0}", key)));
            var strSql = string.Format(@"INSERT INTO T_ORDER({0}) VALUES({1})", filelds, paramds);
            var dynamicParams = new DynamicParameters();
           
            param.Apply(pair => dynamicParams.Add(pair.Key, pair.Value));

            string strSelect = "select max(ID) from T_ORDER";
            using (IDbConnection db = DbHelper.GetConnection())
            {
                db.Execute(strSql, dynamicParams);
                // Returns the largest ID after the insert on the same connection; this is the new
                // order's ID only when IDs increase and no other insert lands in between.
                reValue = db.ExecuteScalar<Int32>(strSelect);
            }
            return reValue;
        }

        public void UpdateOrder(Order item)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();

            param.Add("CODE", item.Code);
            param.Add("DATE", DateTimeConvertHelper.GetFormatDate(item.CreateDate));
            param.Add("CUSTOMER", item.Customer);
            param.Add("SALER", item.Saler);
            param.Add("YEAR", item.CreateDate.Year);
            param.Add("MONTH", item.CreateDate.Month);
            param.Add("DAY", item.CreateDate.Day);
            param.Add("SALESDEPARTMENT", item.SalesDepartment);
            param.Add("SALEAREA", item.SaleArea);
            var filelds = string.Join(",", param.Keys.Select(f => string.Format("{0}=@{0}", f)));
            var strSql = string.Format(@"UPDATE T_ORDER SET {0} WHERE ID=@ID", filelds);
            // ID joins the parameters only after the SET list is built, so it fills WHERE ID=@ID
            // and is not itself changed.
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
