using System.Windows;

namespace Nabidka.DialogWindows
{
    /// <summary>
    /// Confirmation dialog: shows TextVarovani; OK is true only when the user confirms with the OK
    /// button, and the caller reads it after ShowDialog.
    /// </summary>
    public partial class WarningWindow : Window
    {
        public bool OK { get; private set; }

        public string TextVarovani
        {
            get { return tbTextVarovani.Text; }
            set { tbTextVarovani.Text = value; }
        }

        public WarningWindow()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            OK = true;
            Close();
        }
    }
}
