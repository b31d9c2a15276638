/*
 * Order record. Customer, Saler, SalesDepartment and SaleArea hold integer IDs, while
 * CustomerName, SalerName and SaleAreaName carry display text. Date is a string, but CreateDate is
 * a DateTime. The IEditableObject methods are empty, so begin, commit and cancel from a bound
 * editor leave the object unchanged.
 */
using System;
using System.ComponentModel;

using Caliburn.Micro;

namespace SimpleCRM.ViewDAO
{
    //订单
    public class Order : IEditableObject, IIDSign
    {
        public int ID { set; get; }
        public string Code { set; get; }
        public string Date { set; get; }
        public string Warehouse { set; get; }
        public int Customer { set; get; }
        public string CustomerType { set; get; }
        public int Saler { set; get; }
        public int SalesDepartment { set; get; }
        public int SaleArea { set; get; }
        public string Remark { set; get; }
        public DateTime CreateDate { set; get; }
        public string CustomerName { set; get; }
        public string SalerName { set; get; }
        public string SaleAreaName { set; get; }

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
