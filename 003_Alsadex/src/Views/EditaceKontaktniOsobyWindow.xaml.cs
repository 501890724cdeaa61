/*
 * Modal edit dialog: after ShowDialog returns, its ulozit field tells the opener whether Save was
 * pressed. Both buttons close the window, and closing it any other way leaves ulozit at its
 * initial false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Alsadex.Views
{
    /// <summary>
    /// Interaction logic for EditaceKontaktniOsobyWindow.xaml
    /// </summary>
    public partial class EditaceKontaktniOsobyWindow : Window
    {
        public bool ulozit = false;

        public EditaceKontaktniOsobyWindow()
        {
            InitializeComponent();
        }

        private void btnUlozit_Click(object sender, RoutedEventArgs e)
        {
            ulozit = true;
            this.Close();
        }

        private void btnZavrit_Click(object sender, RoutedEventArgs e)
        {
            ulozit = false;
            this.Close();
        }
    }
}
