/*
 * Row for one goods line of an order, linked to it through OrderID and ordered by RowNum. The
 * quantity, weight and price fields are strings, so any arithmetic on them must parse them first.
 */
using Caliburn.Micro;

namespace SimpleCRM.ViewDAO
{
    public class Goods : IIDSign
    {
        public Goods()
        {
        }

        public int ID { set; get; }
        public string Name { set; get; }
        public int OrderID { set; get; }
        public int RowNum { set; get; }
        public string Unit { set; get; }
        public string Acount { set; get; }
        public string Gross { set; get; }
        public string Tare { set; get; }
        public string Suttle { set; get; }
        public string Deduction { set; get; }
        public string TaxPrice { set; get; }
        public string Total { set; get; }
        public string Remark { set; get; }
    }
}
