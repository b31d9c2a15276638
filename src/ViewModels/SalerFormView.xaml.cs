/*
 * Code-behind for the saler form control; the constructor only calls InitializeComponent, so
 * layout and bindings live in the XAML.
 */
using System.Windows;
using System.Windows.Controls;

using SimpleCRM.Units;
using Telerik.Windows.Controls.Data.DataForm;

namespace SimpleCRM.ViewModels
{
    /// <summary>
    /// SalerFormView.xaml 的交互逻辑
    /// </summary>
    public partial class SalerFormView : UserControl
    {
        public SalerFormView()
        {
            InitializeComponent();
        }
    }
}
