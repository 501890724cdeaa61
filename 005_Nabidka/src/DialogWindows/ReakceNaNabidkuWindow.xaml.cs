using System.Windows;

namespace Nabidka.DialogWindows
{
    /// <summary>
    /// Response to an offer; its DataContext is a ReakceNaNabidkuViewModel.
    /// </summary>
    public partial class ReakceNaNabidkuWindow : Window
    {
        /// <summary>
        /// The caller reads this after ShowDialog returns; closing other than by OK leaves it false.
        /// </summary>
        public bool reagovat = false;

        public ReakceNaNabidkuWindow()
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
