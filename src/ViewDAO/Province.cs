/*
 * Province record with an ID, a name and a remark, marked with IIDSign.
 */
using Caliburn.Micro;

namespace SimpleCRM.ViewDAO
{
    public class Province : IIDSign
    {
        public int ID { set; get; }
        public string Name { set; get; }
        public string Remark { set; get; }
    }
}
