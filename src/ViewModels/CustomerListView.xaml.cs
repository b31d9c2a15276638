/*
 * Code-behind for the customer list control; the constructor only calls InitializeComponent, so
 * its content lives in the XAML.
 */
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;

using SimpleCRM.Units;
using SimpleCRM.ViewDAO;

namespace SimpleCRM.ViewModels
{
    /// <summary>
    /// CustomerListView.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerListView : UserControl
    {
        public CustomerListView()
        {
            InitializeComponent();
        }
    }
}
