using System.Windows;

namespace SimpleCRM
{
    /// <summary>
    /// App.xaml 的交互逻辑; the bootstrapper in its resources starts the program.
    /// </summary>
    public partial class App : Application
    {
    }
}
