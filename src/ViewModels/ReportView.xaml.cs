using System.Windows.Controls;

namespace SimpleCRM.ViewModels
{
    /// <summary>
    /// ReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ReportView : UserControl
    {
        /// <summary>
        /// Code-behind for the report. It holds no logic of its own.
        /// </summary>
        public ReportView()
        {
            InitializeComponent();
        }
    }
}
