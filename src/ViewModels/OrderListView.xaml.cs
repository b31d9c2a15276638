/*
 * Code-behind for the order list control; the constructor only calls InitializeComponent, so its
 * content lives in the XAML.
 */
using System.Windows;
using System.Windows.Controls;

using SimpleCRM.ViewDAO;
using Telerik.Windows.Controls.GridView;

namespace SimpleCRM.ViewModels
{
    /// <summary>
    /// OrderListView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderListView : UserControl
    {
        public OrderListView()
        {
            InitializeComponent();
        }
    }
}
