/*
 * Code-behind for the main window; the constructor only loads the XAML layout through
 * InitializeComponent.
 */
using System.Windows;

using Telerik.Windows.Controls;

using SimpleCRM.Units;

namespace SimpleCRM.ViewModels
{
    /// <summary>
    /// 主界面
    /// </summary>
    public partial class AppMainShellView : Window
    {
        public AppMainShellView()
        {
            InitializeComponent();
        }
    }
}
