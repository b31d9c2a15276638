/*
 * Reads, inserts and updates rows of the T_Customer table through Dapper, over a SQLite connection
 * that DbHelper opens anew for each call. Each method builds its SQL text, binds values as named
 * parameters and disposes the connection when its using block ends. AddCustomer and UpdateCustomer
 * build their SQL the same way: the Customer fields go into a dictionary whose keys serve as both
 * column names and parameter names, so a new column needs one more entry in each method.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Caliburn.Micro;

using Dapper;

using System.Data;

using SimpleCRM.Units;
using SimpleCRM.ViewDAO;

namespace SimpleCRM.Service
{
    public class CustomerService
    {
        /// <summary>
        /// 获取客户列表
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<Customer> GetCustomers(string conditon)
        {
            // Only rows with DELETEFLAG 0 are returned, highest ID first.
            string strSql = "SELECT * FROM T_Customer WHERE DELETEFLAG=0 ORDER BY ID DESC";
            ObservableCollection<Customer> result = new ObservableCollection<Customer>();
            using (var conn = DbHelper.GetConnection())
            {
                // With buffered set to true, Query reads every row before the connection is
                // disposed; the rows are then wrapped in an ObservableCollection, which raises
                // change notifications when items are added or removed.
                result = new ObservableCollection<Customer>(conn.Query<Customer>(strSql, new DynamicParameters(), null, true));
            }

            return result;
        }
        /// <summary>
        /// 新增客户
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int AddCustomer(Customer item)
        {
            int returnValue = 0;
            Dictionary<string, object> fields = new Dictionary<string, object>();
            fields.Add("Name", item.Name);
            fields.Add("Address", item.Address);
            fields.Add("Tel", item.Tel);
            fields.Add("CreateTime", item.CreateTime);
            fields.Add("Remark", item.Remark);

            // 构造insert语句
            string strKey = string.Join(",", fields.Keys);
            // For the five keys above this yields "@Name,@Address,@Tel,@CreateTime,@Remark",
            // placed against the column list "Name,Address,Tel,CreateTime,Remark".
            string strKeyVal = string.Join(",", fields.Keys.Select(key => string.Format("@{0}", key)));
            string strSql = string.Format("INSERT INTO T_Customer({0}) VALUES({1})", strKey, strKeyVal);

            DynamicParameters dynamicParams = new DynamicParameters();

            // Apply is the Caliburn.Micro extension that runs the action for each key/value pair,
            // copying every field into the Dapper parameters under the same name.
            fields.Apply(param => dynamicParams.Add(param.Key, param.Value));

            string strMaxId = "select max(ID) from T_Customer";
            // 执行insert操作
            using (var conn = DbHelper.GetConnection())
            {
                conn.Execute(strSql, dynamicParams);
                // The result is the largest ID in the table, read right after the insert on the
                // same connection, and is taken as the new row's ID.
                returnValue = conn.ExecuteScalar<int>(strMaxId);
            }
            return returnValue;
        }
        /// <summary>
        /// 修改客户资料
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int UpdateCustomer(Customer item)
        {
            Dictionary<string, object> fields = new Dictionary<string, object>();
            fields.Add("Name", item.Name);
            fields.Add("Address", item.Address);
            fields.Add("Tel", item.Tel);
            fields.Add("CreateTime", item.CreateTime);
            fields.Add("Remark", item.Remark);

            // 构造update语句
            string strKey = string.Join(",", fields.Keys.Select(key => string.Format("{0}=@{0}", key)));
            // The SET list reads
            // "Name=@Name,Address=@Address,Tel=@Tel,CreateTime=@CreateTime,Remark=@Remark".
            string strSql = string.Format("UPDATE T_Customer SET {0} WHERE ID=@ID", strKey);
            // ID is added only after the SET list is built, so it is bound for the WHERE clause
            // but is never written as a column.
            fields.Add("ID", item.ID);
            DynamicParameters dynamicParams = new DynamicParameters();

            fields.Apply(param => dynamicParams.Add(param.Key, param.Value));

            // 执行update操作
            using (var conn = DbHelper.GetConnection())
            {
                conn.Execute(strSql, dynamicParams);
            }
            // Returns 0 whether or not a row matched.
            return 0;
        }
    }
}
