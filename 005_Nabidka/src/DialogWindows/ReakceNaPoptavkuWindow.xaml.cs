using System.Windows;

namespace Nabidka.DialogWindows
{
    /// <summary>
    /// Response to a request; its DataContext is a ReakceNaPoptavkuViewModel.
    /// </summary>
    public partial class ReakceNaPoptavkuWindow : Window
    {
        /// <summary>
        /// The caller reads this after ShowDialog returns; closing other than by OK leaves it false.
        /// </summary>
        public bool reagovat = false;

        public ReakceNaPoptavkuWindow()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            reagovat = true;
            this.Close();
        }
    }
}
