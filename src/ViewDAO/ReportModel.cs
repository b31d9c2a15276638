/*
 * Report record with an ID, a name and a remark, plus event arguments that carry a ReportType.
 */
using Caliburn.Micro;

namespace SimpleCRM.ViewDAO
{
    public class Report : IIDSign
    {
        public int ID { set; get; }
        public string Name { set; get; }
        public string Remark { set; get; }
    }

    public class ReportEventArgs
    {
        public ReportType ReportType { set; get; }
    }
}
