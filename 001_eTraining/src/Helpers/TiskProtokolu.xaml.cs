/*
 * Window for printing a protocol: the print button sends gridTisk to TiskGrid.Tisk and then closes
 * the window, while the cancel and cross buttons only close it.
 */
using System.Windows;

using eTraining.Controller;

namespace eTraining.Helpers
{
    /// <summary>
    /// Interakční logika pro TiskProtokolu.xaml
    /// </summary>
    public partial class TiskProtokolu : Window
    {
        public TiskProtokolu()
        {
            InitializeComponent();
        }

        private void btnZrusit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnTisk_Click(object sender, RoutedEventArgs e)
        {
          
            TiskGrid.Tisk(gridTisk, "Protokol", 1123);

            // The window closes only after Tisk returns.
            this.Close();
        }

        private void btnZavritKrizek_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


    }
}
