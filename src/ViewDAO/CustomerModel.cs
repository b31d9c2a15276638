/*
 * Holds the customer record that Dapper fills from T_Customer by matching column names, plus two
 * event argument types. CustomerEventArgs pairs a customer with a FormViewModel.
 * CustomerAddedEventArgs carries no data and signals only by its type. Customer's IEditableObject
 * methods are empty, so a bound editor's begin, commit or cancel leaves the object unchanged.
 */
using System;
using System.ComponentModel;

using Caliburn.Micro;

namespace SimpleCRM.ViewDAO
{
    public class CustomerEventArgs
    {
        public FormViewModel FormViewModel { get; set; }
        public Customer Customer { get; set; }
    }

    /// <summary>
    /// 新增了Customer,主要是控制Order重新拉取列表，修改了Grid中的Customer信息
    /// </summary>
    public class CustomerAddedEventArgs
    {
    }

    //客户档案
    public class Customer : IIDSign, IEditableObject
    {
        public int ID { set; get; }
        public string Name { set; get; }
        public string Address { set; get; }
        public string Tel { set; get; }
        public DateTime CreateTime { set; get; }
        public string Remark { set; get; }

        public void BeginEdit()
        {
        }

        public void EndEdit()
        {
        }

        public void CancelEdit()
        {
        }
    }
}
