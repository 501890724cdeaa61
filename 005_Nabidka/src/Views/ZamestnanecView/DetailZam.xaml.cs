/*
 * Detail window that sizes itself to a share of the application's main window when it is
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;
using Nabidka.ViewModels.ZamestnanecVM;
using KompetencniMatice.Models;

namespace Nabidka.Views.ZamestnanecView
{
    /// <summary>
    /// Interakční logika pro DetailZam.xaml
    /// </summary>
    public partial class DetailZam : Window
    {
        public DetailZam()
        {
            InitializeComponent();
            Window mainWindow = Application.Current.MainWindow;

            // Set after InitializeComponent, so it overrides any XAML size; a 1000-pixel-wide main
            // window gives 800 here.
            this.Width = mainWindow.ActualWidth * 0.8;
            this.Height = mainWindow.ActualHeight * 0.85;
        }
    }
}
