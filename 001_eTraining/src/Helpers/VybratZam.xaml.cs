using System.Windows;

namespace eTraining.Helpers
{
    /// <summary>
    /// Interakční logika pro VybratZam.xaml
    /// </summary>
    public partial class VybratZam : Window
    {
        /// <summary>
        /// Surname box and read-only employee grid both come from the XAML.
        /// </summary>
        public VybratZam()
        {
            InitializeComponent();
        }
    }
}
