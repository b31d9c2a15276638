/*
 * Mirrors the customer types: a Saler record, SalerEventArgs pairing a saler with a FormViewModel,
 * and SalerAddedEventArgs, which carries no data. IsLayoff is an int rather than a bool. The
 * IEditableObject methods are empty. SalesDepartment is a plain ID/name pair.
 */
using System;
using System.ComponentModel;

using Caliburn.Micro;

namespace SimpleCRM.ViewDAO
{
    public class SalerEventArgs
    {
        public FormViewModel FormViewModel { get; set; }
        public Saler Saler { get; set; }
    }

    /// <summary>
    /// 新增了Saler,主要是控制Order重新拉取列表，修改了Grid中的Saler信息
    /// </summary>
    public class SalerAddedEventArgs
    {
    }

    public class Saler : IIDSign, IEditableObject
    {
        public int ID { set; get; }
        public string Name { set; get; }
        public string Address { set; get; }
        public int IsLayoff { set; get; }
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

    public class SalesDepartment : IIDSign
    {
        public int ID { set; get; }
        public string Name { set; get; }
    }
}
