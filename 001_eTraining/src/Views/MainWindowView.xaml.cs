using System.Windows;
using System.Windows.Controls;

namespace eTraining.Views
{
    /// <summary>
    /// Root view of the module: the current page of its MainWindowViewModel (the DataContext).
    /// </summary>
    public partial class MainWindowView : UserControl
    {
        public MainWindowView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Back to the dashboard: the view hides itself, and the dashboard's module button shows it again.
        /// </summary>
        private void btnZpet_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
