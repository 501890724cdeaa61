using System.Windows;
using Nabidka.ViewModels;

namespace Nabidka.Views
{
    /// <summary>
    /// Window of the module started on its own: the root view over its own MainWindowViewModel.
    /// </summary>
    public partial class MainWindow : Window
    {
        MainWindowViewModel nabidkaDatacontext = new MainWindowViewModel();

        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = nabidkaDatacontext;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            nabidkaDatacontext.NactiData();
        }
    }
}
