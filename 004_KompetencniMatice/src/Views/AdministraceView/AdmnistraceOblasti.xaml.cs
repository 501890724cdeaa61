using System.Windows;
using System.Windows.Controls;

namespace KompetencniMatice.Views.AdministraceView
{
    /// <summary>
    /// Interaction logic for AdmnistraceOblasti.xaml
    /// </summary>
    public partial class AdmnistraceOblasti : UserControl
    {
        public AdmnistraceOblasti()
        {
            // Named elements such as lvOblasti stay null until this loads the XAML.
            InitializeComponent();
        }
    }
}
