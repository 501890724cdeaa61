using System.Windows;

namespace Nabidka.DialogWindows
{
    /// <summary>
    /// Employee picker; the opening view model is its DataContext and closes it from PriraditZamCommand.
    /// </summary>
    public partial class VybratZam : Window
    {
        public VybratZam()
        {
            InitializeComponent();
        }
    }
}
