/*
 * Code-behind for the order print control; the constructor only calls InitializeComponent, so
 * layout and bindings live in the XAML.
 */
using System.Windows;
using System.Windows.Controls;

using SimpleCRM.Units;
using SimpleCRM.ViewDAO;

using Telerik.Windows.Controls.Data.DataForm;

namespace SimpleCRM.ViewModels
{
    /// <summary>
    /// OrderPrintView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderPrintView : UserControl
    {
        public OrderPrintView()
        {
            InitializeComponent();
        }
    }
}
