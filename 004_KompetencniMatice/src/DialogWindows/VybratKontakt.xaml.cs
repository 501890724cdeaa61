using System.Windows;

namespace KompetencniMatice.DialogWindows
{
    /// <summary>
    /// Contact picker; the opening view model is its DataContext and closes it from PriraditKontaktCommand.
    /// </summary>
    public partial class VybratKontakt : Window
    {
        public VybratKontakt()
        {
            InitializeComponent();
        }
    }
}
