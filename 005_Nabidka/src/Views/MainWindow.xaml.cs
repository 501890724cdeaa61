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
            // No dashboard to go back to here: Zpět would only leave an empty window.
            view.btnZpet.Visibility = Visibility.Collapsed;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            nabidkaDatacontext.NactiData();
        }
    }
}
